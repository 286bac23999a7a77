/*
 * Each LateUpdate, while the game is not over, places the camera behind target along its forward
 * axis and then looks at it. On the track it uses normal gravity and eases the camera height
 * toward targetHeightPos. When Player reports air or waterfall, it sets gravity to -20, keeps the
 * exact distance, eases yaw and limits roll. Smooth animates distance, but the track branch resets
 * distance each frame to the value captured in Start, so a change from Smooth lasts only while
 * airborne.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class BoatCamera : MonoBehaviour {
	public Transform target;
	public Transform targetHeightPos;
	public float distance = 10;
	public float heightDamping = 2;
	public float rotationDamping = 3;
	public RaycastHit  hit ;
	
	private float wantedHeight;
	private float tempHeightDamping;
	private float tempDistance;
	public float onAirCameraRotation = 30;
	
	public void Start()
	{
		// Kept so the track branch can restore distance after Smooth or air changes.
		tempHeightDamping = heightDamping;
		tempDistance = distance;
	}
	
		
	public void LateUpdate(){
		if (!target)
			return;
		
		
		if(!Global.gameOver)
		{			
		// Calculate the current rotation angles
			float wantedRotationAngle = target.eulerAngles.y;
			wantedHeight = targetHeightPos.position.y;

			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		 if(Player.isOnAir || Player.isOnWaterFall)
		{	
				
				 Physics.gravity = new Vector3(0,-20,0);
			
			Debug.Log("OnAirOrOnWaterFall");
			
			transform.position = target.position - (target.forward).normalized*distance ;
			var angles = transform.eulerAngles;
			 var tempAngel = Mathf.Lerp(angles.y, target.eulerAngles.y ,Time.deltaTime*0.9f);  
			
			angles.y = tempAngel;
			
			transform.eulerAngles = angles;
			 if(transform.rotation.eulerAngles.z >10 || transform.rotation.eulerAngles.z <-10)
			 {
				// eulerAngles.z lies in 0..360, so DeltaAngle first maps it to -180..180 (350
				// becomes -10); a roll of 30 is then clamped to 10 and 200 (becoming -160) to -10.
				var tempEulerAngle = Mathf.Clamp(Mathf.DeltaAngle(0, transform.rotation.eulerAngles.z), -10,10);
				var temp = transform.rotation ;
				var changeEuler = temp.eulerAngles;
				changeEuler.z  = tempEulerAngle;
			
				temp.eulerAngles = changeEuler;
			
				transform.rotation = temp;
				 
			}
		}
		else
		{
			
			Debug.Log("OnTrack");
			
			Physics.gravity = new Vector3(0,-9.81f,0);
			distance = tempDistance;
			transform.position = target.position;
			// The extra 1.1 factor makes the height catch up slightly faster than heightDamping
			// alone.
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime * 1.1f);
			 transform.position -= (target.forward)  * distance ;
			var position = transform.position;
			position.y = currentHeight;
			transform.position = position;
		}
		}
		 // Runs even after game over, so the camera keeps facing the target while its position
		 // stays frozen.
		 transform.LookAt (target);
	}
		
	/// <summary>
	/// i grows by 1/time per second, so distance reaches the target value after about time seconds;
	/// time 2 gives rate 0.5.
	/// </summary>
	public IEnumerator Smooth(float from,float to , float time)
	{
		var i = 0.0f;
		var rate = 1.0f/time;
		
		
		while(i< 1.0f)
		{
			i +=rate *Time.deltaTime;
			distance = Mathf.Lerp(from , to , i);
			yield return null;
		}
	}
}
