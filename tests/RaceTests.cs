/*
 * Tests the race through Host.Command, with the same text commands the example reads, then checks
 * the host's scene objects and script fields. Each test gets a new Host, built and started in the
 * field initializer. The static Input and Application state is shared between tests, so the
 * constructor resets it. Most tests first pass the 5-second countdown with one 5-second frame
 * before anything is timed.
 */
using UnityEngine;

// The race as the example builds it, driven by the example's own commands.
public class RaceTests
{
	readonly Host host = new Host();

	public RaceTests()
	{
		// The static axes would otherwise carry a previous test's throttle or turn into this one.
		Input.axes.Clear();
		Application.quit = false;
	}

	void Run(params string[] lines)
	{
		foreach (var line in lines)
			host.Command(line);
	}

	/// <summary>
	/// One lap of the given length: a single frame, then hoops 0, 1 and 2 in order.
	/// </summary>
	void Lap(int seconds) => Run($"frames 1 {seconds}", "hit 0", "hit 1", "hit 2");

	string Materials(int hoop) => string.Join(" ", host.Hoops[hoop].GetComponentsInChildren<MeshRenderer>().Select(r => r.material.name));

	/// <summary>
	/// Float math is compared with a tolerance of 0.001 on each component.
	/// </summary>
	static void Near(float x, float y, float z, Vector3 actual)
	{
		Assert.Equal(x, actual.x, 0.001);
		Assert.Equal(y, actual.y, 0.001);
		Assert.Equal(z, actual.z, 0.001);
	}

	[Fact]
	public void StartMakesEveryHoopPassiveButTheFirst()
	{
		Assert.Equal("HoopActive BallActive", Materials(0));
		Assert.Equal("HoopPassive BallPassive", Materials(1));
		Assert.Equal("HoopPassive BallPassive", Materials(2));
	}

	[Fact]
	public void CountdownStartsTheRaceAndFreesTheDrone()
	{
		Run("axis Throttle 1", "frames 1 0.1");
		// 4.90 is the 5-second countdown less the 0.1 s frame; the held throttle gives no force
		// yet.
		Assert.Equal("4.90", host.Race.StartCount.text);
		Assert.False(host.Drone.Active);
		Assert.Equal(default, host.Body.force);
		Run("frames 1 5");
		Assert.False(host.Race.StartCount.gameObject.activeSelf);
		Assert.True(host.Race.RaceOngoing);
		Assert.True(host.Drone.Active);
	}

	[Fact]
	public void RaceInfoShowsTimesAndLapsLeft()
	{
		Run("frames 1 5", "frames 2 0.25");
		Assert.Equal(0.5, host.Race.LapTime);
		Assert.Equal(0.5, host.Race.RaceTime);
		Assert.Equal("Lap Time: 00.50\nRace Time: 00.50\nLeps Left: 3", host.Race.InfoScreen.text);
	}

	[Fact]
	public void OnlyTheActiveHoopMovesOnAndTheLastCountsALap()
	{
		// Hoop 1 is not the active hoop, so this hit leaves the index at 0.
		Run("frames 1 5", "hit 1");
		Assert.Equal(0, host.Race.CheckpointIndex);
		Run("hit 0");
		Assert.Equal("HoopPassive BallPassive", Materials(0));
		Assert.Equal("HoopActive BallActive", Materials(1));
		Assert.Same(host.Hoops[1], host.Race.NextWaypoint);
		// The test expects the bump on active hoop 1 to move on as a hit would, so hit 2 ends a 2
		// s lap: laps left fall from 3 to 2 and the lap time resets.
		Run("bump 1", "frames 1 2", "hit 2");
		Assert.Equal(2, host.Race.laps);
		Assert.Equal(2, host.Race.BestLap);
		Assert.Equal(0, host.Race.LapTime);
		Assert.Equal("HoopActive BallActive", Materials(0));
		Lap(3);
		Assert.Equal(2, host.Race.BestLap);
	}

	[Fact]
	public void TheLastLapEndsTheRace()
	{
		Run("frames 1 5");
		Lap(2);
		Lap(3);
		Assert.True(host.Race.RaceOngoing);
		Lap(1);
		// Race time 06.00 is the laps' 2 + 3 + 1 seconds, so this last frame adds nothing to it.
		Run("frames 1 1");
		Assert.False(host.Race.RaceOngoing);
		Assert.False(host.Drone.Active);
		Assert.True(host.Race.StartCount.gameObject.activeSelf);
		Assert.Equal("Best Lap: 01.00\nRace Time: 06.00", host.Race.StartCount.text);
		Assert.True(host.Race.RestartButton.activeSelf);
	}

	[Fact]
	public void PhysicsModeThrustsAndTurnsTheRigidbody()
	{
		Run("frames 1 5", "axis Throttle 1", "axis Turn 45", "axis Tilt_FR 22.5", "frames 1 0.1");
		Near(-1, 0, 0, host.Body.rotation * Vector3.up);
		Run("click Physics", "axis Turn 1", "axis Tilt_LR 0.5", "axis Tilt_FR 0.25");
		// Euler z 90 turns local up to world -x, so upward thrust shows on x only.
		host.Body.rotation = Quaternion.Euler(0, 0, 90);
		Run("frames 1 0.02");
		Assert.True(host.Body.useGravity);
		Near(-10.8f, 0, 0, host.Body.force);
		Near(-1, -0.25f, -0.5f, host.Body.torque);
		// A frame of half a physics step adds half of each, so the step's thrust is the same.
		Run("frames 1 0.01");
		Near(-5.4f, 0, 0, host.Body.force);
		Near(-0.5f, -0.125f, -0.25f, host.Body.torque);
	}

	[Fact]
	public void EasyModeMovesInTheYawFrame()
	{
		Run("frames 1 5", "click Easy", "axis Turn -135", "axis Tilt_FR 1", "axis Throttle 1", "frames 1 0.1");
		Assert.False(host.Body.useGravity);
		Near(-0.5f, 0.2f, 0, host.Drone.transform.position);
		Near(-4, 90, 0, host.Drone.transform.localEulerAngles);
	}

	[Fact]
	public void AccumulatedTiltStaysAfterRelease()
	{
		host.Drone.accumulate_tilt = true;
		// Tilt is held for two half-second frames, then released for one; with accumulation on,
		// the angle is still 16 degrees afterwards.
		Run("frames 1 5", "click Easy", "axis Tilt_LR 1", "frames 2 0.5", "axis Tilt_LR 0", "frames 1 0.5");
		Assert.Equal(16, host.Drone.transform.localEulerAngles.z);
	}

	[Fact]
	public void EscapeQuitsAndRestartBuildsTheRaceAnew()
	{
		Run("key Escape", "frames 1 0.1");
		Assert.True(Application.quit);
		var race = host.Race;
		// hit 0 moves the active hoop on; after the restart, hoop 0 is active again and the
		// countdown is back at 5.
		Run("frames 1 5", "hit 0", "click Restart");
		Assert.NotSame(race, host.Race);
		Assert.Equal(5, host.Race.TimeToStart);
		Assert.Equal("HoopActive BallActive", Materials(0));
	}
}
