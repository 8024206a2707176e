/*
 * Starts jumps and gates them by timers. UpdateJump runs inside VarInputMove.Move each physics
 * step and calls FrameFirst when jump is held and allowed.
 */
using UnityEngine;

[System.Serializable]
public class VarJump : MonoBehaviour
{
	//Settings
	private Controller Controller;

	public float _velocityY = 4f;
	public float _velocityExtraXmulti = 0.1f;

	public float _coolDownT = 0.1f;
	public float _afterJumpT = 0.06f;

	public bool debug = true;

	//Logic
	public bool able;
	public float coolDownT;
	public float afterJumpT;



	void Start()
	{
		Controller = GetComponent<Controller>();
		// Starting full lets the very first jump happen without waiting.
		afterJumpT = _afterJumpT;
	}

	void FixedUpdate()
	{
	}

	public void FrameFirst()
	{
		able = false;
		coolDownT = _coolDownT;
		afterJumpT = 0f;

		Controller.States.isGroundedCoyote = false;
		Controller.States.isGroundedAll = false;
		Controller.States.coyoteGroundT = 0f;
		
		Controller.Move.AirAcceleration();
		Controller.rb.velocity = new Vector3(Controller.rb.velocity.x, _velocityY, Controller.rb.velocity.z);
	}

	public void UpdateJump()
	{
		coolDownT = Mathf.Clamp(coolDownT - Time.fixedDeltaTime, 0f, _coolDownT);
		afterJumpT = Mathf.Clamp(afterJumpT + Time.fixedDeltaTime, 0f, _afterJumpT);

		// A jump needs ground or coyote time and a finished cooldown, which VarStates zeroes on
		// ground. It also needs 0.06 s since the last jump, which is three steps at 0.02.
		able = Controller.States.isGroundedAll && coolDownT == 0f && afterJumpT == _afterJumpT;

		if (Controller.Inputs.Jump && Controller.Jump.able)
		{
			FrameFirst();
		}
	}

	public void ResetOnTouch()
	{
		coolDownT = 0f;
	}
}
