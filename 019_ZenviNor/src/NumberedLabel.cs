/*
 * Parses a line of the form keyword, number, text into a number and a text. It applies the text to
 * the entity looked up by that number, and ToString writes both back through a resource template;
 * a number with no lookup is ignored.
 */
using System;
internal sealed class NumberedLabel : NumericFormatBase {
    private string text;
    private int number;
    public override string GetName() {
        return ResourceStrings2.GetString(-922796589);
    }
    public string GetText() {
        return text;
    }
    public void SetText(string value) {
        text = value;
    }
    public override int IndexOf(string line) {
        // For example, "A 12 Red wall" leaves "12 Red wall", then number 12 and text "Red wall".
        // If parsing fails, number becomes 0, and a remainder with no space makes Substring throw.
        text = line.Substring(line.IndexOf(' ') + 1).Trim();
        int.TryParse(text.Substring(0, text.IndexOf(' ')), out number);
        text = text.Substring(text.IndexOf(' ') + 1).Trim();
        return 0;
    }
    public override void Accept(IDocumentState state) {
        EntityLookup lookup = EntityLookup.Find(number);
        if (lookup != null) {
            lookup.Apply(state, GetText());
        }
    }
    public override string ToString() {
        string template = ResourceStrings2.GetString(-922796636);
        string numberToken = ResourceStrings2.GetString(-923331288);
        string withNumber = template.Replace(numberToken, number.ToString());
        string textToken = ResourceStrings2.GetString(-923331296);
        string result = withNumber.Replace(textToken, text);
        return result;
    }
}
