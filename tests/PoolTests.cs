/*
 * Checks FFProjectilePool, which holds m_iPoolSize objects built from m_oPrototype. Get returns an
 * inactive object parented to the pool, or null once all are out. Free deactivates an object and
 * makes it available again, but refuses with an error an object that is already free or belongs to
 * another pool.
 */
using System;
using System.IO;
using FearfulSymmetry;
using UnityEngine;
using Xunit;

public class PoolTests
{
    /// <summary>
    /// A pool of two projectiles, awoken after its fields are set as a scene would.
    /// </summary>
    private static FFProjectilePool NewPool()
    {
        GameObject prototype = Host.Prefab("PoolTests projectile");
        prototype.AddComponent<FFProjectile>();
        GameObject go = new GameObject("PoolTests pool");
        // Fields are set while the object is inactive and only then activated, so the pool's awake
        // code sees the size and the prototype.
        go.SetActive(false);
        FFProjectilePool pool = go.AddComponent<FFProjectilePool>();
        Host.Set(pool, "m_iPoolSize", 2);
        Host.Set(pool, "m_oPrototype", prototype);
        go.SetActive(true);
        return pool;
    }

    [Fact]
    public void GetHandsOutEachObjectOnceUntilEmptyAndFreeGivesItBack()
    {
        FFProjectilePool pool = NewPool();

        FFProjectile first = pool.Get();
        FFProjectile second = pool.Get();
        Assert.NotNull(first);
        Assert.NotNull(second);
        Assert.NotSame(first, second);
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        Assert.Same(pool.transform, first.transform.parent);
        // Both objects are out, so a third Get finds the pool empty.
        Assert.Null(pool.Get());

        first.gameObject.SetActive(true);
        // A valid free logs nothing and deactivates the object, even though the test had activated
        // it.
        string log = Log.Capture(() => pool.Free(first));
        Assert.Equal("", log);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, pool.Get());
        Assert.Null(pool.Get());
        pool.gameObject.SetActive(false);
    }

    [Fact]
    public void ADoubleFreeOrAForeignObjectIsRefusedWithAnError()
    {
        FFProjectilePool pool = NewPool();
        FFProjectilePool other = NewPool();
        FFProjectile taken = pool.Get();
        FFProjectile foreign = other.Get();
        foreign.gameObject.SetActive(true);
        pool.Free(taken);

        // Freeing twice and freeing another pool's object are both refused with an error.
        string log = Log.Capture(() => { pool.Free(taken); pool.Free(foreign); });

        Assert.Contains("Error: POOL: the object of type FearfulSymmetry.FFProjectile being released is possessed by the pool but it's already free.", log);
        Assert.Contains("Error: POOL: the object of type FearfulSymmetry.FFProjectile being released is not possessed by the pool PoolTests pool.", log);
        // The refused foreign object is left active, and the pool still hands out exactly its own
        // two objects.
        Assert.True(foreign.gameObject.activeSelf);
        FFProjectile a = pool.Get();
        FFProjectile b = pool.Get();
        Assert.NotSame(a, b);
        Assert.Null(pool.Get());
        pool.gameObject.SetActive(false);
        other.gameObject.SetActive(false);
    }
}
