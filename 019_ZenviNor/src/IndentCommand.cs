/*
 * Parses a numeric level from command text and applies it to the document geometry as an alignment
 * kind, but only when the level is between 0 and 4.
 */
using System.Runtime.CompilerServices;

internal sealed class IndentCommand : NumericFormatBase
{
    private int level;

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797734);
    }

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one. A five-character text such as "XY12Z"
        // yields "12" and level 12, a three-character text leaves level 0, and non-digit content
        // makes int.Parse throw.
        string number = text.Substring(2, text.Length - 1 - 2);
        if (number.Length > 0)
        {
            level = int.Parse(number);
        }
        else
        {
            level = 0;
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (level < 0)
        {
            return;
        }
        if (level > 4)
        {
            return;
        }
        state.GetGeometry().__n8c1313574690d9d24a421458((AlignmentKind3)level);
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797792).Replace(ResourceStrings2.GetString(-923331296), level.ToString());
    }
}
