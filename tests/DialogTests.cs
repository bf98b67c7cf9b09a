/*
 * Tests NTextDialog: letters stream one by one into the labels under GridText, a BIG effect
 * changes cell and font sizes until a plain line, a VIBRATION effect shakes and restores the grid,
 * and the box hides on Show(null) or when the selector opens. Shown reads back what is on screen
 * by joining the label texts.
 */
using System.Linq;
using UnityEngine;
using Vapl4b;
using Xunit;

public class DialogTests
{
    private static NTextDialog Start()
    {
        Program.BuildScene();
        Host.Run(1);
        return NTextDialog.Singleton();
    }

    private static ArticleText Line(string message, params Act[] acts)
    {
        ArticleText t = new ArticleText { Speaker = "Aoi", Message = message };
        t.Acts.AddRange(acts);
        return t;
    }

    private static UILabel[] Letters(NTextDialog d) => d.GridText.gameObject.GetComponentsInChildren<UILabel>();

    private static string Shown(NTextDialog d) => string.Concat(Letters(d).Select(l => l.text));

    [Fact]
    public void StreamsALineToItsEnd()
    {
        NTextDialog d = Start();
        Assert.False(d.IsShown());
        int raised = 0;
        d.OnShownFullText += () => raised++;

        // 25 letters a second at 60 frames a second: 5 frames show 2 letters.
        d.Show(Line("Hello there"));
        // 5 frames of 1/60 s at 25 letters a second is about 2.08 letters, so "He"; 45 frames
        // gives 18.75, past the 11 letters, and OnShownFullText fires once.
        Host.Run(5);
        Assert.True(d.IsShown());
        Assert.Equal(("Aoi", "He"), (d.LabelName.text, Shown(d)));
        Host.Run(40);
        Assert.Equal(("Hello there", 1), (Shown(d), raised));
        // Further frames do not raise the event again.
        Host.Run(5);
        Assert.Equal(1, raised);

        // Even at 1000 letters a second the first frame shows only "a"; ShowFullText brings the
        // rest on the next frame.
        d.StreamSpeed = 1000;
        d.Show(Line("abc"));
        Host.Run(1);
        Assert.Equal("a", Shown(d));
        d.ShowFullText();
        Host.Run(1);
        Assert.Equal("abc", Shown(d));
    }

    [Fact]
    public void BigLineUsesBigCellsUntilAPlainLine()
    {
        NTextDialog d = Start();
        d.Show(Line("Big", new ActEffect { Text = TextEffectType.BIG }));
        // The grid holds more labels than the message: with 16 per line, label 16 starts the
        // second row at y -42, one BIG cell height down.
        Assert.Equal((36f, 42f, 16), (d.GridText.cellWidth, d.GridText.cellHeight, d.GridText.maxPerLine));
        Assert.Equal(new Vector3(0, -42, 0), Letters(d)[16].transform.localPosition);
        Assert.Equal(72, Letters(d)[0].fontSize);

        // A plain line restores 23.5 by 30 cells, 23 per line and font size 48.
        d.Show(Line("plain"));
        Assert.Equal((23.5f, 30f, 23), (d.GridText.cellWidth, d.GridText.cellHeight, d.GridText.maxPerLine));
        Assert.Equal(48, Letters(d)[0].fontSize);
    }

    [Fact]
    public void VibrationShakesTheGridAndPutsItBack()
    {
        NTextDialog d = Start();
        Vector3 home = d.GridText.transform.localPosition;
        d.Show(Line("Shake", new ActEffect { Text = TextEffectType.VIBRATION }));
        // Within 3 frames the grid has moved; 63 frames in it is back at its start position.
        Host.Run(3);
        Assert.NotEqual(home, d.GridText.transform.localPosition);
        Host.Run(60);
        Assert.Equal(home, d.GridText.transform.localPosition);
    }

    [Fact]
    public void ShowNullAndTheSelectorHideTheBox()
    {
        NTextDialog d = Start();
        d.Show(Line("a"));
        d.Show(null);
        Assert.False(d.IsShown());

        d.Show(Line("a"));
        // Activating the selector's object hides the text dialog after one frame.
        NSelectorDialog.Singleton().gameObject.SetActive(true);
        Host.Run(1);
        Assert.False(d.IsShown());
    }
}
