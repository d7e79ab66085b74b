/*
 * Runs an endless laser cycle that starts one second after Start. Each cycle shows every child's
 * PreRay object and waits 1.5 seconds. It then enables a two-point line between the children and
 * linecasts it every 0.02 seconds for onTime seconds. Finally it hides everything for offTime
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public float onTime = 3f;
    public float offTime = 2f;

    void Start ()
    {
		StartCoroutine(RayFireCoroutine(1));
    }

    void Update ()
    {
    }

    private IEnumerator RayFireCoroutine(float delay)
    {
        LineRenderer ray = GetComponent<LineRenderer>();
        ray.SetVertexCount(2);
        yield return new WaitForSeconds(delay);
        while (true)
        {
            int i = 0;
            Vector3[] points = new Vector3[2];

            // The object needs exactly two children, each with a PreRay child, since points holds
            // only two entries. Positions are captured once per cycle, so the linecast ignores any
            // movement during firing.
            foreach (Transform child in transform)
            {
                ray.SetPosition(i, child.position);
                child.Find("PreRay").gameObject.SetActive(true);

                points[i] = child.position; i++;
            }





            yield return new WaitForSeconds(1.5f);
            ray.enabled = true;
            float updateInterv = 0.02f;
            for (float t = 0; t < onTime; t +=updateInterv)
            {
                yield return new WaitForSeconds(updateInterv);

                RaycastHit hit;
                // The mask 1024 restricts the linecast to a single physics layer.
                if (Physics.Linecast(points[0], points[1], out hit, 1024))
                    if (hit.collider.CompareTag(Tag.PLAYER))
                    {
                        // A player hit sends KillP, waits one second and ends the firing phase
                        // early.
                        hit.collider.SendMessage("KillP");
                        yield return new WaitForSeconds(1);
                        break;
                    }
            }
            ray.enabled = false;

            foreach (Transform child in transform)
            {
                child.Find("PreRay").gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(offTime);
        }
    }
}
