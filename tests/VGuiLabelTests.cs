/*
 * Tests VGuiLabel: Show draws each letter in its own rect on a grid of 20 wide letters and 24 high
 * lines, wrapping at the rect width and placing lines by the style's anchor. Text judged mostly
 * one-byte is drawn as one label instead, and AddNewLine breaks text at the width.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VGuiLabelTests
{
    private static GUIStyle Style(TextAnchor anchor) => new GUIStyle { fontSize = 20, alignment = anchor };

    private static GUI.Drawn[] Draw(Rect rect, string text, TextAnchor anchor)
    {
        Host.Reset();
        VGuiLabel.Show(rect, text, Style(anchor));
        return GUI.Shown.ToArray();
    }

    [Fact]
    public void DrawsEachLetterOnTheGridAndWraps()
    {
        // 20 wide letters on 24 high lines; a line 100 wide holds 5 letters.
        GUI.Drawn[] d = Draw(new Rect(10, 0, 100, 100), "abcdefg\nh", TextAnchor.UpperLeft);
        // The newline is not drawn as a letter.
        Assert.Equal("abcdefgh", string.Concat(d.Select(x => x.Text)));
        // Letter 1 starts at 10 + 20 = 30; each rect is 40 wide and 48 high, twice a letter's
        // width and line height.
        Assert.Equal(new Rect(30, 0, 40, 48), d[1].Rect);
        // "e", letter 4 at 10 + 4 × 20 = 90, is the fifth and last on the line; "f" wraps to (10,
        // 24), so "g" is at (30, 24).
        Assert.Equal((90f, 0f), (d[4].Rect.x, d[4].Rect.y));
        Assert.Equal((30f, 24f), (d[6].Rect.x, d[6].Rect.y));
        // "\n" then starts the third line for "h".
        Assert.Equal((10f, 48f), (d[7].Rect.x, d[7].Rect.y));
    }

    [Fact]
    public void MiddleAndLowerLinesStandInsideTheirRect()
    {
        Rect rect = new Rect(0, 100, 100, 100);
        // MiddleLeft: 100 + (100 − 24) / 2 = 138; LowerLeft: 100 + 100 − 24 = 176.
        Assert.Equal(138f, Draw(rect, "abc", TextAnchor.MiddleLeft)[0].Rect.y);
        Assert.Equal(176f, Draw(rect, "abc", TextAnchor.LowerLeft)[0].Rect.y);
    }

    [Fact]
    public void MostlyAsciiTextIsDrawnAsOneLabel()
    {
        // CheckOneByteCharacters sets the static AreOneByteCharacters, which later Show calls
        // read, so finally resets it.
        try
        {
            Assert.True(VGuiLabel.CheckOneByteCharacters("hello world"));
            Assert.True(VGuiLabel.CheckOneByteCharacters("あ"));
            Assert.Single(Draw(new Rect(0, 0, 100, 100), "hello world", TextAnchor.UpperLeft));
            Assert.False(VGuiLabel.CheckOneByteCharacters("こんにちは world"));
        }
        finally
        {
            VGuiLabel.AreOneByteCharacters = false;
        }
    }

    [Fact]
    public void AddNewLineBreaksAtTheWidthAndDropsNonAscii()
    {
        // 100 wide at size 20 holds 10 characters.
        Assert.Equal("hello big\nwrld", VGuiLabel.AddNewLine(new Rect(0, 0, 100, 100), "hello big wörld", Style(TextAnchor.UpperLeft)));
    }
}
