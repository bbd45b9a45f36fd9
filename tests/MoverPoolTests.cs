using System.Linq;
using Enums;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MoverPoolTests
{
	[Fact]
	public void MoverPool()
	{
		Engine.Reset();
		GameObject goPool = new GameObject("Movers");
		for (int i = 0; i < 2; i++)
		{
			new GameObject("Mover").AddComponent<Mover.Model>().transform.parent = goPool.transform;
		}
		GameObject prefab = new GameObject("Mover prefab");
		prefab.AddComponent<Mover.Model>();
		MoverPooler pool = goPool.AddComponent<MoverPooler>();
		pool.pfbMover = prefab;

		GameObject first = pool.GetInactiveMover();
		first.GetComponent<Mover.Model>().state = MoverState.Active;
		GameObject second = pool.GetInactiveMover();
		Assert.NotSame(first, second);
		second.GetComponent<Mover.Model>().state = MoverState.Active;

		GameObject grown = pool.GetInactiveMover();
		Assert.Same(goPool.transform, grown.transform.parent);
		Assert.Equal(3, goPool.transform.Cast<Transform>().Count());
		grown.GetComponent<Mover.Model>().state = MoverState.Active;
		grown.GetComponent<Mover.Model>().isDead = true;

		pool.SetAllMoversToInactiveExceptFor(second.GetComponent<Mover.Model>());
		Assert.Equal(MoverState.Inactive, first.GetComponent<Mover.Model>().state);
		Assert.False(grown.GetComponent<Mover.Model>().isDead);
		Assert.Equal(MoverState.Active, second.GetComponent<Mover.Model>().state);
	}
}
