/*
 * Moves the player each physics step when Controller calls UpdateMove. Rotate turns the body to
 * the camera's yaw. Move picks an acceleration, handles crouching, builds a target velocity and
 * pushes the rigidbody toward it, calling VarJump.UpdateJump just before applying the force.
 */
using UnityEngine;

[System.Serializable]
public class VarInputMove : MonoBehaviour
{
	//Settings
	public Controller Controller;

	public float _speedZ = 5f;
	public float _speedX = 4f;
	public float _sprintMultiZ = 1.2f;
	public float _speedAirAffect = 0.5f;
	public float _accelerationGround = 12f;
	public float _accelerationAir = 0.01f;
	
	public bool debug = true;
    public float sprintMultiZ;
    public Vector3 speedTarget;
    public float _levitateForce;
    public float acceleration;

	//Logic
	public float accelerationMulti = 1f;

	public bool ableToStand = true;

	//Crouching
	public float _standingSizeY = 1f;
	public float _crouchingSizeY = 0.4f;

	private GameObject body; 
	public bool isCrouching;

	void Awake()
	{
		Controller = GetComponent<Controller>();

		body = transform.Find("body").gameObject;

		// For example, a gravity of -9.81 and a 0.02 s step give -0.1962.
		_levitateForce = Physics.gravity.y * Time.fixedDeltaTime;
	}
	void Start()
	{
		
	}
	void FixedUpdate()
	{

	}

	void Rotate()
	{
        if (Controller == null)
        {
            Controller = GetComponent<Controller>();
        }
        if (Controller.Cam == null)
        {
			Controller.Cam = GameObject.Find("Camera").GetComponent<CamFollow>();
        }

		transform.rotation = Quaternion.Euler (transform.rotation.x, (GameObject.Find("Camera").transform.eulerAngles.y), 0);
		
	}

	void Move()
	{
		//Sprint
		if(Controller.Inputs.Shift)
        {
			sprintMultiZ = _sprintMultiZ;
        }
		else
			sprintMultiZ = 1f;

		//Acceleration
		if (Controller.States.isGrounded)
		{
			// The first two fixed steps after landing still use air acceleration.
			if (Controller.States.groundedT <= 2*Time.fixedDeltaTime) AirAcceleration();
			else acceleration = _accelerationGround;
		}
		else
		{
			AirAcceleration();
		}
		// accelerationMulti is reset to 1 at the end of Move, so a value set from outside lasts
		// one step.
		acceleration *= accelerationMulti;



		//Crouching
		if(Input.GetKey(KeyCode.C) || Input.GetKey(KeyCode.LeftControl))
		{
			isCrouching = true;
			body.transform.localScale = new Vector3(1f, _crouchingSizeY ,1f);
			
		}
		else if(isCrouching && ableToStand)
		{
			// Standing waits for checkStand to report free space above; until then the body stays
			// crouched.
			isCrouching = false;
			body.transform.localScale = new Vector3(1f, _standingSizeY ,1f);
		}



		//speedTarget = zAxis(spined around X) + yAxis + xAxis
		speedTarget = transform.right * Controller.Inputs.inputKeys.x * _speedX + transform.forward * Controller.Inputs.inputKeys.y * _speedZ * sprintMultiZ;

		if(isCrouching)
		{	
			speedTarget = speedTarget*0.5f;
		}


		// The force is proportional to the horizontal velocity gap. A target of 5 forward at a
		// speed of 2, with ground acceleration 12, gives 3 × 12 = 36.
		Vector3 speedDir = new Vector3(speedTarget.x - Controller.rb.velocity.x, 0, speedTarget.z - Controller.rb.velocity.z);


		// A jump started here calls AirAcceleration, so that step's force uses the air value
		// without accelerationMulti.
		Controller.Jump.UpdateJump();


		Controller.rb.AddForce(speedDir * acceleration);
		accelerationMulti = 1f;
	}

	public void AirAcceleration()
	{
		if(Controller.Inputs.inputKeys.x == 0 && Controller.Inputs.inputKeys.y == 0)
        {
       		// In the air with no input, the tiny value mostly keeps momentum; with input it is 0.5
       		// × 12 = 6.
       		acceleration = _accelerationAir;
        }
		else
        {
			acceleration = (_speedAirAffect) * _accelerationGround;
        }
		if(isCrouching)
         acceleration*=0.5f;
	}

	public void UpdateMove()
	{
		if(!Controller.Player.Stats.questP.activeSelf)
			Rotate();

		if(Controller.Stats.gameState == GameStates.playing || Controller.Stats.gameState == GameStates.finished)
			Move();
	}
}
