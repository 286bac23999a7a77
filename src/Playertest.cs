/*
 * Moves the player's rigidbody, runs its lean and jump animations and advances the run's shared
 * Global state. Start gives the ball a forward speed of 10, then sets the jump and side forces.
 * FixedUpdate handles steering and keeps speed between minVelocity and maxVelocity, or at the
 * boost speed. It also updates time, score and distance, and ends the run once the ground beneath
 * has been World-tagged, or missing, for over a second. Steering and jumping stay off until speed
 * first reaches 5, and jumping also needs a current collision.
 */
using System;
using System.Collections;
using UnityEngine;

using Runtime = Boo.Lang.Runtime.RuntimeServices;


[Serializable]
public class Playertest : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		if (!Global.gameOver)
		{
			// The midpoint of the speed range is used only to estimate distance; with minimum 10
			// and maximum 20 it is 15.
			Global.avgSpeed = (maxVelocity + minVelocity) / 2;
			minVelChk = false;
			// This is set before the first yield, so it is ready when Update and FixedUpdate first
			// run.
			thisRigidBody = (Rigidbody)GetComponent(typeof(Rigidbody));
			yield return new WaitForSeconds(2.0f);
			// A speed of 10 passes the threshold of 5 checked in FixedUpdate, so steering and
			// jumping turn on in the next physics step.
			rigidbody.velocity = transform.forward * 10.0f;
			yield return new WaitForSeconds(2.0f);
			// Until this point both forces are 0, so jumps and steering add nothing for about four
			// seconds unless a boost sets them first.
			sideForce = 1400.0f;
			jumpForce = 14000.0f;
		}
	}
	
	public virtual void Update()
	{
		if (!Global.gameOver)
		{
			Animate();
			// Jump() repeats this check for callers other than the keyboard.
			if (Input.GetKeyDown(KeyCode.Space) && jumpToggle && minVelChk)
			{
				thisRigidBody.AddForce(Vector3.up * jumpForce);
				StartCoroutine_Auto(AnimateJump());
			}
			// Each raise applies once, through its toggle: +1 past 2000 distance and +2 past 5000.
			if (Global.distance > 5000 && !toggleMax2)
			{
				maxVelocity += 2.0f;
				toggleMax2 = true;
			}
			else if (Global.distance > 2000 && !toggleMax1)
			{
				maxVelocity += 1.0f;
				toggleMax1 = true;
			}
		}
	}
	
	public virtual void FixedUpdate()
	{
		if (!Global.gameOver)
		{
			// This copy of the velocity is taken before this step's forces; the rescaling below
			// starts from it.
			Vector3 velo = thisRigidBody.velocity;
			magnitude = thisRigidBody.velocity.magnitude;
			if (isAcc)
			{
				// The accelerometer's x tilt becomes a sideways force in local space.
				if (minVelChk)
					thisRigidBody.AddRelativeForce(new Vector3(Input.acceleration.x, 0.0f, 0.0f) * sideForce);
			}
			else
			{
				if (minVelChk)
				{
					// The yaw torque grows with speed: at a speed of 10, a full Vertical input
					// gives 250.
					thisRigidBody.AddRelativeTorque(new Vector3(0.0f, Input.GetAxis("Vertical"), 0.0f) * magnitude * 25.0f);
					thisRigidBody.AddRelativeForce(new Vector3(Input.GetAxis("Horizontal"), 0.0f, 0.0f) * sideForce);
				}
			}
			// Once set, this stays set; only Start clears it.
			if (magnitude >= 5.0f)
				minVelChk = true;
			if (Global.isMagnetOn)
			{
				magnetPower.enableEmission = true;
				magnetPower1.enableEmission = true;
			}
			else
			{
				magnetPower.enableEmission = false;
				magnetPower1.enableEmission = false;
			}
			if (Global.isInvisibleOn && Time.time > Global.InvisiblePowerUpTime)
			{
				Global.isInvisibleOn = false;
				Debug.Log("Invisible off");
			}
			if (Global.isBoostOn)
			{
				// Boost rescales the velocity to maxVelocity + 5 every physics step, keeping its
				// direction; a ball at rest stays at rest.
				velo = velo.normalized * (maxVelocity + 5);
				thisRigidBody.velocity = velo;
				jumpForce = 20000.0f;
				sideForce = 2000.0f;
				// When the boost ends, the forces and gravity go back to normal (PowerUpHit had
				// set gravity to -20), and invisibility ends at the same time.
				if (Time.time > Global.BoostPowerUpTime)
				{
					Global.isBoostOn = false;
					Global.isInvisibleOn = false;
					jumpForce = 14000.0f;
					sideForce = 1400.0f;
					Vector3 gravity = Physics.gravity;
					gravity.y = -9.81f;
					Physics.gravity = gravity;
				}
			}
			else
			{
				if (magnitude > maxVelocity)
				{
					// At a maximum of 20 and a speed of 25, the velocity is scaled by 0.8.
					velo = velo * (float)(maxVelocity / magnitude);
					thisRigidBody.velocity = velo;
				}
			}
			if (minVelChk)
			{
				// At a minimum of 10 and a speed of 8, the velocity is scaled by 1.25; a speed of
				// 0 is skipped so there is no division by zero.
				if (magnitude < minVelocity && magnitude > 0)
				{
					velo = velo * (float)(minVelocity / magnitude);
					thisRigidBody.velocity = velo;
				}
			}
			// AddForce acts during the physics step, so the speed reported next is the value after
			// clamping.
			rigidbody.AddForce(transform.forward * speed);
			Global.currentSpeed = thisRigidBody.velocity.magnitude;
			if (Time.time > nxtTime)
			{
				// Global.time goes up about once a second.
				nxtTime = Time.time + 0.99f;
				Global.time++;
			}
			// 0.1 a step: the whole points are added and the fraction kept for the next step.
			scoreFraction += 0.1f;
			Global.score = (int)(Global.score + scoreFraction);
			scoreFraction -= (int)scoreFraction;
			Debug.Log(Global.distance);
			// With time 30 and an average speed of 15, distance is 30 / 3 * 15 = 150.
			Global.distance = Global.time / 3 * Global.avgSpeed;
			// A World-tagged ground, or no ground within 10 units, starts a one-second countdown;
			// any other ground cancels it. Only the first detection sets the deadline, so staying
			// over World does not push it back.
			if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10.0f))
			{
				if (hit.collider.CompareTag("World"))
				{
					if (!chkGameOverTime)
					{
						gmOverTime = Time.time + 1;
						chkGameOverTime = true;
					}
				}
				else
					chkGameOverTime = false;
			}
			else if (!chkGameOverTime)
			{
				Debug.Log("in");
				gmOverTime = Time.time + 1;
				chkGameOverTime = true;
			}
			if (chkGameOverTime)
			{
				// When the countdown expires, gravity becomes heavier and the run ends, which
				// stops FixedUpdate and Update.
				if (Time.time > gmOverTime)
				{
					Vector3 gravity = Physics.gravity;
					gravity.y = -25.0f;
					Physics.gravity = gravity;
					Global.gameOver = true;
				}
			}
		}
	}
	
	public virtual void OnCollisionEnter()
	{
		jumpToggle = true;
	}
	
	/// <summary>
	/// While any contact remains, this sets the flag again after OnCollisionExit has cleared it for
	/// a different contact.
	/// </summary>
	public virtual void OnCollisionStay()
	{
		jumpToggle = true;
	}
	
	public virtual void OnCollisionExit()
	{
		jumpToggle = false;
	}
	
	public virtual void Jump()
	{
		if (!Global.gameOver)
		{
			if (jumpToggle && minVelChk)
			{
				StartCoroutine_Auto(AnimateJump());
				thisRigidBody.AddForce(Vector3.up * jumpForce);
			}
		}
	}
	
	/// <summary>
	/// This needs all four targets and skips a frame while the man's Jump is playing. The lean
	/// coroutines start again on every frame their condition holds.
	/// </summary>
	public virtual void Animate()
	{
		if (manAnimationTarget != null)
		{
			if (womanAnimationTarget != null)
			{
				if (girlAnimationTarget != null)
				{
					if (boyAnimationTarget != null)
					{
						if (!(manAnimationTarget.IsPlaying("Jump")))
						{
							upWardMotion = Vector3.Dot(transform.up, thisRigidBody.velocity);
							rightMotion = Vector3.Dot(transform.right, thisRigidBody.velocity);
							// Lean back when moving down faster than 0.5. Lean forward only to
							// recover from a lean back, once motion along up is positive.
							if (upWardMotion < -0.5f)
							{
								StartCoroutine_Auto(AnimateLeanBack());
							}
							else
							{
								if (girlAnimationTarget.IsPlaying("LeanBack"))
								{
									if (upWardMotion > 0)
										StartCoroutine_Auto(AnimateLeanForward());
								}
							}
							// A sideways speed of exactly 0 starts no lean.
							if (rightMotion < 0)
								StartCoroutine_Auto(AnimateLeanLeft());
							else
							{
								if (rightMotion > 0)
									StartCoroutine_Auto(AnimateLeanRight());
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each lean is staggered by 0.1 seconds through man, woman, girl and boy; each step runs only
	/// when manAnimationTarget is set.
	/// </summary>
	public virtual IEnumerator AnimateLeanBack()
	{
		if (manAnimationTarget != null)
		{
			manAnimationTarget.CrossFade("LeanBack");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			womanAnimationTarget.CrossFade("LeanBack");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			girlAnimationTarget.CrossFade("LeanBack");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
			boyAnimationTarget.CrossFade("LeanBack");
	}
	
	public virtual IEnumerator AnimateLeanForward()
	{
		if (manAnimationTarget != null)
		{
			manAnimationTarget.CrossFade("LeanForward");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			womanAnimationTarget.CrossFade("LeanForward");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			girlAnimationTarget.CrossFade("LeanForward");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
			boyAnimationTarget.CrossFade("LeanForward");
	}
	
	public virtual IEnumerator AnimateLeanLeft()
	{
		if (manAnimationTarget != null)
		{
			manAnimationTarget.CrossFade("LeanLeft");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			womanAnimationTarget.CrossFade("LeanLeft");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			girlAnimationTarget.CrossFade("LeanLeft");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
			boyAnimationTarget.CrossFade("LeanLeft");
	}
	
	public virtual IEnumerator AnimateLeanRight()
	{
		if (manAnimationTarget != null)
		{
			manAnimationTarget.CrossFade("LeanRight");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			womanAnimationTarget.CrossFade("LeanRight");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			girlAnimationTarget.CrossFade("LeanRight");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
			boyAnimationTarget.CrossFade("LeanRight");
	}
	
	/// <summary>
	/// A jump runs in the reverse order, from boy to man.
	/// </summary>
	public virtual IEnumerator AnimateJump()
	{
		if (manAnimationTarget != null)
		{
			boyAnimationTarget.CrossFade("Jump");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			girlAnimationTarget.CrossFade("Jump");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
		{
			womanAnimationTarget.CrossFade("Jump");
			yield return new WaitForSeconds(0.1f);
		}
		if (manAnimationTarget != null)
			manAnimationTarget.CrossFade("Jump");
	}
	
	public virtual void EnableControl()
	{
	}
	
	public float maxVelocity;
	public float minVelocity;
	public float speed;
	float nxtTime;
	float jumpForce;
	float sideForce;
	/// <summary>
	/// Starts true, so the accelerometer branch of FixedUpdate is the one used.
	/// </summary>
	bool isAcc = true;
	float gmOverTime;
	bool chkGameOverTime;
	bool jumpToggle = true;
	bool minVelChk;
	bool toggleMax1;
	bool toggleMax2;
	/// <summary>
	/// This holds the part of a point not yet added to Global.score.
	/// </summary>
	float scoreFraction;
	Rigidbody thisRigidBody;
	public ParticleSystem magnetPower;
	public ParticleSystem magnetPower1;
	float magnitude;
	RaycastHit hit;
	public Animation girlAnimationTarget;
	public Animation boyAnimationTarget;
	public Animation womanAnimationTarget;
	public Animation manAnimationTarget;
	float upWardMotion;
	float rightMotion;
	public float yVel;
	public Vector3 localV;
	public Vector3 worldV;
}
