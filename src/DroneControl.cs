using UnityEngine;

public class DroneControl : MonoBehaviour
{
	// Drone control Variables
	public Vector3 Trust;
	public float tilt_lr_mult = 4;
	public float tilt_fr_mult = 4;
	public float turn_mult = 2;
	public float trust_mult = 1;
	public float intital_trust = 9.8f;
	public float rotation_angle;
	public float acc_tilt_lr_mult = 4;
	public float acc_tilt_fr_mult = 4;
	public bool accumulate_tilt;
	public float acc_lr_tilt;
	public float acc_fr_tilt;
	public float TorgueMult = 1;
	public bool ApplyTorgue;
	public bool DirectMove;
	public float DirectMoveSpeed = 5;
	public float DirectMoveRiseSpeed = 2;

	// Race control Variables
	public RaceControl iRaceControl;
	/// <summary>
	/// Stays false until RaceControl ends the countdown, and is set false again at race end.
	/// </summary>
	public bool Active; // Disable or Enable controll on the drone

	// Drone rigidbody for physics
	Rigidbody lRigidbody;
	// Use this for initialization
	void Start ()
	{
		lRigidbody = GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	void Update ()
	{
		if(!Active)
			return;

		// Read keyboard input
		float lThrottle = Input.GetAxis("Throttle");
		float lTurn = Input.GetAxis("Turn");
		float lTilt_LR = Input.GetAxis("Tilt_LR");
		float lTilt_FR = Input.GetAxis("Tilt_FR");

		//Control Thrust Vector
		Trust = Vector3.up * lThrottle * trust_mult;
		// Constant upward thrust added after throttle, so zero throttle still pushes up by
		// intital_trust; 9.8 roughly cancels gravity at unit mass, giving hover.
		Trust += Vector3.up * intital_trust;

		//Control Turn Vector
		rotation_angle += lTurn * turn_mult;

		// Keeps the yaw angle in range after each step; one subtraction is enough while lTurn *
		// turn_mult stays under 360 per frame.
		if(rotation_angle > 360)
			rotation_angle -= 360;
		if(rotation_angle < 0)
			rotation_angle += 360;

		if(accumulate_tilt)
		{
			acc_lr_tilt += lTilt_LR * acc_tilt_lr_mult * Time.deltaTime;
			acc_fr_tilt += lTilt_FR * acc_tilt_fr_mult * Time.deltaTime;

			if(acc_lr_tilt > 360)
				acc_lr_tilt -= 360;
			if(acc_lr_tilt < 0)
				acc_lr_tilt += 360;

			if(acc_fr_tilt > 360)
				acc_fr_tilt -= 360;
			if(acc_fr_tilt < 0)
				acc_fr_tilt += 360;
			
			// In accumulate mode the summed angles replace raw axis input, so tilt stays after the
			// key is released.
			lTilt_LR = acc_lr_tilt;
			lTilt_FR = acc_fr_tilt;

		}

		if(DirectMove)
		{
			// Direct mode sets the transform itself, so gravity is turned off to stop it pulling
			// against the set position.
			lRigidbody.useGravity = false;
			
			// Moves in the drone's yaw frame; e.g. rotation_angle 90 turns a forward tilt into
			// sideways motion.
			transform.position += Quaternion.Euler(0,rotation_angle,0) *  new Vector3(lTilt_LR * DirectMoveSpeed * Time.deltaTime, lThrottle * DirectMoveRiseSpeed * Time.deltaTime, -lTilt_FR * DirectMoveSpeed * Time.deltaTime);

			transform.localEulerAngles = new Vector3(-lTilt_FR * tilt_fr_mult, rotation_angle, lTilt_LR * tilt_lr_mult);
		}
		else
		{
			// Thrust is relative, so it follows the drone's tilt and a tilted drone drifts
			// sideways. Forces added in Update act in the next physics step, so each is scaled to the
			// frame's share of a step: a step gets the same thrust and torque at any frame rate.
			float lStepShare = Time.deltaTime / Time.fixedDeltaTime;
			lRigidbody.AddRelativeForce(Trust * lStepShare);
			lRigidbody.useGravity = true;

			if(ApplyTorgue)
				lRigidbody.AddTorque(lRigidbody.rotation * new Vector3(-lTilt_FR * TorgueMult, lTurn * TorgueMult,-lTilt_LR * TorgueMult) * lStepShare);
			else
				lRigidbody.rotation = Quaternion.AngleAxis(rotation_angle, Vector3.up) * Quaternion.AngleAxis(lTilt_LR * tilt_lr_mult, Vector3.forward) * Quaternion.AngleAxis(lTilt_FR * tilt_fr_mult , Vector3.left);
		}
		
	}

	void OnTriggerEnter(Collider other ) 
	{
		// Hoops may be triggers or solid colliders; both kinds report the hit to the race logic.
		iRaceControl.DroneCollision(other.gameObject);
	}
	void OnCollisionEnter(Collision collision)
    {
		iRaceControl.DroneCollision(collision.gameObject);
    }
	public void SetEasyMode()
	{
		DirectMove = true;
		ApplyTorgue = false;
	}
	public void SetPhysicMode()
	{
		DirectMove = false;
		ApplyTorgue = true;
	}
}
