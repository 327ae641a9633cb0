using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start-up, menus, worlds, options, about and the purchase overlay, driven through the host.</summary>
public class MenuTests : GameTest
{
    private string ActiveMenu { get { return Scene.MenuManager.m_ActiveMenu.name; } }

    /// <summary>
    /// Each child transform of the SoundManager is counted as one live sound effect.
    /// </summary>
    private static int SoundCount(Scene scene)
    {
        return scene.SoundManager.transform.Cast<Transform>().Count();
    }

    [Fact]
    public void StartUpFadesTheSplashIgnoresInputThenShowsTheMainMenu()
    {
        Scene = Scene.Build();
        Run("wait 1");
        Assert.True(Scene.SplashManager.GetComponent<SpriteRenderer>().color.r < 0.1f);

        // A tap during the splash is ignored: the main menu stays active rather than a world
        // opening.
        Tap(540, 864);
        Assert.Equal("MainMenu", ActiveMenu);

        Run("wait 3");
        Assert.True(Scene.SplashManager == null);
        Assert.NotNull(Find("Play"));
        Bounds background = Scene.BackgroundManager.GetComponent<SpriteRenderer>().bounds;
        Assert.Equal(Scene.MenuManager.WorldSpaceScreenSize.x, background.size.x, 3);
        Assert.Equal(Scene.MenuManager.WorldSpaceScreenSize.y, background.size.y, 3);
    }

    /// <summary>
    /// Waits only 0.05 s so the new menu is caught mid-slide. The sign of its position, rounded to
    /// 3 decimals so a tiny residue counts as 0, is the side it comes from; for example, fromX -1
    /// means x &lt; 0.
    /// </summary>
    private void Navigate(float x, float y, string menu, int fromX, int fromY)
    {
        GameObject old = Scene.MenuManager.m_ActiveMenu;
        Run("down " + x + " " + y, "up " + x + " " + y, "wait 0.05");
        Vector3 sliding = Scene.MenuManager.m_ActiveMenu.transform.position;
        Assert.Equal(menu, ActiveMenu);
        Assert.Equal(fromX, Math.Sign(Math.Round(sliding.x, 3)));
        Assert.Equal(fromY, Math.Sign(Math.Round(sliding.y, 3)));

        Run("wait 0.5");
        Assert.True(old == null);
        Assert.Equal(0f, Scene.MenuManager.m_ActiveMenu.transform.position.x, 3);
        Assert.Equal(0f, Scene.MenuManager.m_ActiveMenu.transform.position.y, 3);
    }

    [Fact]
    public void ButtonsSlideScreensInFromTheSideTheyName()
    {
        Start();
        Navigate(270, 422, "Options", -1, 0);
        Navigate(108, 1824, "MainMenu", 1, 0);
        Navigate(810, 422, "About", 1, 0);
        Navigate(108, 1824, "MainMenu", -1, 0);
        // The centre button opens world 1 from below, and back brings the main menu down from
        // above.
        Navigate(540, 864, "1", 0, -1);
        Navigate(108, 1824, "MainMenu", 0, 1);
    }

    /// <summary>
    /// A one-finger drag along y 1700: left moves it from x 900 to 100, otherwise from 100 to 900.
    /// </summary>
    private static void Swipe(bool left)
    {
        Run(left ? "down 900 1700" : "down 100 1700", "move 500 1700", left ? "up 100 1700" : "up 900 1700", "wait 0.5");
    }

    [Fact]
    public void SwipesMoveOnlyWhereAllowedAndNotToALockedRightSide()
    {
        Start();
        // Two fingers moving sideways, then lifted, are no swipe.
        Run("down 300 900", "touch 300 900 500 900", "touch 700 900 900 900", "up 700 900", "wait 0.5");
        Assert.Equal("MainMenu", ActiveMenu);

        Swipe(false);
        Assert.Equal("Options", ActiveMenu);
        Swipe(false);
        Assert.Equal("Options", ActiveMenu);

        Run("key Escape", "wait 0.5");
        Swipe(true);
        Assert.Equal("About", ActiveMenu);

        Run("key Escape", "wait 0.5");
        Tap(540, 864);
        // In world 1 with only one level done, a leftward swipe stays put because world 2 is still
        // locked.
        Swipe(true);
        Assert.Equal("1", ActiveMenu);
    }

    [Fact]
    public void BackKeyClosesTheOverlayThenPressesTheBackButtonThenQuits()
    {
        Start();
        Tap(270, 422);
        Scene.MenuManager.ShowPurchaseMenu();
        // The first Escape only closes the purchase overlay, ending the blur but keeping Options.
        Run("key Escape", "wait 0.1");
        Assert.False(Scene.BlurManager.Blurring);
        Assert.Equal("Options", ActiveMenu);

        Run("key Escape", "wait 0.5");
        Assert.Equal("MainMenu", ActiveMenu);
        Assert.False(Application.QuitRequested);

        Run("key Escape");
        Assert.True(Application.QuitRequested);
    }

    private static Sprite Thumbnail(int level)
    {
        return Find("Level_" + level + "_Thumbnail").GetComponent<SpriteRenderer>().sprite;
    }

    [Fact]
    public void WorldsShowProgressLockTheRightSideAndSaveTheWorld()
    {
        // Level 0 saved with bit 15 and one level completed. Level 0's thumbnail then shows
        // complete, level 1's incomplete, and world 2 carries a lock.
        Save.SetLevelProgress(0, Constants.SAVE_MANAGER_LEVEL_BITS[15]);
        Save.LevelsCompleted = 1;
        Start();
        Tap(540, 864);
        Assert.Same(Resources.Load<Sprite>("TEXTURES/LEVEL_COMPLETE/0"), Thumbnail(0));
        Assert.Same(Resources.Load<Sprite>("TEXTURES/LEVEL_INCOMPLETE/2"), Thumbnail(1));
        Assert.Equal("2", Find("FloatyLock_World2").transform.Cast<Transform>().Single().GetComponent<TextMesh>().text);

        Tap(918, 230);
        Assert.Equal("1", ActiveMenu);

        for (int level = 1; level < 4; ++level)
        {
            Save.SetLevelProgress(level, Constants.SAVE_MANAGER_LEVEL_BITS[15]);
        }
        // With four levels completed, reopening world 1 removes the lock and, after a second,
        // gives the background the world-complete colour.
        Save.LevelsCompleted = 4;
        Tap(108, 1824);
        Tap(540, 864);
        Run("wait 1");
        Assert.Null(Find("FloatyLock_World2"));
        Assert.Equal(Scene.BackgroundManager.m_WorldCompleteColour, Scene.BackgroundManager.GetComponent<SpriteRenderer>().material.GetColor("_BackColour"));

        Tap(918, 230);
        Assert.Equal("2", ActiveMenu);
        // The reload proves the world change was saved at once; world 2 then has the starting
        // background colour.
        ResetSaveManager();
        Assert.Equal(2, Save.CurrentWorld);
        Assert.Equal(Scene.BackgroundManager.m_StartingColour, Scene.BackgroundManager.GetComponent<SpriteRenderer>().material.GetColor("_BackColour"));

        Tap(162, 230);
        Assert.Equal("1", ActiveMenu);
        Assert.Equal(1, Save.CurrentWorld);
    }

    [Fact]
    public void OptionsFlipShowAndSaveAtOnceAndSilenceEffects()
    {
        Start();
        Tap(270, 422);
        AudioSource music = Scene.SoundManager.GetComponent<AudioSource>();

        // There is no wait after the press, so the toggle's click is caught as the single live
        // effect. The music is mid-fade (0.3 to 0.7) at 0.25 s and stopped by 0.75 s.
        Run("down 810 1248", "up 810 1248");
        Assert.Equal(1, SoundCount(Scene));
        Run("wait 0.25");
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Run("wait 0.5");
        Assert.False(music.isPlaying);
        Assert.Same(Resources.Load<Sprite>("TEXTURES/BUTTONS/UNPRESSED/MUSIC_OFF"), Find("Music").GetComponent<SpriteRenderer>().sprite);

        Tap(810, 960);
        // This press turns sound off, so its own click adds no effect.
        Run("down 810 672", "up 810 672");
        Assert.Equal(0, SoundCount(Scene));

        ResetSaveManager();
        Assert.False(Save.MusicOn);
        Assert.False(Save.SoundOn);
        Assert.True(Save.GridOnTop);
    }

    [Fact]
    public void AboutButtonsOpenTheWebsiteAndDonationAddresses()
    {
        Start();
        Tap(810, 422);
        string output = Output(() =>
        {
            Tap(324, 288);
            Tap(756, 288);
        });

        Assert.Equal(new[] { "OpenURL https://www.studio.example", "OpenURL https://ko-fi.com/wordsearchhex" },
                     output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
    }

    [Fact]
    public void PurchaseOverlayBlursTheScreenUntilItsCloseButton()
    {
        Start();
        Scene.MenuManager.ShowPurchaseMenu();
        Run("wait 0.1");
        Assert.True(Scene.BlurManager.Blurring);
        Assert.NotNull(Camera.main.targetTexture);
        Assert.Contains(PlayerLoop.Objects, o => o.activeInHierarchy && o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text == Constants.MENU_MANAGER_PURCHASE_TITLE_TEXT);

        Tap(540, 576);
        Assert.False(Scene.BlurManager.Blurring);
        Assert.Null(Find("Close"));
        Assert.Equal("MainMenu", ActiveMenu);
    }
}
