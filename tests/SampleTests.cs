/*
 * Checks the TextMeshPro sample UI: the dropdown button's message, and the digit and phone
 * validators fed key by key through the "type" command.
 */
using System.Linq;
using TMPro;
using Xunit;

public class SampleTests {
    /// <summary>The start's line for each key: KEY: "TEXT" pos POS.</summary>
    static string[] Typed(string command) {
        // Only lines containing " pos " are kept, which is one per typed key, so the array lines
        // up with the typed characters.
        return Play.Run(command).Split('\n').Where(line => line.Contains(" pos ")).ToArray();
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAsksForASelection() {
        Play.Start("wait 0.1", "click SampleButton");
        Assert.Equal("Error: Please make a selection", Play.Get<TextMeshProUGUI>("SampleText").text);

        Play.Run("pick DropdownWithoutPlaceholder 2", "pick DropdownWithPlaceholder 1", "click SampleButton");
        Assert.Equal("Selected values:\n2 - 1", Play.Get<TextMeshProUGUI>("SampleText").text);
    }

    [Fact]
    public void TheDigitValidatorKeepsOnlyDigits() {
        Play.Start();
        // Rejected keys such as 'a' and '-' leave both the text and the caret where they were.
        Assert.Equal(new[] { "4: \"4\" pos 1", "a: \"4\" pos 1", "2: \"42\" pos 2", "-: \"42\" pos 2", "7: \"427\" pos 3" },
                     Typed("type digit 4a2-7"));
    }

    [Fact]
    public void ThePhoneValidatorBuildsTheNumberKeyByKeyUpToFourteenCharacters() {
        Play.Start();
        // The first digit opens the bracket. The third closes it with ") ", which moves the caret
        // from 3 to 6, and the sixth digit adds the hyphen. At 14 characters the text is full, so
        // the final 8 changes nothing.
        Assert.Equal(new[] {
            "5: \"(5\" pos 2", "5: \"(55\" pos 3", "x: \"(55\" pos 3", "5: \"(555) \" pos 6", "1: \"(555) 1\" pos 7",
            "2: \"(555) 12\" pos 8", "3: \"(555) 123-\" pos 10", "4: \"(555) 123-4\" pos 11", "5: \"(555) 123-45\" pos 12",
            "6: \"(555) 123-456\" pos 13", "7: \"(555) 123-4567\" pos 14", "8: \"(555) 123-4567\" pos 14",
        }, Typed("type phone 55x512345678"));
    }
}
