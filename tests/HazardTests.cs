using UnityEngine;
using Xunit;

public class HazardTests
{
	[Fact]
	public void ElevatorRidesUpSnapsToItsLimitAndComesBack ()
	{
		Run.Level ();
		Transform lift = Run.Find ("elevator").transform;
		float highest = 0;
		for (int i = 0; i < 400; i++) {
			Run.Play ("wait 1");
			highest = System.Math.Max (highest, lift.position.y);
		}
		Assert.Equal (3f, highest);
		Assert.True (lift.position.y < 3f);
	}
}
