// Plain stand-in for tk2dCamera (2D Toolkit camera): the zoom only.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}
