/*
 * Draws text with Unity IMGUI one character per label on a fixed grid, so text without spaces
 * still wraps by character. Text found to be mostly one-byte characters is drawn as a single label
 * instead, decided by the static flag that CheckOneByteCharacters sets and Show reads. Show places
 * letters in cells fontSize wide and 1.2 × fontSize high, and shifts the whole block down for the
 * middle-left and lower-left alignments. AddNewLine is a separate word wrapper for space-separated
 * text.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;


internal class VGuiLabel
{
    /// <summary>
    /// Shared between calls: CheckOneByteCharacters writes it, and input of two characters or fewer
    /// leaves the old value in place.
    /// </summary>
    public static bool AreOneByteCharacters = false;

    public VGuiLabel() {}

    public static void Show(Rect startRect, string str, GUIStyle style) {
        if (string.IsNullOrEmpty(str)) return;
        // A zero width has no room for any letter.
        if (startRect.width == 0f) return;

        // Cell metrics: a fontSize of 20 gives cells 20 wide and 24 high.
        float lineHeight = style.fontSize * 1.2f;
        float letterWidth = style.fontSize * 1.0f;
        float startLinePosX = startRect.x;
        float startLinePosY = startRect.y;
        // A width narrower than one letter still holds one letter a line. Example: fontSize 20,
        // width 100 gives 5 letters per line.
        int countOfLetterInLine = Math.Max(1, (int) (startRect.width / letterWidth));
        // Used only for vertical placement, for example 12 letters at 5 per line gives 12 / 5 + 1
        // = 3 lines.
        int countOfLines = str.Length / countOfLetterInLine + 1;
        int lineCount = 0;
        float letterPosX = 0f;

        if (AreOneByteCharacters) {
            GUI.Label(startRect, str, style);
            return;
        }

        if (style.alignment == TextAnchor.UpperLeft) {
            // NOP
        } else if (style.alignment == TextAnchor.MiddleLeft) {
            // Example: height 100 and 3 lines of 24 give (100 - 72) / 2 = 14. Any alignment not
            // checked here gets no shift and draws from the top.
            startLinePosY += (startRect.height - lineHeight * countOfLines) / 2f;
        } else if (style.alignment == TextAnchor.LowerLeft) {
            startLinePosY += startRect.height - lineHeight * countOfLines;
        }

        // NOTICE overwrite "alignment"
        GUIStyle letterStyle = new GUIStyle(style);
        // Each letter is placed by hand, so it is anchored at its cell's top left; the copied
        // style leaves the caller's style unchanged.
        letterStyle.alignment = TextAnchor.UpperLeft;

        for (int i = 0; i < str.Length; i++) {
            char c = str[i];
            // Skipping '\r' makes a "\r\n" pair break the line only once.
            if (c == '\r') {
                // NOP
            } else if (c == '\n') {
                letterPosX = 0f;
                lineCount++;
            } else {
                // The label rectangle is twice the cell in each direction while the step is one
                // cell, so neighbouring rectangles overlap.
                GUI.Label(new Rect(startLinePosX + letterPosX,
                               startLinePosY + (lineHeight * lineCount),
                               letterWidth * 2, lineHeight * 2),
                          c.ToString(), letterStyle);
                letterPosX += letterWidth;

                // Wraps when the next letter would pass the width, so a line holds
                // countOfLetterInLine letters.
                if (letterPosX + letterWidth > startRect.width) {
                    letterPosX = 0f;
                    lineCount++;
                }
            }
        }
    }

    /// <summary>
    /// Uses the first run of U+0001–U+007F characters only. The flag is true when that run is
    /// longer than 90% of the input, for example a 19-character run in 20 characters, since 18 &lt;
    /// 19.
    /// </summary>
    public static bool CheckOneByteCharacters(string input) {
        if (input == null || input.Length <= 2) {
            return AreOneByteCharacters;
        }

        Regex r =new Regex(@"[\u0001-\u007F]+");
        Match m = r.Match(input);

        if (m.Success && input.Length * 0.9f < m.Value.Length) {
            AreOneByteCharacters = true;
        } else {
            AreOneByteCharacters = false;
        }

        return AreOneByteCharacters;
    }

    public static string AddNewLine(Rect startRect, string input, GUIStyle style) {
        // The limit is counted in characters, for example width 200 at fontSize 20 gives 20.
        float limit = startRect.width / style.fontSize * 2;
        string[] words = input.Split(' ');
        string output = string.Empty;
        // Starting at -1 cancels the +1 added for a space, so a first word of length 5 is checked
        // as limit > 5.
        float lineWidth = -1f;

        foreach (string word in words) {
            if (limit > (lineWidth + word.Length + 1)) {
                if (output.Length == 0 ||
                    output.EndsWith("\n")) {
                    output = word;
                    lineWidth = word.Length;
                } else {
                    output = output + " " + word;
                    lineWidth += word.Length + 1;
                }
            } else {
                output = output + System.Environment.NewLine + word;
                lineWidth = word.Length;
            }
        }

        // Logs the wrapped text to the Unity console.
        MonoBehaviour.print(output);

        Regex notAscii = new Regex(@"[^\x00-\x7F]");
        // Non-ASCII characters are removed after wrapping, so line widths were measured with them
        // still in place.
        output = notAscii.Replace(output, string.Empty);
        return output;
    }
}
