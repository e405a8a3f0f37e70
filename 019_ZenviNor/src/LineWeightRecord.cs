/*
 * Parses a line weight from text, passes it to the drawer's style only for six set values, and
 * formats it into a pattern.
 */
using System;

internal sealed class LineWeightRecord : NumericFormatBase
{
    private int lineWeight;

    //Override base methods
    public override string GetName()
    {
        return "MFVERSION";
    }

    public int GetLineWeight()
    {
        return this.lineWeight;
    }

    public void SetLineWeight(int value)
    {
        this.lineWeight = value;
    }

    public override int IndexOf(string must)
    {
        // Drops the first two characters and the last one: "ab150;" gives 150. Input shorter than
        // three characters, or text that is not a number, throws.
        this.lineWeight = int.Parse(must.Substring(2, must.Length - 1 -2));
        return 0;
    }

    public override void Accept(IDocumentState cgmDrawer)
    {
        // Any other weight is ignored, and the style is left unchanged.
        if (lineWeight == 75 || lineWeight == 100 || lineWeight == 150 || lineWeight == 200 || lineWeight == 300 || lineWeight == 600)
            cgmDrawer.GetStyle().__n46ecb84e5c75c276dc6f186c(this.lineWeight);
    }

    public override string ToString()
    {
        return (TextSeparator + @"%0\d+.*/".Replace("%0", this.lineWeight.ToString()));
    }
}
