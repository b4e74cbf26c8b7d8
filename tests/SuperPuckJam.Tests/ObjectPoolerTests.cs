/*
 * Tests of ObjectPooler on a scene of its own. Each test resets the engine, then registers and
 * loads a scene that builds one prefab and one pooler. The pool is checked for its initial fill,
 * for growth when every object is active, and for refusal to grow when canGrow is false.
 */
using UnityEngine;
using Xunit;

// the engine is one per process, as Unity is
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ObjectPoolerTests
{
	/// <summary>
	/// The pooler's fields are set inside the scene setup, which LoadScene runs. The pool variable
	/// is filled by that closure before LoadScene returns.
	/// </summary>
	static ObjectPooler LoadPoolScene(int initialSize, bool canGrow)
	{
		Engine.Reset();
		ObjectPooler pool = null;
		Engine.RegisterScene("Pool", () =>
		{
			GameObject prefab = Engine.Prefab("Blood");
			prefab.AddComponent<SpriteRenderer>();
			pool = new GameObject("BloodPool").AddComponent<ObjectPooler>();
			pool.initialSize = initialSize;
			pool.canGrow = canGrow;
			pool.pooledObjects = new GameObject[] { prefab };
		});
		Engine.LoadScene("Pool");
		return pool;
	}

	[Fact]
	public void AwakeFillsThePoolWithInactiveClonesOfThePrefab()
	{
		ObjectPooler pool = LoadPoolScene(3, true);

		Assert.Equal(3, pool.objects.Count);
		Assert.Equal(3, pool.size);
		Assert.All(pool.objects, o => Assert.False(o.activeInHierarchy));
		Assert.All(pool.objects, o => Assert.NotNull(o.GetComponent<SpriteRenderer>()));
		// Three distinct objects in a set of 3 show the pool holds separate clones, not one object
		// three times.
		Assert.Equal(3, new System.Collections.Generic.HashSet<GameObject>(pool.objects).Count);
	}

	[Fact]
	public void GetObjectHandsBackAnInactiveObjectAndGrowsOnlyWhenAllowed()
	{
		ObjectPooler pool = LoadPoolScene(2, true);
		GameObject first = pool.GetObject();
		Assert.Contains(first, pool.objects);
		first.SetActive(true);
		GameObject second = pool.GetObject();
		Assert.NotSame(first, second);
		second.SetActive(true);

		// With both objects active, the third request must grow the pool to 3 and hand back the
		// new object.
		GameObject grown = pool.GetObject();
		Assert.Equal(3, pool.objects.Count);
		Assert.Equal(3, pool.size);
		Assert.Contains(grown, pool.objects);

		pool = LoadPoolScene(1, false);
		pool.GetObject().SetActive(true);
		// With canGrow false and the one object active, GetObject returns null and the pool keeps
		// its single object.
		Assert.Null(pool.GetObject());
		Assert.Single(pool.objects);
	}
}
