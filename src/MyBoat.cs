/*
 * Steers a rigidbody boat along a chain of waypoint transforms. Update eases its yaw toward the
 * current waypoint's heading and moves to the next waypoint once the current one is nearly passed.
 * FixedUpdate pushes the boat sideways from tilt or keyboard input and keeps its speed between
 * minVelocity and maxVelocity.
 */
using UnityEngine;
using System.Collections;

public class MyBoat : MonoBehaviour {
	public float maxVelocity,minVelocity;
	public bool isAcc;
	public Transform[] WPS;
	bool minVelChk;
	Rigidbody thisRigidBody;
	int index=0;
	public IEnumerator Start ()
	{
			thisRigidBody=(Rigidbody)GetComponent(typeof(Rigidbody));	
		yield return new WaitForSeconds(2);
	}
	
	public void Update ()
	{
		if (index < WPS.Length - 1) {
			// The dot product gives how far the waypoint lies ahead along the boat's facing. Once
			// that drops below 2 units, the next waypoint becomes current, and turning stops once
			// the last one is reached.
			if (Vector3.Dot (this.transform.forward, WPS [index].position - this.transform.position) < 2) {
				index = index + 1;
				Debug.Log (index);
			}
			float angle = Mathf.LerpAngle (this.transform.eulerAngles.y, WPS [index].eulerAngles.y, Time.deltaTime * 2);
			Vector3 rot = this.transform.eulerAngles;
			this.transform.eulerAngles=rot = new Vector3 (rot.x, rot.y=angle, rot.z); 
		}

	}
	public void FixedUpdate ()
	{
		if (isAcc)
			thisRigidBody.AddRelativeForce (new Vector3 (Input.acceleration.x,0,0)* 2000, ForceMode.Force);
		else {
			thisRigidBody.AddRelativeForce (new Vector3 (Input.GetAxis ("Horizontal"), 0, 0) * 2000, ForceMode.Force);
		
			thisRigidBody.AddRelativeTorque (new Vector3 (0, Input.GetAxis ("Vertical"), 0) * 1000, ForceMode.Force);
		}

		Vector3 vel = thisRigidBody.velocity;
		float tempMagnitude = thisRigidBody.velocity.magnitude;
		if (tempMagnitude > minVelocity)
			minVelChk = true;
		// Speed is capped by rescaling, so with maxVelocity 10 and a speed of 12 the velocity is
		// scaled by 10/12. After the boat first exceeds minVelocity, any slower nonzero speed is
		// raised back up to it.
		if (tempMagnitude > maxVelocity) {
			vel *= maxVelocity / tempMagnitude;
			thisRigidBody.velocity = vel;
		}
		if (minVelChk && tempMagnitude < minVelocity && tempMagnitude > 0) {
			vel *= minVelocity / tempMagnitude;
			thisRigidBody.velocity = vel;
		}
	}

}
