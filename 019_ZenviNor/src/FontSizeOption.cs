/// <summary>
/// Holds a one-digit size code read from text, applies a pitch to the document header for codes 0,
/// 2 and 4, and writes the code back through a resource template.
/// </summary>
internal sealed class FontSizeOption : NumericFormatBase {
    private int sizeCode;

    [System.Runtime.CompilerServices.SpecialName] public override string GetName() { return ResourceStrings2.GetString(-922802418); }

    public int GetSizeCode() { return sizeCode; }

    public void SetSizeCode(int value) { sizeCode = value; }

    public override int IndexOf(string text) {
        // Only the third character is read. Text shorter than three characters makes Substring
        // throw, and a non-digit there makes int.Parse throw.
        string digit = text.Substring(2, 1);
        sizeCode = int.Parse(digit, DefaultFormat);
        // The parsed code is stored in the field, and the return value is always 0.
        return 0;
    }

    public override void Accept(IDocumentState state) {
        // Any other code leaves the document state untouched.
        if (sizeCode == 0 || sizeCode == 2 || sizeCode == 4) {
            float pitch = 10f;
            // The pitches are: code 0 gives 10, code 2 gives 16.66, and code 4 gives 12.
            if (sizeCode == 2) { pitch = 16.66f; } else if (sizeCode == 4) { pitch = 12f; }
            // The same pending flag goes both to the header call and to SetAutoFlush.
            bool pending = state.HasPendingData();
            state.GetHeader().__nf1a747ed8ade4eb39146d880(pitch, pending);
            state.SetAutoFlush(pending);
        }
    }

    public override string ToString() {
        string formatted = FormatSingle(sizeCode, TwoDigitFormat);
        string template = ResourceStrings2.GetString(-922802412);
        string placeholder = ResourceStrings2.GetString(-923331296);
        // The formatted code replaces the placeholder inside the template, and TextSeparator is
        // put in front.
        return TextSeparator + template.Replace(placeholder, formatted);
    }
}
