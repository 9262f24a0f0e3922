using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ExploreA() { Isolated.Run(() => {
        Play.Launch(1);
        Play.Do("wait 8", "tap achievements");
        var list = (List<MonoBehaviour>)typeof(EngineHost).GetField("behaviours", BindingFlags.NonPublic|BindingFlags.Static).GetValue(null);
        string s = string.Join(",", list.Select((m, i) => i + ":" + m.GetType().Name).Where(x => x.Contains("Swipe") || x.Contains("QuitPopup")));
        Play.Do("key escape");
        File.WriteAllText("/tmp/rt/A", s + " quit " + QuitPopup.quitPopupActive + " ach " + UI.ui.achievementsWindow.activeSelf + " loading " + GameObject.Find("LoadingWindow"));
    }); }
}
