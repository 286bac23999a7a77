/*
 * Follows a pivot at a fixed offset along the camera's forward axis and eases the camera's yaw
 * toward the pivot's yaw while the game runs.
 */
using UnityEngine;

[System.Serializable]
public class RaftCamera : MonoBehaviour
{
	public Transform  cameraPivote;

	private Transform  camTransform;

	private float  zDistance;

	private float  yVelocity;

	public virtual void Start()
	{
		camTransform = transform;
		zDistance = camTransform.position.z - cameraPivote.position.z;
	}

	public virtual void LateUpdate()
	{
		if (!Global.gameOver)
		{
			camTransform.position = cameraPivote.position + transform.forward * zDistance;

			// The smoothing time is deltaTime multiplied by Global.currentSpeed.
			float smoothedY = Mathf.SmoothDampAngle(camTransform.eulerAngles.y, cameraPivote.eulerAngles.y, ref yVelocity, (Time.deltaTime * Global.currentSpeed));
			Vector3 vector = camTransform.eulerAngles;
			vector.y = smoothedY;
			camTransform.eulerAngles = vector;
		}
	}
}
