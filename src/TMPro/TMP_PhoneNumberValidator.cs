/*
 * Formats digits typed into a TextMeshPro input field as a phone number shaped like (555) 555-5555
 * and rejects any other character. Each call appends the digit plus any bracket, space or hyphen
 * due at the current text length, then sets the caret.
 */
namespace TMPro
{
    /// <summary>
    /// Sample Class showing how to implement a custom validator to validate complex input such as phone numbers.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            UnityEngine.Debug.Log("Trying to validate...");
            // A non-digit returns char 0 and leaves text and pos untouched.
            if (ch < '0' || ch > '9')
            { return (char)0; }

            int length = text.Length;
            // Only the pass where i equals the old length appends, but every pass overwrites pos,
            // so the last pass sets the caret.
            for (int i = 0; i < length + 1; ++i)
            {
                switch (i)
                {
                    case 0:
                        // Empty text becomes "(" plus the digit, so "5" gives "(5" with pos 2.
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
                        // The third area-code digit closes the group: "(55" plus 5 gives "(555) ",
                        // six characters, so pos is 6.
                        if (i == length) { text += ch + ") "; }
                        pos = 6;
                        break;
                    case 4:
                        // A length of 4 means the closing bracket is missing, so it is added
                        // before the digit.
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
                        // The sixth digit adds the hyphen: "(555) 55" becomes "(555) 555-", with
                        // pos 10.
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
                    default:
                        break;
                }
            }

            // From length 14 on, no case appends and pos stays 14, yet the digit is still
            // returned.
            return ch;
        }
    }
}
