using UnityEngine;

// The race as the example builds it, driven by the example's own commands.
public class RaceTests
{
	readonly Host host = new Host();

	public RaceTests()
	{
		Input.axes.Clear();
		Application.quit = false;
	}

	string Materials(int hoop) => string.Join(" ", host.Hoops[hoop].GetComponentsInChildren<MeshRenderer>().Select(r => r.material.name));

	[Fact]
	public void StartMakesEveryHoopPassiveButTheFirst()
	{
		Assert.Equal("HoopActive BallActive", Materials(0));
		Assert.Equal("HoopPassive BallPassive", Materials(1));
		Assert.Equal("HoopPassive BallPassive", Materials(2));
	}
}
