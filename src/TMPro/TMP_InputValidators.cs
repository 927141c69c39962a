/*
 * Two TextMeshPro input validators return the accepted character, or (char)0 to reject it. One
 * accepts only digits; the other also rewrites the text into the "(xxx) xxx-xxxx" shape while
 * digits are typed.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                // Moves the caret past the accepted digit.
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }


    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Check for a Numeric character
            if (ch < '0' || ch > '9')
                return (char)0;

            // Non-digits have already been rejected, so only digits reach the formatting.
            int length = text.Length;

            // Format text to include "(xxx) xxx-xxxx"
            for (int i = 0; i < length + 1; i++)
            {
                // Every index from 0 to length runs through the switch, but only the case where i
                // equals length changes the text. pos is overwritten on each pass, so it ends with
                // the value of the last case matched.
                switch (i)
                {
                    case 0:
                        if (i == length)
                            text = "(" + ch.ToString();
                        // Empty text becomes "(" plus the digit, with the caret at 2.
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch.ToString();
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch.ToString();
                        pos = 3;
                        break;
                    case 3:
                        // Trace: with "(12" (length 3), typing 3 gives "(123) " and the caret
                        // moves to 6.
                        if (i == length)
                            text += ch.ToString() + ") ";
                        pos = 6;
                        break;
                    case 4:
                        if (i == length)
                            text += ") " + ch.ToString();
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch.ToString();
                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch.ToString();
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text += ch.ToString();
                        pos = 8;
                        break;
                    case 8:
                        // With "(123) 45" (length 8), typing 6 gives "(123) 456-" and the caret
                        // moves to 10.
                        if (i == length)
                            text += ch.ToString() + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text += "-" + ch.ToString();
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch.ToString();
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch.ToString();
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch.ToString();
                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                            text += ch.ToString();
                        // Once the text is 14 characters long, no case matches i == length. The
                        // text stays as it is, pos ends at 14 from this case, and the digit is
                        // still returned.
                        pos = 14;
                        break;
                }
            }

            return ch;
        }
    }
}
