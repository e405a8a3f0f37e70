internal sealed partial class NameValueToken {
    private string text;
    private string name;
    private string value;
    public NameValueToken(string token) {
        // Validate is called before any field is set.
        Validate(token);
        SetText(token);
        // Splits on single spaces: "size 12" gives name "size" and value "12", while in "a b c"
        // the "c" is dropped; a token without a space gives one part, and parts[1] then throws
        // IndexOutOfRangeException unless Validate has already rejected it.
        string[] parts = token.Split(' ', System.StringSplitOptions.None);
        SetName(parts[0]);
        SetValue(parts[1]);
    }
    /// <summary>
    /// Public, writable static array of eighteen names fetched from the string table when the type
    /// initializes.
    /// </summary>
    public static string[] EncodedNames = new string[]{StringTable.Get(1625594654), StringTable.Get(1625594634), StringTable.Get(1625594872), StringTable.Get(1625594869), StringTable.Get(1625594851), StringTable.Get(1625594832), StringTable.Get(1625594816), StringTable.Get(1625594815), StringTable.Get(1625594795), StringTable.Get(1625594781), StringTable.Get(1625594763), StringTable.Get(1625594489), StringTable.Get(1625594467), StringTable.Get(1625594448), StringTable.Get(1625594425), StringTable.Get(1625594401), StringTable.Get(1625594390), StringTable.Get(1625594608)};
    /// <summary>
    /// Hashes by the full text alone, so tokens with equal text hash alike.
    /// </summary>
    public override int GetHashCode() {
        return GetText().GetHashCode();
    }
}
