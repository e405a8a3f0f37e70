using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Copies numeric attributes found in an element tree onto option objects; a missing or unparsable
/// attribute leaves the option unchanged.
/// </summary>
internal sealed class ConfigValueBinder : IMessageSink
{
    private ElementNode node;

    internal ConfigValueBinder(ElementNode node)
    {
        this.node = node;
    }

    public void Dispatch(LengthOption option)
    {
        if (!FindAttribute(node, "cir", "cap", out string text))
            return;
        double num = ParseLeadingNumber(ref text);
        if (double.IsNaN(num))
            return;
        option.SetLength(num);
    }

    public void Dispatch(StrokeWidthSetting setting)
    {
        if (!FindAttribute(node, "cir", "rot", out string text))
            return;
        double num = ParseLeadingNumber(ref text);
        if (double.IsNaN(num))
            return;
        setting.SetWidth(num);
    }

    private bool FindAttribute(ElementNode element, string elementName, string attributeName, out string value)
    {
        value = null;
        if (element.GetName() == elementName) {
            if (element.GetAttributes() != null && element.GetAttributes().ContainsKey(attributeName)) {
                value = element.GetAttributes()[attributeName];
                return true;
            }
        } else if (element.GetChildren() != null) {
            // The first match in document order wins.
            foreach (ElementNode item in element.GetChildren()) {
                if (!FindAttribute(item, elementName, attributeName, out value))
                    continue;
                return true;
            }
        }

        return false;
    }

    private double ParseLeadingNumber(ref string text)
    {
        if (string.IsNullOrEmpty(text))
            return double.NaN;

        // The pattern is anchored at the start with ^, so it matches the leading numeric part, and
        // it may also match an empty string at the start.
        var match = Regex.Match(text, @"^\s*[-+]?\d*\.?\d*([eE][-+]?\d+)?");

        if (!match.Success)
            return double.NaN;
        string value = match.Value;
        // NumberStyles.Any with the invariant culture accepts signs, exponents and '.' as the
        // decimal point; any unit or '%' after the number is left in the text.
        if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
            return double.NaN;
        // Trims off the matched length from the front, since the match begins at index 0.
        text = text.Substring(value.Length, text.Length - value.Length);
        return result;
    }
}
