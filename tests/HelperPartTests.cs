/*
 * Tests that drive the game's helper parts (sound, fades, plugin bridge, files, text, sprite
 * colours, hierarchy extensions, logging, chapter clips) and check their visible effects. Most
 * tests wrap their work in a GameWorld, which gives a fresh save folder, redirects console output
 * so Run can return what commands printed, and by default builds the scene and runs its first
 * second. Tests that pass false build their own inactive object trees and call Player.Frame
 * themselves. The private helpers at the end find audio sources, build child objects and write
 * private fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HelperPartTests
{
    [Fact]
    public void SoundSwitchesReachWhatThePlayerHears()
    {
        using (var world = new GameWorld())
        {
            var sound = SoundManager.GetInstance();
            // After boot the BGM source starts at volume 0.2; each switch change below only shows
            // up as printed play or stop lines after the next "wait" lets frames run.
            var bgm = Source(sound, "BGMPlayer");
            var se = Source(sound, "SE_PM_003");
            Assert.Equal(0.2f, bgm.volume);
            sound.BGMEnabled = false;
            Assert.Equal("stop BGM_PM_14\n", world.Run("wait 1"));
            Assert.Equal(0f, bgm.volume);
            sound.BGMEnabled = true;
            Assert.Equal("play BGM_PM_14\n", world.Run("wait 1"));
            Assert.Equal(0.2f, bgm.volume);
            // Switching tracks while one is playing fades the old one first: after 0.25 s the
            // volume sits between 0.05 and 0.15, and the "stop"/"play" pair only appears once the
            // fade has finished.
            sound.PlayBGM(SoundManager.eBGMTable.BGM_PM_12);
            Player.RunSeconds(0.25f);
            Assert.InRange(bgm.volume, 0.05f, 0.15f);
            Assert.Equal("stop BGM_PM_14\nplay BGM_PM_12\n", world.Run("wait 1"));
            Assert.Equal(SoundManager.eBGMTable.BGM_PM_12, sound.PlayingBGM);
            // Setting the switch to the value it already has prints nothing.
            sound.BGMEnabled = true;
            Assert.Equal("", world.Run("wait 1"));
            // After StopBGM nothing is playing, so the next PlayBGM prints only "play" with no
            // "stop" before it.
            sound.StopBGM();
            sound.PlayBGM(SoundManager.eBGMTable.BGM_PM_12);
            Assert.Equal("play BGM_PM_12\n", world.Run("wait 1"));
            // With SE switched off, PlaySE leaves the source silent; with it on, the source takes
            // SEVolume, and StopSE brings the volume back to 0.
            sound.SEEnabled = false;
            sound.PlaySE(SoundManager.eSETable.SE_PM_003);
            Assert.Equal(0f, se.volume);
            sound.SEEnabled = true;
            sound.SEVolume = 0.5f;
            sound.PlaySE(SoundManager.eSETable.SE_PM_003);
            Assert.Equal(0.5f, se.volume);
            sound.StopSE(SoundManager.eSETable.SE_PM_003);
            Assert.Equal(0f, se.volume);
            // An AudioSource passed in directly is reported as BGM_Download, and turning BGM off
            // and on again keeps its clip on the BGM player instead of the table track.
            var download = new GameObject("Download").AddComponent<AudioSource>();
            download.clip = new AudioClip { name = "Download" };
            sound.PlayBGM(download);
            Assert.Equal("stop BGM_PM_12\nplay Download\n", world.Run("wait 1"));
            Assert.Equal(SoundManager.eBGMTable.BGM_Download, sound.PlayingBGM);
            sound.BGMEnabled = false;
            world.Run("wait 1");
            sound.BGMEnabled = true;
            world.Run("wait 1");
            Assert.Same(download.clip, bgm.clip);
            Assert.Equal(0.2f, bgm.volume);
            sound.StopBGM();
            Assert.Equal("stop Download\n", world.Run("wait 1"));
            sound.PlayBGM(download);
            // Nothing is playing here, so the new track reaches 0.2 at once with no fade.
            Assert.Equal(0.2f, bgm.volume);
            // Game BGM ids are indexed from 0: index 0 maps to BGM_PM_02 and index 1 to BGM_PM_03.
            Assert.Equal(SoundManager.eBGMTable.BGM_PM_02, SoundManager.GetGameBGMId(0));
            Assert.Equal(SoundManager.eBGMTable.BGM_PM_03, SoundManager.GetGameBGMId(1));
        }
    }

    [Fact]
    public void FadesReachTheirEndAlphaAndCallBack()
    {
        using (var world = new GameWorld())
        {
            world.Run("tap NegativeButton");
            var fade = FadeManager.GetInstance();
            bool done = false, second = false;
            fade.FadeOut(Color.black, 0.3f, () => done = true);
            Assert.True(fade.IsFading() && fade.IsFadeOut());
            // A fade-in asked for while a fade-out runs calls its callback at once. The running
            // fade-out keeps going and ends at alpha 1 after the wait.
            fade.FadeIn(Color.black, 0.5f, () => second = true);
            Assert.True(second && !done);
            world.Run("wait 1");
            Assert.True(done && !fade.IsFading());
            Assert.Contains("FadeSprite: sprite fade RGBA(0, 0, 0, 1)", world.Screen);
            // With the screen faded to black, taps on buttons behind it are refused.
            Assert.Contains("NewGameButton can't be touched now", world.Run("tap NewGameButton"));
            done = false;
            fade.FadeIn(Color.black, 0.5f, () => done = true);
            world.Run("wait 1");
            Assert.True(done && !fade.IsFadeOut());
            Assert.Contains("FadeSprite: sprite fade RGBA(0, 0, 0, 0)", world.Screen);
            var camera = fade.GetComponentInChildren<Camera>();
            fade.SetFadeDepth(3f);
            Assert.Equal(3f, camera.depth);
            fade.ResetFadeDepth();
            // ResetFadeDepth puts the fade camera back to FadeController.DefaultDepth after any
            // SetFadeDepth.
            Assert.Equal(FadeController.DefaultDepth, camera.depth);
        }
    }

    [Fact]
    public void KeysSetTheFrameRateAndQuitLetsThePluginGo()
    {
        using (var world = new GameWorld())
        {
            world.Run("key I");
            Assert.Equal(30, Application.targetFrameRate);
            world.Run("key H");
            Assert.Equal(60, Application.targetFrameRate);
            Assert.NotNull(PluginRoot.GetUnityClass());
            Player.Quit();
            Assert.Null(PluginRoot.GetUnityClass());
        }
    }

    [Fact]
    public void AndroidBridgeFindsNoAppOnTheStandInDevice()
    {
        // This test runs without a GameWorld and pairs Init with Quit itself. The scheme check
        // reports 0 and CheckScheme reports false for the given id.
        PluginRoot.Init();
        Assert.NotNull(PluginRoot.GetUnityClass());
        Assert.Equal(0, SchemeCS.SchemeCheckSingleDirect("jp.example.app"));
        Assert.False(BundleIDChecker.CheckScheme("jp.example.app"));
        PluginRoot.Quit();
        Assert.Null(PluginRoot.GetUnityClass());
    }

    [Fact]
    public void FileManagerReadsResourcesAndHandlesSaveFiles()
    {
        // The world is not booted here, so a save file can be written before the scene loads.
        using (var world = new GameWorld(false))
        {
            string root = Application.persistentDataPath + "/", file = PlayerModelMaster.FileName();
            // The sandbox and cache paths are both the persistent data path with a trailing slash.
            // Because they match, the *Cache methods below act on the same file as the plain ones.
            Assert.Equal(root, FileManager.GetSandboxRootPath());
            Assert.Equal(root, FileManager.GetCachePath());
            Assert.Equal(Application.streamingAssetsPath + "/Android/", FileManager.GetStreamingPath());
            Assert.Equal("KEY=DIALOG_TITLE_INFORMATION", FileManager.LoadTextFromResources("Languages/Japanese").ReadLine());
            // Resource names are looked up under the Resources folder beside the test binaries
            // with ".txt" added. A missing resource gives null from both loaders rather than
            // throwing.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", "Japanese.txt")), FileManager.LoadFromResources("Languages/Japanese"));
            Assert.Null(FileManager.LoadTextFromResources("Languages/English"));
            Assert.Null(FileManager.LoadFromResources("Languages/English"));
            SerializeHelper.Save(new PlayerModelMaster { ClearedStageCount = 3 }, file, true);
            world.Boot();
            PlayerManager.GetInstance().Reset();
            // The file saved with count 3 is overwritten: after boot, PlayerManager.Reset leaves a
            // saved count of 0.
            Assert.Equal(0, world.Saved.ClearedStageCount);
            Assert.True(FileManager.Exists(file) && FileManager.ExistsCache(file));
            Assert.Equal(File.ReadAllBytes(root + file), FileManager.LoadFromFolder(file));
            FileManager.Delete(file);
            Assert.False(FileManager.Exists(file));
            // Once the file is deleted, LoadFromFolder throws FileNotFoundException instead of
            // returning null.
            Assert.Throws<FileNotFoundException>(() => FileManager.LoadFromFolder(file));
            // Save writes the file again so DeleteCache has something to remove; because the paths
            // are shared, ExistsCache then reports false.
            PlayerManager.GetInstance().Save();
            FileManager.DeleteCache(file);
            Assert.False(FileManager.ExistsCache(file));
        }
    }

    [Fact]
    public void LocalizedTextGivesShippedValuesWithLineBreaks()
    {
        using (new GameWorld())
        {
            Assert.Equal("ヒント", LocalizedTextManager.GetLocalizedText("DIALOG_TITLE_HINT"));
            Assert.Equal("ヒントを見るには、\nれんけいアプリが必要です。\nインストールしますか？", LocalizedTextManager.GetLocalizedText("DIALOG_MESSAGE_REQUEST_INSTALL"));
            Assert.Equal("もう一度左を5リットルにして、\n右がいっぱいになるまでうつそう。\n左に4リットルのこるよ！", LocalizedTextManager.GetLocalizedText("HINT_TEXT_CYLINDER_QUIZ_3"));
            // An unknown key gives an empty string, not null.
            Assert.Equal(string.Empty, LocalizedTextManager.GetLocalizedText("NO_SUCH_KEY"));
        }
    }

    [Fact]
    public void ColorHelpersPaintSpritesAndTexts()
    {
        using (new GameWorld(false))
        {
            var root = new GameObject("r");
            root.SetActive(false);
            var a = Child("a", root, typeof(tk2dSprite), typeof(tk2dSpriteColor));
            var b = Child("b", root, typeof(tk2dSprite), typeof(tk2dSpriteColor));
            var box = root.AddComponent<tk2dSpriteColorContainer>();
            // Set writes private fields, so the container gets b as its only colour object and
            // gray as its colour.
            Set(box, "colorObjects", new[] { b.GetComponent<tk2dSpriteColor>() });
            Set(box, "mainColor", Color.gray);
            var one = Child("one", root, typeof(tk2dSprite), typeof(tk2dTextMesh), typeof(tk2dSpriteAndTextColor));
            var all = Child("all", root, typeof(tk2dSpriteAndTextColor));
            var text = Child("t", all, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
            Child("s", all, typeof(tk2dSprite));
            foreach (var o in new[] { one, all })
            {
                var c = o.GetComponent<tk2dSpriteAndTextColor>();
                // IsAllChild is true only for "all", so its colours go to its child sprite s and
                // text t. On "one" they go to the sprite and text on the object itself.
                c.IsAllChild = o == all;
                c.IsSpriteChange = c.IsTextChange = true;
                c.SpriteColor = c.TextColor = Color.gray;
            }
            a.GetComponent<tk2dSpriteColor>().color = new Color(1f, 0f, 0f, 0.5f);
            var d = Child("d", root, typeof(tk2dSprite), typeof(tk2dSpriteColor)).GetComponent<tk2dSpriteColor>();
            // A fully transparent colour (all four channels 0) makes d show its defaultColor, so
            // it appears gray (0.5, 0.5, 0.5, 1) like b. By contrast, a's explicit colour (1, 0,
            // 0, 0.5) is shown unchanged.
            d.color = new Color(0f, 0f, 0f, 0f);
            d.defaultColor = Color.gray;
            root.SetActive(true);
            Player.Frame();
            Player.Frame();
            string shown = Player.Show();
            Assert.Contains("r/a: sprite  RGBA(1, 0, 0, 0.5)", shown);
            foreach (var path in new[] { "r/b", "r/d", "r/one", "r/all/s" })
            {
                Assert.Contains(path + ": sprite  RGBA(0.5, 0.5, 0.5, 1)", shown);
            }
            Assert.Equal(Color.gray, one.GetComponent<tk2dTextMesh>().color);
            Assert.Equal(Color.gray, text.color);
        }
    }

    [Fact]
    public void ScaleShadowKeyCameraAndSlicedHelpersDriveTheirParts()
    {
        using (new GameWorld(false))
        {
            var root = new GameObject("r");
            root.SetActive(false);
            var sprite = Child("sp", root, typeof(tk2dSprite), typeof(tk2dSpriteScale), typeof(tk2dSpriteAnimationKey), typeof(Animator));
            sprite.GetComponent<tk2dSpriteScale>().scale = new Vector3(2f, 3f, 1f);
            // An animator event at time 0 calls SetSpriteId with "fish". That gives the sprite its
            // id, shown next to the 2,3 scale taken from tk2dSpriteScale.
            sprite.GetComponent<Animator>().AddState("s", 1f).AddEvent(0f, "SetSpriteId", "fish");
            var source = Child("src", root, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
            var shadow = Child("sh", root, typeof(tk2dTextMesh), typeof(tk2dTextShadow), typeof(tk2dTextScale));
            Set(shadow.GetComponent<tk2dTextShadow>(), "sourceText", source);
            shadow.GetComponent<tk2dTextScale>().scale = new Vector3(4f, 4f, 1f);
            var camera = Child("cam", root, typeof(tk2dCamera), typeof(tk2dClippedCamera));
            camera.GetComponent<tk2dClippedCamera>().SetPositions(new Vector2(72f, 128f), new Vector2(432f, 768f));
            var sliced = Child("sl", root, typeof(tk2dSlicedSprite), typeof(tk2dSlicedDivision));
            sliced.GetComponent<tk2dSlicedDivision>().x = 5f;
            sliced.GetComponent<tk2dSlicedDivision>().y = 6f;
            root.SetActive(true);
            Player.Frame();
            // The source text changes between the two frames, and the shadow shows "hi" after the
            // second one. So the shadow keeps copying its source on later frames, not just at
            // start.
            source.text = "hi";
            Player.Frame();
            Assert.Contains("r/sp: sprite fish RGBA(1, 1, 1, 1) scale 2,3", Player.Show());
            Assert.Contains("r/sh: \"hi\"", Player.Show());
            Assert.Equal(new Vector3(4f, 4f, 1f), shadow.GetComponent<tk2dTextMesh>().scale);
            var region = camera.GetComponent<tk2dCamera>().viewportRegion;
            // From corners (72, 128) and (432, 768), x stays 72, width is 432−72=360 and height is
            // 768−128=640. The y value comes out as 512, not 128.
            Assert.Equal(new[] { 72f, 512f, 360f, 640f }, new[] { region.x, region.y, region.z, region.w });
            // The division's x and y become the sliced sprite's dimensions (5, 6).
            Assert.Equal(new Vector2(5f, 6f), sliced.GetComponent<tk2dSlicedSprite>().dimensions);
        }
    }

    [Fact]
    public void ExtensionsWalkAndMoveTheHierarchy()
    {
        using (new GameWorld(false))
        {
            var a = new GameObject("a");
            var b = new GameObject("b");
            var c = new GameObject("c");
            b.transform.localPosition = new Vector3(1f, 2f, 3f);
            // AdoptedChild puts b under a and resets b's local position from (1, 2, 3) to zero.
            b.AdoptedChild(a);
            c.transform.localScale = new Vector3(2f, 2f, 2f);
            c.transform.SetParent(b.transform);
            Assert.Equal(Vector3.zero, b.transform.localPosition);
            Assert.Equal(Vector3.one, c.transform.localScale);
            Assert.Same(b.transform, c.transform.parent);
            var ca = a.AddComponent<Camera>();
            var cb = b.AddComponent<Camera>();
            Assert.Same(cb, c.GetComponentInParent<Camera>());
            // Parent lookups start at c and go upward, so b's camera comes before a's. No
            // AudioSource anywhere in the chain gives null.
            Assert.Equal(new[] { cb, ca }, c.GetComponentsInParent<Camera>());
            Assert.Null(c.GetComponentInParent<AudioSource>());
            // ReliableGetComponent adds a Camera when c has none and returns that same one on
            // later calls. Because the parent search includes c itself, c's camera is then found
            // first.
            var cc = c.ReliableGetComponent<Camera>();
            Assert.Same(cc, c.ReliableGetComponent<Camera>());
            Assert.Same(cc, c.GetComponentInParent<Camera>());
            // ChangeLayer and SetActiveAllChilds reach through the hierarchy: the layer reaches
            // grandchild c, and a's child b is deactivated.
            a.ChangeLayer(5);
            Assert.Equal(5, c.layer);
            a.SetActiveAllChilds(false);
            Assert.False(b.activeSelf);
            c.transform.SetX(1f);
            c.transform.SetY(2f);
            c.transform.SetZ(3f);
            Assert.Equal(new Vector3(1f, 2f, 3f), c.transform.localPosition);
            c.transform.Reset();
            Assert.Equal(Vector3.zero, c.transform.localPosition);
            var animation = a.AddComponent<Animation>();
            animation.AddClip("x");
            animation.AddClip("y");
            // GetAnimationNames returns clip names in the order they were added.
            Assert.Equal(new[] { "x", "y" }, animation.GetAnimationNames());
        }
    }

    [Fact]
    public void GameLogKeepsFiltersAndClearsLogs()
    {
        string told = null;
        try
        {
            // GameLog is static and shared by every test, so it is cleared before use and reset in
            // finally so the handler cannot reach other tests.
            GameLog.Clear();
            GameLog.OnUpdateLogEvent = log => told = log;
            GameLog.Log("a");
            GameLog.Log("w", GameLog.eLogPermission.Warning);
            // A message of 60001 characters is dropped: the handler keeps "w" and the message is
            // not stored. One of exactly 60000 is accepted, so All later counts three entries (a,
            // w and the long one).
            GameLog.Log(new string('x', 60001));
            Assert.Equal("w", told);
            GameLog.Log(new string('x', 60000));
            Assert.Equal(60000, told.Length);
            // The permission arguments act as flags: Warning|Error picks out only "w", while the
            // default-level "a" falls under All alone.
            Assert.Equal(new[] { "w" }, GameLog.GetLogs(GameLog.eLogPermission.Warning | GameLog.eLogPermission.Error).Select(p => p.Value));
            Assert.Equal(3, GameLog.GetLogs(GameLog.eLogPermission.All).Count());
            GameLog.Clear();
            Assert.Empty(GameLog.GetLogs(GameLog.eLogPermission.All));
        }
        finally
        {
            GameLog.Clear();
            GameLog.OnUpdateLogEvent = null;
        }
    }

    [Fact]
    public void ChapterControllerPlaysTheClipItsKeyNames()
    {
        using (new GameWorld(false))
        {
            var chapter = new GameObject("c").AddComponent<ChapterController>();
            var animations = new Animation[2];
            var players = new AnimationPlayer[2];
            for (int i = 0; i < 2; ++i)
            {
                var o = new GameObject("p" + i);
                animations[i] = o.AddComponent<Animation>();
                animations[i].AddClip("A");
                animations[i].AddClip("B");
                players[i] = o.AddComponent<AnimationPlayer>();
            }
            Set(chapter, "animationPlayers", players);
            // Each key names "player index, clip index". Keys with one or three parts, a
            // non-number, an out-of-range or negative player, or clip index 2 (only A and B exist)
            // all play nothing.
            foreach (var key in new[] { "1", "0,1,1", "x,1", "2,0", "-1,0", "0,2" })
            {
                chapter.Play(key);
            }
            Assert.False(animations[0].isPlaying || animations[1].isPlaying);
            // "1,0" plays clip A on the second player and leaves the first untouched.
            chapter.Play("1,0");
            Assert.True(animations[1].IsPlaying("A") && !animations[0].isPlaying);
        }
    }

    private static AudioSource Source(SoundManager sound, string name)
    {
        // Inactive children are searched too; First throws if no source has that name.
        return sound.GetComponentsInChildren<AudioSource>(true).First(s => s.name == name);
    }

    private static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        var child = new GameObject(name);
        // Components are added in the order given, after the child is already under the parent.
        child.transform.parent = parent.transform;
        foreach (var type in types)
        {
            child.AddComponent(type);
        }
        return child;
    }

    private static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are looked up, and only on the target's own runtime
        // type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
