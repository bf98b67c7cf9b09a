/*
 * Drives the debug window through the GUI test double, where GUI.Shown lists drawn texts and
 * GUI.Type and GUI.Click feed input. A story with type, scenario and scores is loaded as JSON,
 * then the tests check the shown values, a reload with a typed scenario id, and the info buttons
 * that show debuglog. The assembly attribute turns off parallel runs for every test class, since
 * they share static Host, GUI and singleton state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DebugWindowTests
{
    private static string[] Texts() => GUI.Shown.Select(d => d.Text).ToArray();

    private static StoryHandler Load()
    {
        Program.BuildScene();
        StoryHandler.Singleton().LoadJson("{\"gstory_type_id\":\"3\",\"scenario_id\":\"12\",\"score\":40,\"branch_score\":25}");
        Host.Run(1);
        return StoryHandler.Singleton();
    }

    [Fact]
    public void ShowsTheStoryAndReloadsItWithTypedIds()
    {
        StoryHandler h = Load();
        Assert.Subset(Texts().ToHashSet(), new[] { "3", "12", "Now Score: 40", "JudgeScore: 25" }.ToHashSet());
        Assert.Contains(Texts(), t => t.StartsWith("Mono:"));
        Assert.Contains(Texts(), t => t.StartsWith("Total:"));

        // Field 1 holds the scenario id; reloading keeps type "3", takes "99" and resets Score to
        // int.MinValue.
        GUI.Type(1, "99");
        GUI.Click("load");
        Host.Run(1);
        Vapl4.GameConfig c = h.GetConfig();
        Assert.Equal(("3", "99", int.MinValue, true), (c.GstoryTypeId, c.ScenarioId, c.Score, c.IsReady));

        Host.Run(1);
        Assert.Contains("99", Texts());
        // A Score of int.MinValue shows as "--", and with no branch_score the JudgeScore line is
        // gone.
        Assert.Contains("Now Score: --", Texts());
        Assert.DoesNotContain(Texts(), t => t.StartsWith("JudgeScore"));
    }

    [Fact]
    public void InfoButtonsShowAndHideTheLog()
    {
        StoryHandler h = Load();
        Assert.DoesNotContain(h.debuglog, Texts());

        // One frame after "info on" the log holds a "LoadJson: " entry and is drawn.
        GUI.Click("info on");
        Host.Run(1);
        Assert.Contains("LoadJson: ", h.debuglog);
        Assert.Contains(h.debuglog, Texts());

        GUI.Click("info off");
        // After "info off" the button reads "info on" again and the log is no longer drawn.
        Host.Run(2);
        Assert.Contains("info on", Texts());
        Assert.DoesNotContain(h.debuglog, Texts());
    }
}
