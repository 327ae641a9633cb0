/*
 * Tests that settings, world and level progress survive a restart through a save file holding one
 * byte array written with BinaryFormatter. They also check that short or world-zero files are
 * repaired and that any other contents are refused, then cover the brute-force layout mode and
 * ResetLevelProgress on HexGridManager. Helpers read and plant the file directly, and each test
 * calls ResetSaveManager after writing so that the next access to Save loads the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The save file across runs, the brute-force layout tool and ResetLevelProgress.</summary>
public class SaveTests : GameTest
{
    /// <summary>
    /// Both helpers use this path, so planted files land exactly where the game loads from.
    /// </summary>
    private string SaveFile { get { return Path.Combine(SaveFolder, "HexSearchSaveFile.sav"); } }

    private void WriteSaveFile(object contents)
    {
        // File.Create fails when the folder is missing; CreateDirectory does nothing if the folder
        // already exists.
        Directory.CreateDirectory(SaveFolder);
        using (FileStream file = File.Create(SaveFile))
        {
            // Any object is serialized as given, which lets tests plant contents that are not a
            // byte array.
            new BinaryFormatter().Serialize(file, contents);
        }
    }

    private byte[] ReadSaveFile()
    {
        using (FileStream file = File.OpenRead(SaveFile))
        {
            // The cast throws if the file holds anything but a byte array, so this is only used on
            // files the game wrote itself.
            return (byte[])new BinaryFormatter().Deserialize(file);
        }
    }

    [Fact]
    public void SettingsWorldAndProgressLastIntoTheNextRun()
    {
        Start();
        Save.CurrentWorld = 2;
        Save.LevelsCompleted = 3;
        Save.TutorialCompleted = true;
        Save.SetLevelProgress(4, 0x8001);
        Tap(270, 422);                      // Options
        Tap(810, 1248);                     // music off
        Tap(810, 960);                      // sound off
        Tap(810, 672);                      // grid on top; each toggle saves

        PlayerLoop.Reset();
        // Clearing the loop and the manager means the second Start sees only what reached disk,
        // and the toggles save on their own, so nothing here calls Save.
        ResetSaveManager();
        Start();

        Assert.False(Save.MusicOn);
        Assert.False(Save.SoundOn);
        Assert.True(Save.GridOnTop);
        Assert.True(Save.TutorialCompleted);
        Assert.Equal(3, Save.LevelsCompleted);
        Tap(540, 864);                      // Play goes down to the saved world
        Assert.Equal("World 2", Find("Title").GetComponent<TextMesh>().text);
        // The thumbnail sprite shows that the progress saved for level 4 is applied on the new
        // run.
        Assert.Equal("TEXTURES/LEVEL_COMPLETE/4", Find("Level_4_Thumbnail").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0x8001, Save.GetLevelProgress(4));
    }

    [Fact]
    public void MissingOldAndWorldZeroFilesAreMended()
    {
        Assert.True(Save.SoundOn && Save.MusicOn && !Save.GridOnTop);
        // The file exists before any explicit Save, because loading with no file writes a fresh
        // one.
        byte[] fresh = ReadSaveFile();      // written at once
        Assert.Equal(440, fresh.Length);
        // Indexes 4 to 6 match the defaults checked above: sound on, music on and grid not on top.
        Assert.Equal(new byte[] { 0, 0, 0, 16, 1, 1, 0 }, fresh.Take(7));
        Assert.Equal(1, fresh[14]);

        byte[] old = new byte[40];
        old[3] = 15;
        old[8] = 3;
        old[12] = 1;
        old[14] = 2;
        old[37] = 0x01;
        WriteSaveFile(old);
        ResetSaveManager();
        // In the 440-byte file, level 203's two bytes are the last two, which lie past the end of
        // a 40-byte file, so saving must widen the array.
        Save.SetLevelProgress(203, 0x8000); // past the old file's end
        Save.Save();
        byte[] widened = ReadSaveFile();
        Assert.Equal(440, widened.Length);
        // Index 3 is rewritten from 15 to 16, while bytes 4 to 39 of the old file are copied
        // unchanged.
        Assert.Equal(new byte[] { 0, 0, 0, 16 }, widened.Take(4));
        Assert.Equal(old.Skip(4), widened.Skip(4).Take(36));
        // 0x8000 lands with its high byte 0x80 at index 438.
        Assert.Equal(0x80, widened[438]);

        // A 440-byte file that is all zeros except for index 3 must load with CurrentWorld 1, not
        // 0.
        byte[] worldZero = new byte[440];
        worldZero[3] = 16;
        WriteSaveFile(worldZero);
        ResetSaveManager();
        Assert.Equal(1, Save.CurrentWorld);
    }

    [Fact]
    public void AFileHoldingAnythingButAByteArrayIsRefused()
    {
        foreach (object contents in new object[] { new int[] { 16, 1, 1 }, "16", new List<byte> { 0, 0, 0, 16 } })
        {
            WriteSaveFile(contents);
            ResetSaveManager();
            // The refusal happens when the manager loads the file, not when a value is read.
            Assert.Throws<SerializationException>(() => SaveManager.GetInstance());
        }
    }

    /// <summary>
    /// Builds a one-column level with the given number of cells, no letters and only the given
    /// words.
    /// </summary>
    private static LevelInformation BlankLevel(int cells, params string[] words)
    {
        LevelInformation level = ScriptableObject.CreateInstance<LevelInformation>();
        level.m_LevelNumber = 7;
        level.m_MainFont = level.m_TitleFont = Resources.Load<Font>("FONTS/Main");
        level.m_Columns = new[] { new LevelInformationColumn(cells) };
        foreach (LevelInformationCell cell in level.m_Columns[0].m_Cells)
        {
            cell.m_IncompleteColor = cell.m_CompleteSelectionColor = Color.white;
        }
        level.m_Words = words.Select(w => new LevelInformationWord { m_Word = w }).ToArray();
        return level;
    }

    /// <summary>
    /// Steps one neighbour per letter; a null neighbour means the word ran off the grid, which
    /// reads as false.
    /// </summary>
    private static bool Reads(HexController cell, int direction, string word)
    {
        foreach (char letter in word)
        {
            if (cell == null || cell.CellTextDoNotAccessUnlessAbsolutelyNecessary != letter.ToString())
            {
                return false;
            }
            cell = cell.AdjacentCells[direction];
        }
        return true;
    }

    private static bool CanRead(string word)
    {
        // A word counts as placed if it reads from any cell in any of the six directions.
        return Cells.Any(start => Enumerable.Range(0, 6).Any(direction => Reads(start, direction, word)));
    }

    [Fact]
    public void BruteForceLaysEveryWordOfABlankLevelInALine()
    {
        Start();
        HexGridManager grid = Scene.HexGridManager;
        grid.m_BruteForceMode = true;
        // Eight cells in a column: BCDEFGH fits only where AB starts at an end and points in,
        // sharing its B; most first places fail and the layout starts again.
        grid.CreateLevel(BlankLevel(8, "AB", "BCDEFGH"), false);

        int restarts = 0;
        for (int frame = 0; frame < 600 && grid.m_BruteForceMode; ++frame)
        {
            PlayerLoop.Step();
            // A frame that leaves every cell empty while the mode is still on is counted as a
            // restart; the loop stops after 600 frames.
            if (grid.m_BruteForceMode && Cells.All(c => c.CellTextDoNotAccessUnlessAbsolutelyNecessary == string.Empty))
            {
                ++restarts;
            }
        }

        Assert.False(grid.m_BruteForceMode);
        Assert.True(restarts > 0);
        Assert.True(CanRead("AB") && CanRead("BCDEFGH"));

        // A second blank level in the same session is laid out from its own first word.
        grid.DestroyLevel();
        // The wait lets the destroyed level clear before the next one is built.
        Run("wait 0.1");
        grid.m_BruteForceMode = true;
        grid.CreateLevel(BlankLevel(3, "XY"), false);
        Run("wait 0.1");
        Assert.False(grid.m_BruteForceMode);
        Assert.True(CanRead("XY"));
    }

    [Fact]
    public void BruteForceTurnsOffWithAWarningOnALevelWithLetters()
    {
        Start();
        string output = Output(() =>
        {
            Scene.HexGridManager.m_BruteForceMode = true;
            Tap(540, 864);                  // Play
            Tap(324, 1190);                 // level 0
        });

        Assert.False(Scene.HexGridManager.m_BruteForceMode);
        Assert.Contains("Make sure you turn bruteforcing off!", output);
        // Turning the mode off keeps the level's own letters.
        Assert.Equal("C", Find("Hex_1").GetComponent<HexController>().CellTextDoNotAccessUnlessAbsolutelyNecessary);
    }

    [Fact]
    public void ResetLevelProgressCompletesAnOpenLevelOrClearsACompleteOne()
    {
        Start();
        Tap(540, 864);                      // World 1
        Tap(324, 1190);                     // level 0, four words
        Scene.HexGridManager.ResetLevelProgress();
        // Reloading proves the result was written to disk. On an open level the call stores 0xF001
        // and counts it as completed; on a complete one it stores 0 and takes it off the count.
        ResetSaveManager();
        Assert.Equal(0xF001, Save.GetLevelProgress(0));
        Assert.Equal(1, Save.LevelsCompleted);

        Tap(108, 1824);                     // back to World 1
        Tap(324, 1190);                     // reopened complete
        Assert.True(Scene.HexGridManager.LevelComplete);
        Scene.HexGridManager.ResetLevelProgress();
        ResetSaveManager();
        Assert.Equal(0, Save.GetLevelProgress(0));
        Assert.Equal(0, Save.LevelsCompleted);
    }
}
