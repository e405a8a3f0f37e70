/*
 * A DSC block that stores an integer level. IndexOf parses the level out of a text token, and
 * ToString writes it back into a resource template behind TextSeparator.
 */
using System;

internal sealed class DscLevelBlock : NumericFormatBase
{
    private int level;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797981);
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int i)
    {
        level = i;
    }

    public override int IndexOf(string str)
    {
        // Skips the first two characters and drops the last one; "ab12c" gives Substring(2, 2) =
        // "12", so level becomes 12. A non-numeric middle makes int.Parse throw.
        level = int.Parse(str.Substring(2, str.Length - 1 - 2));
        return level;
    }

    public override void Accept(IDocumentState state)
    {
        state.SetData(GetData());
    }

    public override string ToString()
    {
        // The level text replaces a placeholder inside the template.
        return TextSeparator + ResourceStrings2.GetString(-922797975).Replace(ResourceStrings2.GetString(-923331296), level.ToString());
    }
}
