/*
 * On the first player contact, reparents itself onto the player at its center. While attached, it
 * destroys touching enemies and spawns an explosion. After 20 seconds it starts a blink-destroy
 * coroutine.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    bool used;

    void OnTriggerEnter(Collider other)
    {
        if (other.HasTag(Tag.PLAYER) && !used)
        {
            used = true;
            transform.parent = Utils.Player.transform;
            transform.localPosition = Vector3.zero;
            Invoke("DesactivateShield", 20f);
        }

        else if (other.HasTag(Tag.ENEMY) && used)
        {
            GameObject instance = (GameObject)Instantiate(Resources.Load("ConeExplosion"), transform.position, transform.rotation);
            instance.transform.parent = this.transform;
            Destroy(other.gameObject);
        }
    }

    void DesactivateShield()
    {
        StartCoroutine(VisualUtils.BlinkDestroyC(transform));
    }

}
