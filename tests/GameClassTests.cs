using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameClassTests
{
    private static GameWorld Quiz(int n)
    {
        var world = new GameWorld(false);
        SerializeHelper.Save(new PlayerModelMaster { ClearedStageCount = n - 1, WatchedStoryCount = n, WatchingStoryNum = n, IsPlayingQuiz = true }, PlayerModelMaster.FileName(), true);
        world.Boot();
        world.Run("tap ContinueButton", "wait 1");
        return world;
    }

    private static string Shown(GameWorld world, string name)
    {
        return Regex.Match(world.Screen, "/" + name + ": (.*)").Groups[1].Value;
    }

    private static void Step(GameWorld world, string tap, string name, string shown, int saved)
    {
        world.Run("tap " + tap);
        Assert.StartsWith(shown, Shown(world, name));
        Assert.Equal(saved, world.Saved.GimmickState[0]);
    }

    private static void Show(string message, Action handler, bool button = true)
    {
        var builder = new DialogBuilder();
        builder.SetTitle("T");
        builder.SetMessage(message);
        if (button)
        {
            builder.SetPositiveButton("OK", handler);
        }
        DialogManager.GetInstance().ShowDialog(builder);
    }

    [Fact]
    public void SaveKeepsEveryFieldAndLoadFallsBackToDefault()
    {
        using (var world = new GameWorld(false))
        {
            string file = PlayerModelMaster.FileName();
            var fallback = new PlayerModelMaster();
            PlayerModelMaster loaded;
            SerializeHelper.Load(out loaded, file, fallback);
            Assert.Same(fallback, loaded);
            SerializeHelper.Save(new PlayerModelMaster { ClearedStageCount = 3, PlayingStageNum = 4, IsPlayingQuiz = true, WatchedStoryCount = 5, WatchingStoryNum = 6, IsWatchingStory = true, GimmickState = new List<int> { 7, 0, 9 } }, file, true);
            SerializeHelper.Save(new PlayerModelMaster(), file, false);
            SerializeHelper.Load(out loaded, file, fallback);
            Assert.Equal(new object[] { 3, 4, true, 5, 6, true }, new object[] { loaded.ClearedStageCount, loaded.PlayingStageNum, loaded.IsPlayingQuiz, loaded.WatchedStoryCount, loaded.WatchingStoryNum, loaded.IsWatchingStory });
            Assert.Equal(new[] { 7, 0, 9 }, loaded.GimmickState);
            File.WriteAllText(Path.Combine(world.SaveFolder, file), "<PlayerModelMaster><ClearedStageCount>3");
            SerializeHelper.Load(out loaded, file, fallback);
            Assert.Same(fallback, loaded);
        }
    }

    [Fact]
    public void DialogsSizeByLinesStackRunHandlersAfterCloseAndShieldTheScene()
    {
        using (var world = new GameWorld())
        {
            world.Run("tap NegativeButton");
            string during = null;
            Show("a<br>b\nc", () => { during = world.Screen; Show("1\n2<br>3\n4", null, false); });
            Show("one", null);
            Assert.Contains("DialogThreeLine/Message: \"a<br>b\\nc\"", world.Screen);
            Assert.DoesNotContain("DialogOneLine", world.Screen);
            world.Run("tap PositiveButton");
            Assert.DoesNotContain("DialogParent/", during);
            Assert.Contains("DialogParent/Dialog/Message: \"1\\n2<br>3\\n4\"", world.Screen);
            Assert.DoesNotContain("PositiveButton", world.Screen);
            Assert.Contains("NewGameButton can't be touched now", world.Run("tap NewGameButton"));
            DialogManager.GetInstance().HideDialog(null);
            Assert.Contains("DialogOneLine/Message: \"one\"", world.Screen);
            world.Run("tap PositiveButton");
            Assert.DoesNotContain("DialogParent/", world.Screen);
            Assert.DoesNotContain("can't be touched", world.Run("tap NewGameButton"));
        }
    }

    [Fact]
    public void WidgetsStepWrapAroundAndSave()
    {
        using (var world = Quiz(9))
        {
            Step(world, "Dial0Down", "Dial0/Number", "\"9\"", 9);
            world.Run("tap Dial0Up");
            Assert.Equal("\"0\"", Shown(world, "Dial0/Number"));
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, world.Saved.GimmickState);
        }
        using (var world = Quiz(3))
        {
            world.Run("tap Slide0", "tap Slide0");
            Step(world, "Slide0", "Slide0", "sprite jewel", 3);
            Step(world, "Slide0", "Slide0", "sprite blank", 0);
        }
        using (var world = Quiz(1))
        {
            Step(world, "Toggle0", "Toggle0", "sprite fish_on", 1);
            Step(world, "Toggle0", "Toggle0", "sprite fish_off", 0);
        }
        using (var world = Quiz(4))
        {
            world.Run("tap TextBox0", "type さかな");
            Assert.Equal("\"さかな\"", Shown(world, "TextBox0/Text"));
        }
    }

    [Fact]
    public void SlotStopHoldsItsReelWhileOthersSpin()
    {
        using (var world = Quiz(7))
        {
            world.Run("tap SlotStartButton", "wait 0.1", "tap SlotStop0");
            string held = Shown(world, "Reel0");
            string other = Shown(world, "Reel1");
            world.Run("wait 0.1");
            Assert.Equal(held, Shown(world, "Reel0"));
            Assert.NotEqual(other, Shown(world, "Reel1"));
        }
    }

    [Fact]
    public void GaugesMoveInEqualTimeAndShowTheFill()
    {
        using (var world = Quiz(10))
        {
            var gauges = ((Component)UnityEngine.Object.FindObjectOfType(typeof(CylinderQuiz))).GetComponentsInChildren<LerpedGauge>(false);
            gauges[0].StartGaugeAnimation(5, 2, 5);
            gauges[1].StartGaugeAnimation(0, 3, 3);
            int frames = 0;
            while (gauges[0].IsAnimated && gauges[1].IsAnimated)
            {
                Player.Frame();
                frames++;
            }
            Assert.False(gauges[0].IsAnimated || gauges[1].IsAnimated);
            Assert.Equal(30, frames);
            Assert.Contains("LeftWater: sprite water RGBA(1, 1, 1, 1)\n", world.Screen);
            Assert.Contains("RightWater: sprite water RGBA(1, 1, 1, 1) scale 1,0\n", world.Screen);
        }
    }
}
