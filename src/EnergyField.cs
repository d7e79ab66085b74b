/*
 * Pushes any player that collides with this object straight away from it. Detonate, when called,
 * runs a coroutine that blinks the renderer off and on twice over 0.7 seconds and then destroys
 * the object.
 */
using UnityEngine;
using System.Collections;

public class EnergyField : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    private void Detonate()
    {
        StartCoroutine(DramaticDetonate());
    }

    IEnumerator DramaticDetonate()
    {
        gameObject.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(.2f);
        gameObject.GetComponent<Renderer>().enabled = true;
        yield return new WaitForSeconds(.1f);
        gameObject.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(.2f);
        gameObject.GetComponent<Renderer>().enabled = true;
        yield return new WaitForSeconds(.2f);
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag(Tag.PLAYER))
        {
            // The impulse points from this object's position to the player's, normalized and
            // scaled to 2, so its strength does not depend on distance.
            collision.rigidbody.AddForce((collision.transform.position - transform.position).normalized * 2, ForceMode.Impulse);
        }
    }

}
