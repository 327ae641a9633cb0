using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level from the game screen, through the host's commands.</summary>
public class PlayTests : GameTest
{
    // Level 0 "Pets": CAT, DOG, FISH, BIRD as cell ids, first letter first.
    private static readonly int[][] Pets = { new[] { 1, 2, 3 }, new[] { 14, 11, 8 }, new[] { 5, 9, 13, 17 }, new[] { 6, 9, 12, 15 } };

    private void Open(float x, float y)
    {
        Start();
        Tap(540, 864);
        Tap(x, y);
        Run("wait 1");
    }

    private static HexController Cell(int id) { return Find("Hex_" + id).GetComponent<HexController>(); }

    private static HexWord Word(int i) { return Find("Word_" + i).GetComponent<HexWord>(); }

    private static TextMesh LevelName { get { return Find("Name_Text").GetComponent<TextMesh>(); } }

    private static Color Back(HexController cell) { return cell.GetComponent<SpriteRenderer>().material.GetColor(Constants.HEX_SHADER_BACKGROUND_COLOUR); }

    private static int Sounds(SoundEffect effect) { return SoundManager.GetInstance().transform.Cast<Transform>().Count(t => t.GetComponent<AudioSource>().clip.name == effect.ToString()); }

    /// <summary>The cell's screen pixel, as "X Y".</summary>
    private string At(HexController cell)
    {
        Vector3 p = Scene.MainCamera.WorldToScreenPoint(cell.transform.position);
        return (int)p.x + " " + (int)p.y;
    }

    /// <summary>Presses the first cell, moves over the others, releases on the last; the last frame is the release.</summary>
    private void Drag(params int[] ids)
    {
        Run("down " + At(Cell(ids[0])));
        foreach (int id in ids.Skip(1)) Run("move " + At(Cell(id)));
        Run("up " + At(Cell(ids[ids.Length - 1])));
    }

    private static ushort SavedProgress(int level)
    {
        ResetSaveManager();
        return Save.GetLevelProgress(level);
    }

    [Fact]
    public void OpeningALevelLaysOutItsGridWordsNameAndSavedProgress()
    {
        Save.SetLevelProgress(2, Constants.SAVE_MANAGER_LEVEL_BITS[0]);
        Open(324, 768);

        // Weather: RWKS / AO- / WIND / !NS / NGOF, the hole left out, the '!' cell unselectable.
        Assert.Equal(17, Cells.Length);
        Assert.Equal(14.18f, Cell(0).transform.localPosition.y - Cell(1).transform.localPosition.y, 3);
        Assert.Equal(12.285f, Cell(4).transform.localPosition.x - Cell(0).transform.localPosition.x, 3);
        Assert.Equal(7.09f, Cell(0).transform.localPosition.y - Cell(4).transform.localPosition.y, 3);
        Assert.Equal("WIND", string.Concat(new[] { 6, 7, 8, 9 }.Select(i => Cell(i).CellInformation.m_CellText)));
        Assert.False(Cell(10).Selectable);
        Assert.Equal("Weather", LevelName.text);

        // Two columns of words, above the grid unless GridOnTop.
        Assert.Equal(Word(0).transform.position.y, Word(1).transform.position.y);
        Assert.True(Word(0).transform.position.x < 0 && Word(1).transform.position.x > 0);
        Assert.True(Word(2).transform.position.y < Word(0).transform.position.y);
        Assert.True(Word(2).transform.position.y > Cells.Max(c => c.transform.position.y));

        // RAIN was found: located, and its cells circled on their own layer.
        Assert.True(Word(0).Located);
        Assert.False(Word(1).Located);
        int[] rain = { 0, 4, 7, 11 };
        Assert.All(rain, i => Assert.Equal(-1 + Constants.SAVE_MANAGER_LEVEL_BITS[0], Cell(i).BorderLayer));
        Assert.All(Cells.Where(c => !rain.Contains(c.HexID) && c.Selectable), c => Assert.Equal(-1, c.BorderLayer));
    }

    [Fact]
    public void ALineThatSpellsAWordEitherWayIsFoundOnceSoundedSparkledAndSaved()
    {
        Open(324, 1190);

        // Pressed on C, a pointer over B (cell 6, off C's lines) snaps to A, the nearest cell on them.
        Run("down " + At(Cell(1)), "move 300 620");
        Assert.True(Cell(1).CellSelected && Cell(2).CellSelected);
        Assert.Equal(2, Cells.Count(c => c.CellSelected));
        Run("move " + At(Cell(3)), "up " + At(Cell(3)));

        Assert.True(Word(0).Located);
        Assert.All(Pets[0], i => Assert.Equal(-1 + Constants.SAVE_MANAGER_LEVEL_BITS[0], Cell(i).BorderLayer));
        Assert.Equal(1, Sounds(SoundEffect.Bloop));
        Assert.Equal(3, PlayerLoop.Objects.Count(o => o.name == "Particles"));
        Assert.Equal(Constants.SAVE_MANAGER_LEVEL_BITS[0], SavedProgress(0));

        // QFB spells nothing: cleared, nothing saved.
        Run("wait 1");
        Drag(4, 5, 6);
        Assert.Equal(0, Cells.Count(c => c.CellSelected));
        Assert.Equal(0, Sounds(SoundEffect.Bloop));

        // DOG backwards, two cells past its end (A F G O D).
        Drag(2, 5, 8, 11, 14);
        Assert.True(Word(1).Located);

        // CAT again counts nothing.
        Run("wait 1");
        Drag(1, 2, 3);
        Assert.Equal(0, Sounds(SoundEffect.Bloop));
        Assert.Equal(0xC000, SavedProgress(0));
    }

    [Fact]
    public void TheLastWordCompletesTheLevelAndRevealsItsCellsOneAFrameInWipeOrder()
    {
        Open(756, 1190);

        // Fruit (WipeRight): PEAR, LIME, FIG, PLUM.
        foreach (int[] word in new[] { new[] { 3, 4, 5, 6 }, new[] { 16, 12, 8, 4 }, new[] { 2, 1, 0 }, new[] { 3, 7, 11, 15 } })
        {
            Run("wait 1");
            Drag(word);
        }

        LevelInformation level = Resources.Load<LevelInformation>("LEVELS/1");
        Assert.True(Scene.HexGridManager.LevelComplete);
        Assert.Equal(level.m_CompleteLevelNameColour, LevelName.color);

        // From the release frame on, one cell a frame, left to right; the bloop every fourth, the level-complete sound on the last.
        HexController[] cells = Cells;
        List<HexController> order = new List<HexController>();
        while (order.Count < cells.Length)
        {
            HexController[] revealed = cells.Where(c => c.LevelComplete && !order.Contains(c)).ToArray();
            Assert.Single(revealed);
            order.Add(revealed[0]);
            Assert.Equal(1 + order.Count / 4, Sounds(SoundEffect.Bloop));
            Assert.Equal(order.Count == cells.Length ? 1 : 0, Sounds(SoundEffect.LevelComplete));
            Run("wait 0.017");
        }

        Assert.DoesNotContain(cells, c => !c.LevelComplete);
        for (int i = 1; i < order.Count; ++i)
        {
            Assert.True(order[i].transform.position.x >= order[i - 1].transform.position.x);
        }

        Assert.Equal(0xF001, SavedProgress(1));
        Assert.Equal(1, Save.LevelsCompleted);
    }

    [Fact]
    public void HintBlinksTheFirstCellOfAnUnfoundWordUntilItIsSelectedAndHidesTheButtonFiveSeconds()
    {
        // CAT, DOG and FISH found: only BIRD, from B (cell 6), can be hinted.
        Save.SetLevelProgress(0, 0xE000);
        Open(324, 1190);
        LevelInformationCell b = Cell(6).CellInformation;
        GameObject hint = Find("Hint");

        Tap(842, 1824);
        Assert.False(hint.GetComponent<SpriteRenderer>().enabled);
        Assert.False(hint.GetComponent<BoxCollider2D>().enabled);
        List<Color> shown = new List<Color>();
        for (int frame = 0; frame < 30; ++frame)
        {
            Run("wait 0.017");
            shown.Add(Back(Cell(6)));
            Assert.DoesNotContain(Cells.Where(c => c.HexID != 6), c => Back(c).Equals(b.m_HintBackgroundColor));
        }
        Assert.Contains(b.m_HintBackgroundColor, shown);
        Assert.Contains(b.m_IncompleteColor, shown);

        // A tap on the hidden button is not taken, so it comes back 5 s after the first.
        Tap(842, 1824);
        Run("wait 3.3");
        Assert.False(hint.GetComponent<SpriteRenderer>().enabled);
        Run("wait 0.3");
        Assert.True(hint.GetComponent<SpriteRenderer>().enabled);
        Assert.True(hint.GetComponent<BoxCollider2D>().enabled);

        // Selecting B ends the blink.
        Run("down " + At(Cell(6)), "up " + At(Cell(6)));
        Assert.All(Enumerable.Range(0, 30), f => { Run("wait 0.017"); Assert.Equal(b.m_IncompleteColor, Back(Cell(6))); });

        // With every word found, nothing blinks.
        Drag(6, 9, 12, 15);
        Tap(842, 1824);
        Assert.All(Enumerable.Range(0, 30), f => { Run("wait 0.017"); Assert.DoesNotContain(Cells, c => Back(c).Equals(b.m_HintBackgroundColor)); });
    }

    [Fact]
    public void ResetClearsACompletedLevelAndLeavesAnUnfinishedOneAlone()
    {
        Save.SetLevelProgress(0, 0xF001);
        Save.LevelsCompleted = 1;
        Open(324, 1190);

        // A completed level opens complete.
        Assert.True(Scene.HexGridManager.LevelComplete);
        Assert.All(Cells, c => Assert.True(c.LevelComplete));
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(Word(i).Located));
        Assert.Equal(Resources.Load<LevelInformation>("LEVELS/0").m_CompleteLevelNameColour, LevelName.color);

        Tap(972, 1824);
        Assert.Equal(0, SavedProgress(0));
        Assert.Equal(0, Save.LevelsCompleted);
        Assert.False(Scene.HexGridManager.LevelComplete);
        Assert.All(Cells, c => Assert.False(c.LevelComplete));
        Assert.All(Enumerable.Range(0, 4), i => Assert.False(Word(i).Located));

        // Unfinished: nothing changes.
        Drag(Pets[0]);
        Tap(972, 1824);
        Assert.Equal(0x8000, SavedProgress(0));
        Assert.Equal(0, Save.LevelsCompleted);
        Assert.True(Word(0).Located);

        // Reset while the reveal runs leaves no cell circled.
        foreach (int[] word in Pets.Skip(1)) Drag(word);
        Tap(972, 1824);
        Assert.Equal(0, SavedProgress(0));
        Assert.All(Cells, c => Assert.False(c.LevelComplete));
        Assert.Single(Cells.Select(c => c.BorderLayer).Distinct());
    }

    [Fact]
    public void PinchZoomsAndPansInsideTheViewDragsPanOnlyOnTheGameScreenAndEndTheTutorial()
    {
        Open(324, 1190);
        Camera camera = Scene.MainCamera;
        float quarter = Scene.MenuManager.WorldSpaceScreenSize.x / 4f;
        Assert.NotNull(PinchTutorialManager.GetInstance());
        Assert.False(Save.TutorialCompleted);

        // Fingers apart: zoom in, never past half the view; the tutorial ends.
        Run("touch 440 960 640 960", "touch 340 960 740 960", "wait 0.1");
        Assert.True(camera.orthographicSize < 5f);
        Assert.True(Save.TutorialCompleted);
        Assert.DoesNotContain(PlayerLoop.Objects, o => o.GetComponent<PinchTutorialManager>() != null);
        Run("touch 490 960 590 960", "touch 140 960 940 960", "wait 0.1");
        Assert.Equal(2.5f, camera.orthographicSize);

        // A drag on the background (above the grid) pans.
        Run("down 540 1580", "move 540 1400", "up 540 1400");
        Assert.True(camera.transform.position.y > 0.4f);

        // Fingers moving right carry the view along (the camera goes left), held inside it; a held press at the right edge scrolls right.
        Run("touch 100 960 300 960", "touch 900 960 1100 960", "wait 0.1");
        Assert.Equal(-quarter, camera.transform.position.x, 4);
        Run("down 1050 1000", "wait 0.5", "up 1050 1000");
        Assert.True(camera.transform.position.x > -quarter + 0.5f);

        // Fingers together: zoom out, never past the whole view, which cannot pan.
        Run("touch 140 960 940 960", "touch 490 960 590 960", "wait 0.1", "touch 140 960 940 960", "touch 490 960 590 960");
        Assert.Equal(5f, camera.orthographicSize);
        Assert.Equal(0f, camera.transform.position.x);

        // On another screen nothing moves the camera.
        Run("key Escape", "wait 1");
        Run("touch 490 960 590 960", "touch 140 960 940 960", "touch 100 960 300 960", "touch 900 960 1100 960");
        Run("down 1050 1000", "wait 0.5", "up 1050 1000");
        Assert.Equal(5f, camera.orthographicSize);
        Assert.Equal(new Vector2(0f, 0f), (Vector2)camera.transform.position);
    }
}
