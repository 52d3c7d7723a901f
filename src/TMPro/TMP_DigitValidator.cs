/*
 * Two TextMesh Pro input validators that accept only digits. Validate gets the text so far, the
 * caret position and the typed character. It appends an accepted character to text itself, moves
 * pos, and returns the character, or (char)0 to refuse it. TMP_DigitValidator just appends digits;
 * TMP_PhoneNumberValidator builds a "(ddd) ddd-dddd" layout, inserting the brackets, space and
 * hyphen according to the text's current length.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    [Serializable] // Example of how to create a custom input validator.
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            // A non-digit is refused and text is left unchanged.
            return (char)0;
        }
    }

    [Serializable] // Example of how to create a complex custom input validator.
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Logs on every typed character.
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9') return (char)0;

            var length = text.Length;
            // Only the pass where position equals the current length appends; earlier passes just
            // overwrite pos, so the final pos comes from the case for the text's length. Typing 5s
            // into empty text gives "(5" with pos 2, "(55" with pos 3, "(555) " with pos 6, and so
            // on up to "(555) 555-5555".
            for (int position = 0; position <= length; position++)
            {
                switch (position)
                {
                    case 0:
                        if (position == length) text += "(" + ch;
                        pos = 2;
                        continue;

                    case 1:
                        if (position == length) text += ch;
                        pos = 2;
                        continue;

                    case 2:
                        if (position == length) text += ch;
                        pos = 3;
                        continue;

                    case 3:
                        if (position == length) text += ch + ") ";
                        pos = 6;
                        continue;

                    // Lengths 1, 4, 5 and 9 arise only when text was left partway: for example,
                    // "(555" of length 4 gets ") " before the digit.
                    case 4:
                        if (position == length) text += ") " + ch;
                        pos = 7;
                        continue;

                    case 5:
                        if (position == length) text += " " + ch;
                        pos = 7;
                        continue;

                    case 6:
                        if (position == length) text += ch;
                        pos = 7;
                        continue;

                    case 7:
                        if (position == length) text += ch;
                        pos = 8;
                        continue;

                    case 8:
                        if (position == length) text += ch + "-";
                        pos = 10;
                        continue;

                    case 9:
                        if (position == length) text += "-" + ch;
                        pos = 11;
                        continue;

                    case 10:
                        if (position == length) text += ch;
                        pos = 11;
                        continue;

                    case 11:
                        if (position == length) text += ch;
                        pos = 12;
                        continue;

                    case 12:
                        if (position == length) text += ch;
                        pos = 13;
                        continue;

                    case 13:
                        if (position == length) text += ch;
                        pos = 14;
                        continue;
                }
            }

            // At length 14 or more no case matches, so text is unchanged while ch is still
            // returned.
            return ch;
        }
    }
}
