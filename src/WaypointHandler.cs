using UnityEngine;

[System.Serializable]
public class WaypointHandler : MonoBehaviour
{
	public Transform[]  waypoint;

	public float  speed;

	private int  currentWaypoint;

	public bool  loop;

	public Transform  player;

	public WaypointHandler()
	{
		speed = 5;
		loop = true;
	}

	/// <summary>
	/// Turns toward the current waypoint and moves to the next one within 1 unit. With loop set it
	/// wraps to the first waypoint after the last.
	/// </summary>
	public virtual void FixedUpdate()
	{
		Vector3 target;
		Vector3 distance = default(Vector3);
		Vector3 velocity;

		if(currentWaypoint < waypoint.Length)
		{
			target = waypoint[currentWaypoint].position;

			distance = target - transform.position;

			velocity = rigidbody.velocity;

			if(!(Vector3.Distance(target, transform.position) >= 1))
				currentWaypoint++;
		}
		else if(loop)
		{
			currentWaypoint = 0;
		} else {
			velocity = Vector3.zero;
			rigidbody.velocity = velocity;
			return;
		}

		// Velocity is forward times speed times deltaTime while there are waypoints to follow.
		rigidbody.velocity = transform.forward * speed * Time.deltaTime;

		// The frame the index wraps to the first waypoint has no distance to turn toward.
		if (distance != Vector3.zero)
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(distance), Time.deltaTime * 5);
	}
}
