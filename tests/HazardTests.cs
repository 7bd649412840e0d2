using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class HazardTests
{
	[Fact]
	public void ElevatorRidesUpSnapsToItsLimitAndComesBack ()
	{
		Host.Reset ();
		Host.Scene (0, "level1", () => {
			GameObject lift = new GameObject ("elevator");
			GameObject up = new GameObject ("upLimit");
			up.transform.parent = lift.transform;
			up.transform.position = new Vector3 (0, 3, 0);
			new GameObject ("downLimit").transform.parent = lift.transform;
			lift.AddComponent<elevator> ();
		});
		Host.Load (0);
		Transform elevatorTransform = GameObject.Find ("elevator").transform;
		float highest = 0;
		for (int i = 0; i < 400; i++) {
			Host.Frame ();
			highest = System.Math.Max (highest, elevatorTransform.position.y);
		}
		Assert.Equal (3f, highest);
		Assert.True (elevatorTransform.position.y < 3f);
	}
}
