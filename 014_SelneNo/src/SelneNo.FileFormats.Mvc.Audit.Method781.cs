/*
 * Parses a hexadecimal code point range and tests code points against it.
 */
using System;

[Configuration(FormatKind.Serializable)]
internal sealed class UnicodeRange {
    [Serialized]
    private int start;
    [Serialized]
    private int end;
    [DefaultConstructor]
    private UnicodeRange() {
    }
    public UnicodeRange(string range) {
        // The text must start with the two-character prefix from the string table. After the
        // prefix, a dash splits start from end. Without a dash, each ? becomes 0 for the start and
        // F for the end, e.g. 4?? gives 0x400 to 0x4FF.
        if (range.StartsWith(StringTable.GetString(1522975726)) && range.Length > 2) {
            range = range.Substring(2);
            int dash = range.IndexOf('-');
            string first, last;
            if (dash != -1) {
                first = range.Substring(0, dash);
                last = range.Substring(dash + 1);
            } else {
                first = range;
                last = range;
                if (range.IndexOf('?') != -1) {
                    first = first.Replace('?', '0');
                    last = last.Replace('?', 'F');
                }
            }
            try {
                start = Convert.ToInt32(first, 16);
                end = Convert.ToInt32(last, 16);
            } catch (Exception) {
                // Unparseable text stores -1 for both ends, so only code -1 falls inside the
                // range.
                start = -1;
                end = -1;
            }
        } else {
            start = -1;
            end = -1;
        }
    }
    public bool Contains(string token) {
        return token.Length == 1 && Contains((int)token[0]);
    }
    public bool Contains(int code) {
        return code >= start && code <= end;
    }
}
