namespace TMPro
{
    /// <summary>
    /// Sample Class showing how to implement a custom validator to validate numeric input.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Only ASCII 0–9 are appended, and the caret moves past them. Returning char 0 rejects
            // the keystroke.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }
}
