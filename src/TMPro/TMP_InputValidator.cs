/*
 * Provides two TextMeshPro input validators. Each Validate call gets the current text, the caret
 * position and the typed character, and returns (char)0 to reject it. The digit validator accepts
 * 0–9 and moves the caret by one. The phone validator also rewrites the text itself into the (ddd)
 * ddd-dddd layout and sets the caret after it.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                pos += 1;

                return ch;
            }

            return (char)0;
        }
    }

    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// Validate the input based on Phone Number vaildation rules.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Non-digits are rejected before text or pos is touched.
            if (ch < '0' || ch > '9') { return (char)0; }

            int length = text.Length;

            // Every pass sets pos, but only the case matching the current length appends, so the
            // last pass decides both. At 14 or more characters nothing is appended and pos ends at
            // 14.
            for (int i = 0; i < length + 1; i++) // Increment the Length because of the new character.
            {
                switch (i)
                {
                    case 0:
                        // Typing 5551234567 into empty text builds "(5", "(55", "(555) ", "(555)
                        // 1" … "(555) 123-" … "(555) 123-4567", with the caret ending at 14.
                        if (i == length) { text = "(" + ch; }
                        pos = 2;
                        break;
                    case 1:
                        if (i == length) { text += ch; }
                        pos = 2;
                        break;
                    case 2:
                        if (i == length) { text += ch; }
                        pos = 3;
                        break;
                    case 3:
                        if (i == length) { text += ch + ") "; }
                        pos = 6;
                        break;
                    case 4:
                        // Lengths 1, 4, 5 and 9 never arise from typing into empty text; at 4, 5
                        // and 9 the missing ") ", space or hyphen is added before the digit.
                        if (i == length) { text += ") " + ch; }
                        pos = 7;
                        break;
                    case 5:
                        if (i == length) { text += " " + ch; }
                        pos = 7;
                        break;
                    case 6:
                        if (i == length) { text += ch; }
                        pos = 7;
                        break;
                    case 7:
                        if (i == length) { text += ch; }
                        pos = 8;
                        break;
                    case 8:
                        if (i == length) { text += ch + "-"; }
                        pos = 10;
                        break;
                    case 9:
                        if (i == length) { text += "-" + ch; }
                        pos = 11;
                        break;
                    case 10:
                        if (i == length) { text += ch; }
                        pos = 11;
                        break;
                    case 11:
                        if (i == length) { text += ch; }
                        pos = 12;
                        break;
                    case 12:
                        if (i == length) { text += ch; }
                        pos = 13;
                        break;
                    case 13:
                        if (i == length) { text += ch; }
                        pos = 14;
                        break;
                }
            }

            return ch;
        }
    }
}
