/*
 * Derives grounded, coyote and time-on-ground values each physics step from the isGrounded flag
 * that CheckGround sets. VarJump and VarInputMove read these values.
 */
using UnityEngine;

[System.Serializable] 

public class VarStates : MonoBehaviour
{
	private Controller Controller;

	public float _coyoteGroundT = 0.15f;
	public float _coyoteSideT = 0.1f;

	//Logic
	public bool isGroundedAll;
	public bool isGrounded;

	public bool isGroundedCoyote;
	public float coyoteGroundT;

	public float coyoteSideT;

	public float groundedT;

	void Start()
	{
		Controller = GetComponent<Controller>();
	}

	void Update()
	{
	}

	void FixedUpdate()
	{
		IsGrounded();
	}

	public void IsGrounded()
	{
		if(isGrounded)
		{
			isGroundedCoyote = false;
			Controller.States.coyoteGroundT = Controller.States._coyoteGroundT;
			Controller.Jump.coolDownT = 0f;
		}
		else
		{
			if(Controller.States.coyoteGroundT > 0f)
			{
				isGroundedCoyote = true;
				// Leaving a ledge with 0.15 s and 0.02 s steps keeps coyote true for about 8
				// steps. The clamp's upper bound is the current value, so it only counts down.
				Controller.States.coyoteGroundT = Mathf.Clamp(Controller.States.coyoteGroundT - Time.fixedDeltaTime, 0f, Controller.States.coyoteGroundT);
			}
			else
			{
				Controller.States.isGroundedCoyote = false;
			}
		}

		isGroundedAll = isGrounded || isGroundedCoyote;

		if(isGrounded)
		{
			ResetOnTouch();
		}

		if (isGrounded)
		{
			// groundedT is continuous time on the ground; VarInputMove treats up to two steps of
			// it as still airborne.
			groundedT = groundedT + Time.fixedDeltaTime;
		}
		else
		{
			groundedT = 0f;
		}
	}

	public void ResetOnTouch()
	{
		Controller.Jump.ResetOnTouch();
	}
}
