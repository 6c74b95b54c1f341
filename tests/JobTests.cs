/*
 * Plays the game end to end through a Play session and checks what it prints, the state of scene
 * objects and the saved data. Each test opens a Play in a using block and feeds Run
 * newline-separated commands: wait seconds, click or touch a path, lift, key down and up, and
 * look. The results are read back through Last, Lines and Count, or through objects reached by
 * path with Get, Go, Pos and Shown. Load jumps straight to a scene and Cast selects a target and
 * draws a gesture, so each step builds on the state the earlier ones left. Global and Engine
 * statics are read and set directly, so a flag set before a Load is what that Load sees.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test for each job of the game, run from the start as the player would.</summary>
public class JobTests
{
    [Fact]
    public void Boot_LogoThenMainMenuAfterTheAnimation()
    {
        // With boot off the run starts before the menu, so the logo is still the last scene at 1.9
        // s and the menu has loaded by 2.2 s, which pins the end of the animation between those
        // two waits.
        using var play = new Play(boot: false);
        play.Run("wait 1.9");
        Assert.Equal("scene Logo", play.Last);
        play.Run("wait 0.3");
        Assert.Equal("scene MainMenu", play.Last);
    }

    [Fact]
    public void NewGame_ContinueLockedAndStartOpensTheFirstLevel()
    {
        // A fresh session starts with no progress, so Continue only reports that it is locked and
        // Start goes straight to the first level after the 2 s fade.
        using var play = new Play();
        play.Run("click Canvas/Buttons/Continue");
        Assert.Contains("Canvas/Buttons/Continue is locked", play.Lines);
        play.Run("click Canvas/Buttons/Start\nwait 2");
        Assert.Equal("scene Level1", play.Last);
    }

    [Fact]
    public void ReturningPlayer_StartAndContinueOpenLevelSelect()
    {
        using var play = new Play();
        // Unlocking before pressing Start turns Start into a way to the level select. The count of
        // 2 then means Continue opened that scene a second time after the return to the menu.
        play.Run("click Canvas/UnlockAllLevels\nclick Canvas/Buttons/Start\nwait 2");
        Assert.Equal("scene LevelSelect", play.Last);
        play.Run("click Canvas/Return\nwait 2\nclick Canvas/Buttons/Continue\nwait 2");
        Assert.Equal(2, play.Count("scene LevelSelect"));
    }

    [Fact]
    public void Credits_OpenAndReturn()
    {
        // The count of 2 is the menu the session starts on plus the one reached by Return.
        using var play = new Play();
        play.Run("click Canvas/Buttons/Credits\nwait 2");
        Assert.Equal("scene Credits", play.Last);
        play.Run("click Canvas/Return\nwait 2");
        Assert.Equal(2, play.Count("scene MainMenu"));
    }

    [Fact]
    public void Exit_QuitsTheGame()
    {
        using var play = new Play();
        // Exit is checked both by the printed quit line and by the engine flag that
        // Application.Quit sets.
        play.Run("click Canvas/Buttons/Exit");
        Assert.Contains("quit", play.Lines);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuTools_CleanUnlockAndGestureTest()
    {
        using var play = new Play();
        // Unlocking sets maxLevel to 12 and cleaning resets it to 0. Continue turns
        // non-interactable in the same scene, without a reload.
        play.Run("click Canvas/UnlockAllLevels");
        Assert.Equal(12, Global.maxLevel);
        play.Run("click Canvas/CleanSaveData");
        Assert.Equal(0, Global.maxLevel);
        Assert.False(Get<Button>("Canvas/Buttons/Continue").interactable);
        play.Run("click Canvas/GestureTest\nwait 2");
        Assert.Equal("scene GestureTestPlayground", play.Last);
    }

    [Fact]
    public void MenuBackground_FinishedCharacterAndSparksAfterClearing()
    {
        using var play = new Play();
        // The default menu shows only the plain character. The clear flags are set before each
        // Load, so the menu picks them up when the scene sets itself up, and the second spark
        // system appears only once the extra levels are cleared.
        Assert.Equal((true, false), (Shown("BackgroundCharacter"), Shown("BackgroundCharacterFinal")));
        Global.isClearAllLevels = true;
        play.Load("MainMenu");
        Assert.Equal((false, true), (Shown("BackgroundCharacter"), Shown("BackgroundCharacterFinal")));
        Assert.Equal((true, false), (Shown("Spark Particle System"), Shown("Spark Particle System2")));
        Global.isClearExtraLevels = true;
        play.Load("MainMenu");
        Assert.True(Shown("Spark Particle System2"));
    }

    [Fact]
    public void LevelSelect_LocksPastProgressOpensLevelsReturnsAndResets()
    {
        using var play = new Play();
        // With maxLevel 2, Level2 is open and Level3 is locked, and Level3's label is dimmed to
        // alpha 0.2. Reset drops maxLevel to 0, yet the click on Level2 afterwards still opens it.
        Global.maxLevel = 2;
        play.Load("LevelSelect");
        Assert.True(Get<Button>("Canvas/Levels/Level2/Level").interactable);
        Assert.False(Get<Button>("Canvas/Levels/Level3/Level").interactable);
        Assert.Equal(0.2f, Get<Text>("Canvas/Levels/Level3/Level/Text").color.a);
        play.Run("click Canvas/Levels/Level3/Level\nclick Canvas/Reset");
        Assert.Contains("Canvas/Levels/Level3/Level is locked", play.Lines);
        Assert.Equal(0, Global.maxLevel);
        play.Run("click Canvas/Levels/Level2/Level\nwait 2");
        Assert.Equal("scene Level2", play.Last);
        play.Load("LevelSelect").Run("click Canvas/Return\nwait 2");
        Assert.Equal("scene MainMenu", play.Last);
    }

    [Fact]
    public void SceneChange_FadesOutSwitchesAndFadesBack()
    {
        using var play = new Play();
        // The material is taken before the click so its _Progress can be sampled every frame. The
        // test takes 100 samples of 0.02 s each, 2 s in all, and the look line gives the value
        // printed for the Image alongside the one read from the material.
        Material material = Get<Image>("LoadSceneController/SceneTransition/Image").material;
        play.Run("wait 1\nclick Canvas/Buttons/Credits");
        var frames = Enumerable.Range(0, 100).Select(_ =>
        {
            play.Run("wait 0.02\nlook");
            return (material.GetFloat("_Progress"), play.Last, play.Lines.Last(l => l.StartsWith("LoadSceneController/SceneTransition/Image")));
        }).ToList();
        // The first sample showing Credits must come after more than 30 samples (over 0.6 s of
        // fade out). _Progress may only rise until then, it reaches 1 (to three decimals) just
        // before the switch, and it ends at -1 once the fade back is done.
        int switched = frames.FindIndex(f => f.Item2 == "scene Credits");
        Assert.True(switched > 30);
        Assert.True(frames.Take(switched).Select(f => f.Item1).SequenceEqual(frames.Take(switched).Select(f => f.Item1).OrderBy(p => p)));
        Assert.Equal(1f, frames[switched - 1].Item1, 3);
        Assert.Equal(-1f, frames.Last().Item1, 3);
        Assert.EndsWith(" _Progress 1", frames[switched - 1].Item3);
        Assert.EndsWith(" _Progress -1", frames.Last().Item3);
    }

    [Fact]
    public void LevelStart_ShowsNameSavesProgressAndHint()
    {
        // Entering Level1 sets the level name and the tutorial hint and writes maxLevel=1 to
        // PlayerPrefs.txt in the session folder. Loading Level2 directly shows an empty hint and
        // raises maxLevel to 2.
        using var play = new Play();
        play.Run("click Canvas/Buttons/Start\nwait 2");
        Assert.Equal("1 - First Steps", Get<Text>("GameManagement/Canvas/LevelDisplay/Text").text);
        Assert.StartsWith("Tap a glowing object", Get<Text>("GameManagement/Canvas/HintMessage").text);
        Assert.Contains("maxLevel=1", File.ReadAllLines(Path.Combine(play.Folder, "PlayerPrefs.txt")));
        play.Load("Level2");
        Assert.Equal("2 - Kindling", Get<Text>("GameManagement/Canvas/LevelDisplay/Text").text);
        Assert.Equal("", Get<Text>("GameManagement/Canvas/HintMessage").text);
        Assert.Equal(2, Global.maxLevel);
    }

    [Fact]
    public void Pause_ResumeReturnAndRestart()
    {
        using var play = new Play();
        // Pausing stops time (timeScale 0) and shows the pause screen; Resume sets timeScale back
        // to 1 and hides the screen. Restart and Return each need the Yes of their confirm screen.
        play.Load("Level1").Run("click GameManagement/Canvas/Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Go("GameManagement/Canvas/PauseScreen").activeInHierarchy);
        play.Run("click GameManagement/Canvas/PauseScreen/Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Go("GameManagement/Canvas/PauseScreen").activeSelf);
        play.Run("click GameManagement/Canvas/Pause\nclick GameManagement/Canvas/PauseScreen/Restart\nclick GameManagement/Canvas/RestartConfirmScreen/Yes\nwait 2");
        Assert.Equal(2, play.Count("scene Level1"));
        play.Run("click GameManagement/Canvas/Pause\nclick GameManagement/Canvas/PauseScreen/Return\nclick GameManagement/Canvas/ReturnConfirmScreen/Yes\nwait 2");
        Assert.Equal("scene MainMenu", play.Last);
        // Restart and Return called straight from the pause mode still load their scene.
        play.Load("Level1").Run("click GameManagement/Canvas/Pause").Do(() => Level.Restart()).Run("wait 2");
        // Four Level1 scenes: the first Load, the confirmed restart, the second Load and the
        // direct Restart call.
        Assert.Equal(4, play.Count("scene Level1"));
        play.Run("click GameManagement/Canvas/Pause").Do(() => Level.ReturnMainMenu()).Run("wait 2");
        Assert.Equal("scene MainMenu", play.Last);
    }

    [Fact]
    public void WalkingAndJumping_KeysButtonsWallsAndGroundOnlyJumps()
    {
        using var play = new Play();
        // Walking left for 1.5 s stops against the wall at x between -6.7 and -6.5, and the visual
        // turns to scale -0.3. Half a second on the Right button then covers 1.4 to 1.7 units,
        // about 3 units a second.
        play.Load("Level1").Run("key left down\nwait 1.5\nkey left up");
        float wall = Pos("GameAssets/Wizard").x;
        Assert.InRange(wall, -6.7f, -6.5f);
        Assert.Equal(-0.3f, Go("GameAssets/Wizard/Visual").transform.localScale.x);
        play.Run("touch GameManagement/Canvas/Right\nwait 0.5\nlift");
        Assert.InRange(Pos("GameAssets/Wizard").x - wall, 1.4f, 1.7f);
        Assert.Equal(0.3f, Go("GameAssets/Wizard/Visual").transform.localScale.x);
        // Space lifts the wizard above y 1 within 0.2 s. The Jump button, pressed while still
        // airborne, adds no second Jump sound, and after 1.5 s the wizard has landed between y
        // 0.46 and 0.62.
        play.Run("key space down\nkey space up\nwait 0.2");
        Assert.True(Pos("GameAssets/Wizard").y > 1);
        play.Run("touch GameManagement/Canvas/Jump\nlift\nwait 1.5");
        Assert.Equal(1, play.Count("sound Jump"));
        Assert.InRange(Pos("GameAssets/Wizard").y, 0.46f, 0.62f);
        // A press in a frame with no physics step (slowed time while spell casting) still jumps.
        play.Run("touch GameAssets/Wood\nlift\nkey space down\nkey space up\nwait 0.3");
        // The second Jump sound comes from the press made right after selecting Wood, while the
        // game is in spell casting.
        Assert.Equal(2, play.Count("sound Jump"));
    }

    [Fact]
    public void Camera_FollowsWithLookAheadAndLevel10LiftsAboveY10()
    {
        using var play = new Play();
        // After walking left and stopping, the camera stays left of the wizard, ahead in the
        // direction walked, and the background keeps the camera's x.
        play.Load("Level1").Run("key left down\nwait 1\nkey left up\nwait 0.5");
        Assert.True(Pos("Main Camera").x < Pos("GameAssets/Wizard").x);
        Assert.Equal(Pos("Main Camera").x, Pos("Background").x);
        play.Load("Level10");
        // Placing the wizard at y 12 in Level10 lifts the camera above y 3 within 0.5 s. Two
        // seconds later the camera is back at y 0.46 (to two decimals).
        Put("GameAssets/Wizard", 14, 12);
        play.Run("wait 0.5");
        Assert.True(Pos("Main Camera").y > 3);
        play.Run("wait 2");
        Assert.Equal(0.46f, Pos("Main Camera").y, 2);
    }

    [Fact]
    public void Death_ThornEnemyWaterAndFallingRestartTheLevel()
    {
        using var play = new Play();
        play.Load("Level1");
        (float x, float y, string key)[] deaths = { (6, 0.46f, "right"), (10.5f, 0.46f, "right"), (4, 1, null), (20, 1, null) };
        foreach (var (x, y, key) in deaths)
        {
            Put("GameAssets/Wizard", x, y);
            play.Run(key == null ? "wait 1" : $"key {key} down\nwait 1\nkey {key} up");
            Assert.True(Get<PlayerController>("GameAssets/Wizard").isDead);
            play.Run("wait 3");
        }
        // Four deaths give four death sounds, and five Level1 scenes: the first Load plus one
        // restart per death.
        Assert.Equal(4, play.Count("sound PlayerDeath"));
        Assert.Equal(5, play.Count("scene Level1"));
    }

    [Fact]
    public void SelectingATarget_EntersSpellCasting()
    {
        using var play = new Play();
        // Selecting Wood slows time to 0.3, halves the first AudioSource's pitch, turns on the
        // low-pass filter and shows both the selection visual and the gesture area.
        play.Load("Level1").Run("touch GameAssets/Wood\nlift");
        Assert.Equal(GameMode.SpellCasting, Level.currentMode);
        Assert.Equal(0.3f, Time.timeScale, 3);
        Assert.Equal(0.5f, Go("AudioManager").GetComponents<AudioSource>()[0].pitch);
        Assert.True(Get<AudioLowPassFilter>("AudioManager").enabled);
        Assert.True(Go("GameAssets/Wood/SelectedVisual").activeSelf);
        Assert.True(Go("GameManagement/Canvas/GestureReactArea").activeSelf);
    }

    [Fact]
    public void Casting_VIsFireOIsIceOthersCastNothing()
    {
        using var play = new Play();
        // Right after the V is drawn, the game is in tracing mode with exactly one MagicTracer;
        // within the next second the cast sound plays before the fire sound and Wood is
        // deactivated.
        play.Load("Level1").Run("touch GameAssets/Wood\nlift\n" + V + "\nwait 0.1");
        Assert.Equal(GameMode.MagicTracing, Level.currentMode);
        Assert.Single(Engine.AllObjects(), o => o.name == "MagicTracer");
        play.Run("wait 1");
        string[] lines = play.Lines;
        Assert.True(System.Array.IndexOf(lines, "sound CastMagic") < System.Array.IndexOf(lines, "sound FireEffect"));
        Assert.False(Go("GameAssets/Wood").activeSelf);
        play.Cast("GameAssets/Water", O);
        Assert.Single(play.Lines, "sound IceEffect");
        // O on Thorn, the Line gesture and a single tap each return the game to normal mode at
        // full speed. The cast sound count stays at 2, from the V on Wood and the O on Water, and
        // Thorn stays active.
        foreach (string other in new[] { O, Line, "touch GameManagement/Canvas/GestureReactArea 800 400\nlift" })
        {
            play.Cast("GameAssets/Thorn", other);
            Assert.Equal(GameMode.Normal, Level.currentMode);
            Assert.Equal(1, Time.timeScale);
        }
        Assert.Equal(2, play.Count("sound CastMagic"));
        Assert.True(Go("GameAssets/Thorn").activeSelf);
    }

    [Fact]
    public void Fire_BurnsWoodAndThornMeltsIceChainAndKillsTheEnemy()
    {
        using var play = new Play();
        // Fire is cast on Wood, Thorn and Enemy in turn; killing the enemy plays its death sound.
        // Two seconds after fire on Ice, no object named Ice is left.
        play.Load("Level1").Cast("GameAssets/Wood", V).Cast("GameAssets/Thorn", V).Cast("GameAssets/Enemy", V);
        Assert.False(Go("GameAssets/Wood").activeSelf);
        Assert.False(Go("GameAssets/Thorn").activeSelf);
        Assert.False(Go("GameAssets/Enemy").activeSelf);
        Assert.Contains("sound UnibunnyDeath", play.Lines);
        play.Cast("GameAssets/Ice", V).Run("wait 2");
        Assert.Null(Engine.AllObjects().FirstOrDefault(o => o.name == "Ice"));
    }

    [Fact]
    public void Ice_FreezesWaterToWalkOnAndTheEnemyIntoA2x2Block()
    {
        using var play = new Play();
        // Half a second after O on Water, two Ice tiles stand below y 0 at x 3.5 and 4.5. The
        // wizard placed at x 4 stays alive at y 0.46, standing on them.
        play.Load("Level1").Cast("GameAssets/Water", O).Run("wait 0.5");
        Assert.Equal(new[] { 3.5f, 4.5f }, Engine.AllObjects().Where(o => o.name == "Ice" && o.transform.position.y < 0).Select(o => o.transform.position.x));
        Assert.False(Go("GameAssets/Water").activeSelf);
        Put("GameAssets/Wizard", 4, 0.46f);
        play.Run("wait 1");
        Assert.False(Get<PlayerController>("GameAssets/Wizard").isDead);
        Assert.Equal(0.46f, Pos("GameAssets/Wizard").y, 2);
        play.Cast("GameAssets/Enemy", O);
        // The block made from the enemy is the last Ice object. It is scaled 2 by 2, and its x
        // ends in .5.
        GameObject block = Engine.AllObjects().Last(o => o.name == "Ice");
        Assert.Equal(new Vector3(2, 2), block.transform.localScale);
        Assert.Equal(0.5f, block.transform.position.x % 1);
        Assert.False(Go("GameAssets/Enemy").activeSelf);
    }

    [Fact]
    public void GemAndMovingPlatform_StartsStopsAndCarriesThePlayer()
    {
        using var play = new Play();
        // O on the gem starts the platform. The wizard, placed 0.47 high at the platform's x,
        // moves by the same amount as the platform (to one decimal), over 0.8 units in 1 s, and a
        // V on the gem stops it.
        play.Load("Level1").Cast("GameAssets/Gem", O);
        Assert.True(Get<MovingPlatformController>("GameAssets/MovingPlatform").isMoving);
        Put("GameAssets/Wizard", Pos("GameAssets/MovingPlatform").x, 0.47f);
        float start = Pos("GameAssets/Wizard").x;
        play.Run("wait 1");
        Assert.Equal(Pos("GameAssets/MovingPlatform").x - start, Pos("GameAssets/Wizard").x - start, 1);
        Assert.True(Pos("GameAssets/Wizard").x > start + 0.8f);
        play.Cast("GameAssets/Gem", V);
        Assert.False(Get<MovingPlatformController>("GameAssets/MovingPlatform").isMoving);
    }

    [Fact]
    public void Enemy_WalksTurnsAtWallsAndKillsOnContact()
    {
        using var play = new Play();
        play.Load("Level1");
        // Sixty samples of 0.1 s (6 s) show the enemy turning at x between 13.5 and 13.6 and
        // between 10.4 and 10.5. A wizard placed at x 12, inside that walk, dies within 1 s.
        var xs = Enumerable.Range(0, 60).Select(_ => { play.Run("wait 0.1"); return Pos("GameAssets/Enemy").x; }).ToList();
        Assert.InRange(xs.Max(), 13.5f, 13.6f);
        Assert.InRange(xs.Min(), 10.4f, 10.5f);
        Put("GameAssets/Wizard", 12, 0.46f);
        play.Run("wait 1");
        Assert.True(Get<PlayerController>("GameAssets/Wizard").isDead);
    }

    [Fact]
    public void Goal_CompletesOpensNextLevelAndCountsTheLastAndExtraLevels()
    {
        using var play = new Play();
        play.Load("Level1");
        // The goal at x 27 shows Trial Complete! and plays one goal sound within 0.1 s. Level1 is
        // still the last scene at 1.9 s, and Level2 has loaded by 2.9 s.
        Put("GameAssets/Wizard", 27, 0.46f);
        play.Run("wait 0.1");
        Assert.Equal("Trial Complete!", Get<Text>("GameManagement/Canvas/Display").text);
        Assert.Single(play.Lines, "sound GoalEffect");
        play.Run("wait 1.8");
        Assert.Equal("scene Level1", play.Last);
        play.Run("wait 1");
        Assert.Equal("scene Level2", play.Last);
        // Clearing Level11 leads to ExLevel1 without setting isClearAllLevels. Clearing ExLevel1
        // leads to the closing credits and sets both clear flags.
        play.Load("Level11");
        Put("GameAssets/Wizard", 27, 0.46f);
        play.Run("wait 3");
        Assert.Equal("scene ExLevel1", play.Last);
        Assert.False(Global.isClearAllLevels);
        Put("GameAssets/Wizard", 27, 0.46f);
        play.Run("wait 3");
        Assert.Equal("scene GameOverCredits", play.Last);
        Assert.True(Global.isClearAllLevels && Global.isClearExtraLevels);
    }

    [Fact]
    public void GameOverCredits_FadeInTurnAndReturn()
    {
        using var play = new Play();
        play.Load("GameOverCredits");
        // The three groups show one at a time: Congratz by 1.5 s, TeamLogo by 4.5 s and Credits by
        // 8.5 s.
        float Alpha(string name) => Get<CanvasGroup>("Canvas/" + name).alpha;
        play.Run("wait 1.5");
        Assert.Equal((1f, 0f, 0f), (Alpha("Congratz"), Alpha("TeamLogo"), Alpha("Credits")));
        play.Run("wait 3");
        Assert.Equal((0f, 1f, 0f), (Alpha("Congratz"), Alpha("TeamLogo"), Alpha("Credits")));
        play.Run("wait 4");
        Assert.Equal((0f, 0f, 1f), (Alpha("Congratz"), Alpha("TeamLogo"), Alpha("Credits")));
        play.Run("click Canvas/Return\nwait 2");
        Assert.Equal("scene MainMenu", play.Last);
    }

    [Fact]
    public void SavedProgress_KeptWhenTheGameStartsAgain()
    {
        string folder;
        // The first session sets a clear flag and reaches Level3, then closes. A new session on
        // the same folder finds maxLevel 3 and the flag, and so unlocks Continue.
        using (var play = new Play())
        {
            folder = play.Folder;
            Global.isClearAllLevels = true;
            play.Load("Level3");
        }
        using var again = new Play(folder);
        Assert.Equal(3, Global.maxLevel);
        Assert.True(Global.isClearAllLevels);
        Assert.True(Get<Button>("Canvas/Buttons/Continue").interactable);
    }

    [Fact]
    public void MusicAndSounds_EachScenesMusicOnceAndEachSoundOnce()
    {
        using var play = new Play();
        // Going to Credits does not play the menu theme a second time, and the level's theme is
        // the last music line after Level1 loads. A direct PlayOnceAudio call prints its sound
        // exactly once.
        play.Run("click Canvas/Buttons/Credits\nwait 2");
        Assert.Single(play.Lines, "music MenuTheme");
        play.Load("Level1");
        Assert.Equal("music LevelTheme", play.Lines.Last(l => l.StartsWith("music")));
        Get<AudioManager>("AudioManager").PlayOnceAudio("GoalEffect");
        Assert.Single(play.Lines, "sound GoalEffect");
    }

    [Fact]
    public void TextOutlines_EightCopiesAndTenRingCopiesUnderTheText()
    {
        using var play = new Play();
        // Six vertices per character in nine sets (the text and eight outline copies) give 6 * 6 *
        // 9 = 324. The Display text "Hi" has 2 characters in eleven sets (the text and ten ring
        // copies), 132 vertices. The 0.02 s wait lets the mesh made dirty by the text change be
        // rebuilt.
        Assert.Equal(6 * 6 * 9, Get<Text>("Canvas/Title").vertexCount);
        play.Load("Level1");
        Get<Text>("GameManagement/Canvas/Display").text = "Hi";
        play.Run("wait 0.02");
        Assert.Equal(2 * 6 * 11, Get<Text>("GameManagement/Canvas/Display").vertexCount);
    }

    [Fact]
    public void GestureTemplates_BundledAndSavedOnesAreBothUsed()
    {
        // A template named Vline is written into a fresh folder, which the session is then started
        // on. Drawing Line on Wood is recognized as that template. The two fire sounds show that
        // the saved Vline casts fire on Wood and the bundled V still does on Thorn.
        string folder = Directory.CreateTempSubdirectory("wizard").FullName;
        File.WriteAllText(Path.Combine(folder, "line.xml"),
            "<Gesture Name=\"Vline\"><Point X=\"0\" Y=\"0\" ID=\"0\"/><Point X=\"100\" Y=\"-12\" ID=\"0\"/></Gesture>");
        using var play = new Play(folder);
        play.Load("Level1").Cast("GameAssets/Wood", Line);
        Assert.Equal("Vline", Get<GestureController>("GameManagement/Controllers/GestureController").message);
        play.Cast("GameAssets/Thorn", V);
        Assert.Equal(2, play.Count("sound FireEffect"));
    }
}
