using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; attaching it to an object adds no behaviour.
/// </summary>
public class LocalizedAds : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
