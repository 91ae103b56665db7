using UnityEngine;
using UnityEngine.UI;

public class RaceControl : MonoBehaviour 
{
	//Controls how many laps the player needs to finish to win
	public int laps = 3;
	// Checkpoints array 
	public GameObject[] Checkpoints;
	//Player drone, enabled when the count down ends
	public GameObject Drone;
	// Lap timer
	public float LapTime;
	//Best lap timer
	public float BestLap;
	//Race timer
	public float RaceTime;
	//How many seconds to start
	public float TimeToStart = 5;
	//Changes the material for the active hoop
	public Material HoopActive;
	//Changes the material for the active ball on hoop
	public Material BallActive;
	//Changes the material for the passive hoops
	public Material HoopPassive;
	//Changes the material for the passive ball in hoops
	public Material BallPassive;
	// Gets active hoop
	public GameObject NextWaypoint;
	//Gets the index of the next checkpoint
	public int CheckpointIndex;

	//Reference to text object to start count
	public UnityEngine.UI.Text StartCount;
	//Reference to text object to update race information
	public UnityEngine.UI.Text InfoScreen;
	//To control race start and end
	public bool RaceOngoing;
	//check if race is over
	public bool RaceEnd;
	//Reference to button to be activated on race end
	public GameObject RestartButton;
    // Use this for initialization
    void Start()
    {

		//turns all hoops passive
		foreach(GameObject pc in Checkpoints)
        {
            // Every hoop starts passive before the one at CheckpointIndex is highlighted;
            // Checkpoints must not be empty.
            ChangeMaterial(pc, HoopPassive, BallPassive);
        }
		//turn first hoop active and get first as next one
        ChangeMaterial(Checkpoints[CheckpointIndex], HoopActive, BallActive);
        NextWaypoint = Checkpoints[CheckpointIndex];
	}

    // Update is called once per frame
    void Update()
    {

		//check if race is ongoing
		if(!RaceOngoing)
		{
			//if race is not ongoing, check if the race ended
			if(!RaceEnd)
			{
				//if race didn't end, update times
				TimeToStart -= Time.deltaTime;
				//checks if timer is running up or is already zero
				if(TimeToStart > 0)
				{
					//Update UI to player
					StartCount.text = TimeToStart.ToString("0.00");
				}
				else
				{
					//If time is zero or under, turn off count down
					StartCount.gameObject.SetActive(false);
					// The race clock starts on this frame; LapTime and RaceTime only advance while
					// RaceOngoing is true.
					RaceOngoing = true;
					//Let the player control his drone
					Drone.GetComponent<DroneControl>().Active = true;
				}
			}
		}
		else
		{
			// Update rives information
			LapTime += Time.deltaTime;
			RaceTime += Time.deltaTime;
			// Shows laps still to run, the current one included.
			InfoScreen.text = "Lap Time: " + LapTime.ToString("00.00") + "\nRace Time: " + RaceTime.ToString("00.00") + "\nLeps Left: " + laps.ToString("0");
		}

		// Close the application on escape
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}


    }
	/// <summary>
	/// Matches by material name; assigning a material whose name lacks the word breaks later swaps,
	/// so active and passive materials should keep "Hoop" or "Ball" in their names.
	/// </summary>
	void ChangeMaterial(GameObject target, Material Hoop, Material Ball)
	{
		// Get hoop object in scene
		MeshRenderer[]  lMesh = target.GetComponentsInChildren<MeshRenderer>();
		//changes material for all of them
		foreach (MeshRenderer mr in lMesh) 
		{
			// search for the mainMaterial component and change it
			if(mr.material.name.Contains("Hoop"))
				mr.material = Hoop;
			// search for the ballMaterial component and change it
			if(mr.material.name.Contains("Ball"))
				mr.material = Ball;
		}
	}
	public void DroneCollision(GameObject HitTo)
	{
		//if drone hit active checkpoint
		if(HitTo == Checkpoints[CheckpointIndex])
		{
			//make active checkpoint passive
			ChangeMaterial(Checkpoints[CheckpointIndex], HoopPassive, BallPassive);
			//increment checkpoint
			CheckpointIndex++;
			//check if new checkpoint is under limit
			if(CheckpointIndex < Checkpoints.Length )
			{
				//change checkpoint active state
				ChangeMaterial(Checkpoints[CheckpointIndex], HoopActive, BallActive);
			}
			else
			{	//if it's above limit start another lap
				// Reset before the lap check, so the first hoop is active again whether the race
				// continues or ends.
				CheckpointIndex = 0;
				//reduce number of laps
				laps--;
				//check if lap was better then best lap
				if(BestLap <= 0 || BestLap > LapTime)
				{
					//update best lap
					BestLap = LapTime;
				}
				//check if player didn't win yet
				if(laps > 0)
				{
					//make first checkpoint active again
					ChangeMaterial(Checkpoints[CheckpointIndex], HoopActive, BallActive);
					//update old lap time
					LapTime = 0;
				}
				else
				{
					//stop the race
					RaceOngoing = false;
					//disable drone control
					Drone.GetComponent<DroneControl>().Active = false;
					//turn back count down text
					StartCount.gameObject.SetActive(true);
					//update count down text to present current info
					StartCount.text = "Best Lap: " + BestLap.ToString("00.00") + "\nRace Time: " + RaceTime.ToString("00.00");
					// Set with RaceOngoing false so Update neither restarts the countdown nor
					// updates times.
					RaceEnd = true;
					//enable button to restart racing
					RestartButton.SetActive(true);
				}
			}
			//follow the active hoop
			NextWaypoint = Checkpoints[CheckpointIndex];
		}
	}
	public void LoadScene(string SceneName)
	{
		// Reloading the scene resets all race fields to their scene values.
		Application.LoadLevel(SceneName);
	}
}
