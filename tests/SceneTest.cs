using System;
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene that the start builds, through the stand-in's player loop, on a save
/// folder of its own.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    protected Scene scene;

    protected SceneTest()
    {
        Application.persistentDataPath = save;
        NPBinding.Billing = new Billing();
        Launch();
    }

    /// <summary>A launch of the program: the scene is built anew over what was saved.</summary>
    protected void Launch()
    {
        PlayerLoop.Reset();
        Input.held = false;
        scene = new Scene();
        Scene.Wait(0.05f);
    }

    /// <summary>A cop of spawner's copPrefab[id] placed as spawner.spawn places it, held still.</summary>
    protected T Spawn<T>(int id, Vector3 position) where T : Component
    {
        var spawned = PoolBoss.SpawnInPool(scene.spawner.copPrefab[id], position, Quaternion.identity);
        if (spawned.GetComponent<enemy>() is enemy cop) cop.minSpeed = cop.maxSpeed = 0;
        if (spawned.GetComponent<tank>() is tank tankScript) tankScript.speed = 0;
        return spawned.GetComponent<T>();
    }

    /// <summary>Runs frames until the condition holds, for at most the given time.</summary>
    protected static void Until(Func<bool> condition, float seconds = 20)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < seconds * 60, "not reached in " + seconds + " s");
            PlayerLoop.Frame(1 / 60f);
        }
    }

    protected static int Alive(string prefab) => PoolBoss.PoolItemInfoByName(prefab).SpawnedClones.Count;

    protected static bool Shown(GameObject button) =>
        button.transform.GetChild(0).gameObject.activeSelf && !button.transform.GetChild(1).gameObject.activeSelf;

    protected static void SaveChallenge(int type, int max, int progress)
    {
        ES2.Save(type, "challenge?tag=type");
        ES2.Save(max, "challenge?tag=max");
        ES2.Save(progress, "challenge?tag=progress");
        ES2.Save("a saved challenge", "challenge?tag=desc");
    }

    protected static int Progress() => ES2.Load<int>("challenge?tag=progress");

    public void Dispose()
    {
        PlayerLoop.Reset();
        if (Directory.Exists(save)) Directory.Delete(save, true);
    }
}
