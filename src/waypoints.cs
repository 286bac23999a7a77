using UnityEngine;

[System.Serializable]
public class Waypoints : MonoBehaviour
{
	internal Transform[]  waypoint = new Transform[0];

	private int  currentWaypoint;

	public virtual void Start()
	{
	}

	/// <summary>
	/// WaypointTrigger hands over the waypoints of the piece the person has entered.
	/// </summary>
	public virtual void SetWayPoints(Transform[] wayPoints)
	{
		waypoint = wayPoints;
		currentWaypoint = 0;
	}

	public virtual void Update()
	{
		Vector3 target;
		Vector3 distance = default(Vector3);

		// Moves on to the next waypoint within 1 unit. Past the last one, distance stays zero.
		if(currentWaypoint < waypoint.Length)
		{
			Debug.Log(waypoint[currentWaypoint]);
			target = waypoint[currentWaypoint].position;

			distance = target - transform.position;

			if(!(distance.magnitude >= 1))
				currentWaypoint++;
		}

		// Past the last waypoint there is no distance to turn toward.
		if (distance == Vector3.zero)
			return;

		// Only the yaw of the blended rotation is copied over, a turn about the y axis.
		float lerpedY = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(distance), Time.deltaTime * 5).eulerAngles.y;
		Vector3 rotation = transform.eulerAngles;
		rotation.y = lerpedY;
		transform.eulerAngles = rotation;
	}
}
