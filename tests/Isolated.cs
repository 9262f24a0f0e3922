// Runs each test in a fresh copy of the game, the engine stand-in and the example, so the statics
// that the game keeps (GameController.GC, Loader.loaded, static events...) start clean every
// time, with a PlayerPrefs file of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Isolated
{
    static readonly string[] fresh = { "Game", "Stubs", "Example", "Tests" };

    class FreshContext : AssemblyLoadContext
    {
        readonly string folder;

        public FreshContext(string folder) : base(true)
        {
            this.folder = folder;
        }

        protected override Assembly Load(AssemblyName name)
        {
            return fresh.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll")) : null;
        }
    }

    /// <summary>
    /// Runs the body, a lambda that captures nothing, inside a fresh copy of the assemblies.
    /// </summary>
    public static void Run(Action body)
    {
        string folder = Path.GetDirectoryName(typeof(Isolated).Assembly.Location);
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        FreshContext context = new FreshContext(folder);
        try
        {
            Assembly tests = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
            Type type = tests.GetType(body.Method.DeclaringType.FullName);
            MethodInfo method = type.GetMethod(body.Method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type, true), null);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
            File.Delete(prefs);
        }
    }
}

/// <summary>
/// Drives the game as the player does, through the example's levels and commands.
/// </summary>
public static class Play
{
    public static void Launch(int seed = 1)
    {
        EngineHost.echo = false;
        Commands.Launch(seed);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    /// <summary>
    /// Past the loading screen, with the cow touched.
    /// </summary>
    public static void StartRun(int seed = 1)
    {
        Launch(seed);
        Do("wait 8", "touch Cow");
    }

    /// <summary>
    /// Lifts the finger and waits out the countdown, the fall and the reload of Main.
    /// </summary>
    public static void EndRun()
    {
        Do("release", "wait 10");
    }

    /// <summary>
    /// The lowest part of a trap in the column that can hit the cow.
    /// </summary>
    public static GameObject TrapPart()
    {
        return EngineHost.ActiveObjects().Where(go => go.GetComponent<BoxCollider2D>() != null && go.transform.root.name == "StartPoint").OrderBy(go => go.transform.position.y).First();
    }

    public static int Sent(string eventName, string data = "")
    {
        return UnityEngine.Cloud.Analytics.UnityAnalytics.sent.Count(e => e.name == eventName && e.data.Contains(data));
    }

    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name + " is not active");
        return go;
    }

    public static bool Logged(string text)
    {
        return EngineHost.log.Any(line => line.Contains(text));
    }

    public static void NoErrors()
    {
        Assert.Empty(EngineHost.errors);
    }
}
