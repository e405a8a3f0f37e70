/*
 * An option holding an integer level, default 1. The level is parsed from a text token, which also
 * switches the option on. When the option is applied, bold is turned on in the document body
 * whenever the level is nonzero.
 */
using System.Runtime.CompilerServices;


internal sealed class DepthOption : NumericFormatBase
{
    internal int level = 1;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-923505786);
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int a)
    {
        this.level = a;
    }

    public override int IndexOf(string a)
    {
        if (a.Length > 2)
        {
            // Only the character at index 2 is read, so "ab3" gives 3 and "ab12" gives 1; a
            // non-digit there throws FormatException. The method always returns 0.
            this.level = int.Parse(a[2].ToString());
            this.IsEnabled = true;
        }
        return 0;
    }

    public override void Accept(IDocumentState a)
    {
        a.GetBody().SetIsBold(this.level != 0);
    }

    public override string ToString()
    {
        if (!this.IsEnabled)
        {
            return ResourceStrings2.GetString(-922800807);
        }
        return ResourceStrings2.GetString(-923505786) + this.level.ToString() + ResourceStrings2.GetString(-923309886);
    }
}
