/*
 * When the player enters, hides pause and calls ExitLevel. It tweens the player 1.1 units below
 * this object, shows the first child of LevelCompleteParent and targets the camera here at zoom 3.
 * GetTarget aims 1.5 units above this object.
 */
using UnityEngine;

public class TemploSalida : MonoBehaviour, ITargetable {

    void OnTriggerEnter(Collider other)
    {
        if (other.HasTag(Tag.PLAYER))
        {
            
            VisualUtils.HidePause();

            Utils.PlayerScript.ExitLevel();

            iTween.MoveTo(other.gameObject, transform.position + Vector3.down * 1.1f, 0.2f);

            GameObject.Find("LevelCompleteParent").transform.GetChild(0).gameObject.SetActive(true);

            Utils.CameraMScript.SetTarget(this.gameObject);
            Utils.CameraMScript.SetTargetZoom(3f, false);

            Utils.SoundScript.TemporallyDisableEffects();
        }
    }
    public virtual Vector3 GetTarget()
    {
        return transform.position + Vector3.up * 1.5f;
    }
}
