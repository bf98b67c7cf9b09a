/*
 * Checks that ActJump parses Newtonsoft-parsed JSON, that its ToHash parses back to the same jump,
 * and which fields Merge takes over.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Vapl4b;
using Xunit;

public class ActJumpTests
{
    private static ActJump Parse(string json) => ActJump.Parse(JsonConvert.DeserializeObject<Dictionary<string, object>>(json));

    [Fact]
    public void ParsesAJumpAndWritesItBack()
    {
        ActJump j = Parse("{\"act\":\"jump\",\"switch\":\"LABEL\",\"to_sheet\":3,\"to_label\":\"end\"}");
        Assert.Equal((SwitchType.LABEL, 3, "end"), (j.Switch, j.ToSheet, j.ToLabel));

        ActJump back = ActJump.Parse(j.ToHash());
        Assert.Equal((j.Switch, j.ToSheet, j.ToLabel), (back.Switch, back.ToSheet, back.ToLabel));

        // Null is expected when the act key names another action.
        Assert.Null(Parse("{\"act\":\"effect\",\"to_sheet\":3}"));
    }

    [Fact]
    public void MergeTakesOnlyASheetAboveZeroAndALabel()
    {
        ActJump j = Parse("{\"act\":\"jump\",\"to_sheet\":3,\"to_label\":\"end\"}");
        // Merging a jump with no sheet or label is expected to keep 3 and end.
        j.Merge(Parse("{\"act\":\"jump\"}"));
        Assert.Equal((3, "end"), (j.ToSheet, j.ToLabel));

        // Sheet 5 and label top are both expected to replace the old values.
        j.Merge(Parse("{\"act\":\"jump\",\"to_sheet\":5,\"to_label\":\"top\"}"));
        Assert.Equal((5, "top"), (j.ToSheet, j.ToLabel));
    }
}
