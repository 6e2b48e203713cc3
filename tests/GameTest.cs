using System;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a scene of the host example as a player would: reads the state, clicks, waits.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly Host host = new Host();

    /// <summary>
    /// The fixed seed makes the random rounds repeat from run to run.
    /// </summary>
    protected GameTest() { UnityEngine.Random.InitState(7); }

    public void Dispose() { host.Dispose(); }

    protected void Load(string scene) { host.Load(scene); }
    protected void Wait(float seconds) { host.Wait(seconds); }
    protected void Click(GameObject target) { host.Click(target); }
    protected void Click(Component target) { host.Click(target.gameObject); }
    protected static GameObject Find(string name) { return Host.Find(name); }
    protected static T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

    protected static int Lifes()
    {
        var hud = One<LifeHUD>().transform;
        // Each active child of the LifeHUD is one remaining life.
        return Enumerable.Range(0, hud.childCount).Count(i => hud.GetChild(i).gameObject.activeSelf);
    }

    protected bool Over(string result) { return host.Lines.Contains("Game over: " + result); }

    protected void WaitUntil(Func<bool> condition, float seconds = 30)
    {
        // Steps one frame at a time, so the default gives up after 30 seconds of game time.
        for (float t = 0; t < seconds && !condition(); t += Host.FrameTime) host.Wait(Host.FrameTime);
        Assert.True(condition(), "timed out");
    }

    protected void AssertWon()
    {
        // Any logged ERROR line fails the test before the win is checked.
        var errors = string.Join("\n", host.Lines.Where(line => line.StartsWith("ERROR")));
        if (errors.Length > 0) Assert.Fail(errors);
        Assert.True(Over("Win"), string.Join("\n", host.Lines.TakeLast(15)));
        Assert.False(Over("Lose"));
    }
}
