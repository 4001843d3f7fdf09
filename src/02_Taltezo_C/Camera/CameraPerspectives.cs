/*
 * Holds the state for easing a camera between perspectives. Start records child 0's rotation and
 * the height and depth offsets of the CameraPoint on child 1. TransitionToTarget blends a child's
 * rotation and a CameraPoint's offsets toward the target fields over transitionTime seconds.
 */
using UnityEngine;
using System.Collections;



public class CameraPerspectives : MonoBehaviour
{

	public float transitionTime = 0.75f;
	private bool oneTime;
	private Quaternion originalChildRotation;
	private float originalPosY;
	private float originalOffsetZ;
	private Quaternion targetChildRotation;
	private float targetPosY;
	private float targetOffsetZ;

	private void Start(){
		originalChildRotation = transform.GetChild(0).rotation;
		CameraPoint cameraPoint =transform.GetChild(1).gameObject.GetComponent<CameraPoint>();
		originalPosY = cameraPoint.posy;
		originalOffsetZ = cameraPoint.offsetz;
		
	}

	private void Update()
	{
	}

	private IEnumerator TransitionToTarget(GameObject child, GameObject child2, CameraPoint cameraPoint)
	{
		Quaternion startRotation = child.transform.rotation;
        float startPosY = cameraPoint.posy;
        float startOffsetZ = cameraPoint.offsetz;
		float elapsedTime = 0f;

		// Example: with 0.75 seconds, each value is halfway after 0.375 seconds. The lerps clamp
		// the last frame's overshoot, and the exact targets are assigned after the loop.
		while (elapsedTime < transitionTime)
		{
			elapsedTime += Time.deltaTime;

			// Interpolación de la rotación
			child.transform.rotation =
			Quaternion.Lerp(startRotation, targetChildRotation, elapsedTime / transitionTime);

			// Interpolación de posY y offsetz
			cameraPoint.posy =
			Mathf.Lerp(startPosY, targetPosY, elapsedTime / transitionTime);
			cameraPoint.offsetz =
			Mathf.Lerp(startOffsetZ, targetOffsetZ, elapsedTime / transitionTime);

			yield return null;
		}

		// Asegurar que los valores finales sean exactos
		child.transform.rotation = targetChildRotation;
		cameraPoint.posy = targetPosY;
		cameraPoint.offsetz = targetOffsetZ;
	}
}
