/// <summary>
/// Parses an angle string by checking for four suffixes in a fixed order. The matching suffix and
/// one more StringTable string are stripped, and the number is scaled. The first matching suffix
/// wins; no match or a malformed number gives false with angle 0.
/// </summary>
internal sealed class CssAngleParser {
    public static bool TryParse(string text, out float angle) {
        // Trim throws on null text.
        text = text.Trim();
        if(text.EndsWith(StringTable.GetString(1522925883))) {
            // Parsing uses the invariant culture and returns false on malformed numbers.
            decimal value;
            // Replace removes every occurrence of the suffix, not only the trailing one, before
            // the number is parsed.
            if(!decimal.TryParse(text.Replace(StringTable.GetString(1522925883), string.Empty).Replace(StringTable.GetString(1522560865), string.Empty).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) {
                angle= 0f;
                return false;
            }
            // This suffix returns the number unscaled.
            angle= (float)value;
            return true;
        }
        if(text.EndsWith(StringTable.GetString(1522925847))) {
            decimal value;
            if(!decimal.TryParse(text.Replace(StringTable.GetString(1522925847), string.Empty).Replace(StringTable.GetString(1522560865), string.Empty).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) {
                angle= 0f;
                return false;
            }
            // Scaled by 0.9, so 100 gives 90.
            angle= 0.9f * (float)value;
            return true;
        }
        if(text.EndsWith(StringTable.GetString(1522925869))) {
            decimal value;
            if(!decimal.TryParse(text.Replace(StringTable.GetString(1522925869), string.Empty).Replace(StringTable.GetString(1522560865), string.Empty).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) {
                angle= 0f;
                return false;
            }
            // 57.29577951308232 is 180/π, so an input of 3.14159 gives about 180.
            angle= (float)(57.29577951308232 * (float)value);
            return true;
        }
        if(text.EndsWith(StringTable.GetString(1522560873))) {
            decimal value;
            if(!decimal.TryParse(text.Replace(StringTable.GetString(1522560873), string.Empty).Replace(StringTable.GetString(1522560865), string.Empty).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) {
                angle= 0f;
                return false;
            }
            // Scaled by 360, so 0.25 gives 90.
            angle= 360f * (float)value;
            return true;
        }
        angle= 0f;
        return false;
    }
}
