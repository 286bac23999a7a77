using UnityEngine;

[System.Serializable]
public class AnimationController : MonoBehaviour {

	public Animation girlAnimationTarget;
	Rigidbody thisRigidbody;
	
	float upWardMotion;
	
	public void Start()
	{
		// cache the Rigidbody applied on this GameObject
		thisRigidbody =  GetComponent(typeof(Rigidbody)) as Rigidbody;
	}
	
	public void Update() {
		// checking if the velocity of this object is negative or positive
		upWardMotion = Vector3.Dot(this.transform.up,thisRigidbody.velocity);
		// The dot product with local up gives signed vertical speed. Only a fall faster than 0.5
		// starts the lean, so small jitter is ignored.
		if (upWardMotion < -(0.5f)) {
			// if its moving downward play the lean back animation
			girlAnimationTarget.CrossFade("LeanBack");
		}
		else {
			// if its moving upward again then play the lean forward animation
			if (girlAnimationTarget.IsPlaying("LeanBack") && upWardMotion > 0) {
				girlAnimationTarget.CrossFade("LeanForward");
			}
		}
	}
}
