/*
 * Checks the per-side border flags HexController writes into its SpriteRenderer material. A lone
 * cell sets a distinct bit on each of its six sides. The side between two linked neighbours is
 * cleared only while both share a border layer and neither is selected.
 */
using UnityEngine;
using Xunit;

/// <summary>HexController's borders, read from the flags its material was given.</summary>
public class BorderTests : GameTest
{
    /// <summary>
    /// Material keys in BorderDirections order, so Sides[(int)side] names that side's flag.
    /// </summary>
    private static readonly string[] Sides = { "_TopBorder", "_TopRightBorder", "_BottomRightBorder", "_BottomBorder", "_BottomLeftBorder", "_TopLeftBorder" };

    private static HexController Cell(int layer)
    {
        HexController cell = new GameObject("Hex").AddComponent<HexController>();
        cell.BorderLayer = layer;
        return cell;
    }

    private static int Border(HexController cell, BorderDirections side)
    {
        return (int)cell.GetComponent<SpriteRenderer>().material.Values[Sides[(int)side]];
    }

    [Fact]
    public void LoneCellIsBorderedOnAllSixSidesWithDistinctFlags()
    {
        HexController cell = Cell(-1);

        for (int side = 0; side < 6; ++side)
        {
            // Side number i carries bit 1 << i; for example, side 3 gives 8.
            Assert.Equal(1 << side, Border(cell, (BorderDirections)side));
        }
    }

    [Fact]
    public void NeighboursShareABorderOnlyAcrossLayersOrASelection()
    {
        HexController below = Cell(-1);
        HexController above = Cell(-1);
        below.AddAdjacentHex(above, BorderDirections.Top);
        above.AddAdjacentHex(below, BorderDirections.Bottom);
        below.UpdateBorderState();
        above.UpdateBorderState();

        Assert.Equal(0, Border(below, BorderDirections.Top));
        Assert.Equal(0, Border(above, BorderDirections.Bottom));
        Assert.NotEqual(0, Border(below, BorderDirections.Bottom));

        // No further UpdateBorderState call follows: the test expects the layer change alone to
        // refresh the shared side on both cells.
        above.BorderLayer = Constants.SAVE_MANAGER_LEVEL_BITS[0];
        Assert.NotEqual(0, Border(below, BorderDirections.Top));
        Assert.NotEqual(0, Border(above, BorderDirections.Bottom));

        above.BorderLayer = -1;
        // A selection on either cell borders the shared side on both.
        below.CellSelected = true;
        Assert.NotEqual(0, Border(below, BorderDirections.Top));
        Assert.NotEqual(0, Border(above, BorderDirections.Bottom));

        below.CellSelected = false;
        Assert.Equal(0, Border(below, BorderDirections.Top));
        Assert.Equal(0, Border(above, BorderDirections.Bottom));
    }
}
