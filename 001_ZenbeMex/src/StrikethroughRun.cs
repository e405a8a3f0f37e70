/*
 * A strikethrough node that takes every block offered to it as a child and renders its children's
 * text with the same marker on both sides.
 */
using System;

internal sealed class StrikethroughRun : CompositeNode4
{
    internal override bool TryAccept(string fileName, int facesCount)
    {
        // Always declines here, so children arrive only through FindMatch.
        return false;
    }

    internal override bool FindMatch(Block2 d)
    {
        AppendChild(d);
        return true;
    }

    internal override BlockType Style()
    {
        return BlockType.Strikethrough;
    }

    internal override BlockLevel Level()
    {
        return BlockLevel.Landscape;
    }

    internal override String GetText()
    {
        // The same looked-up marker goes before and after the base text.
        return String.Format(StringTable2.Lookup(-2076746066), StringTable2.Lookup(-2076248476), base.GetText(), StringTable2.Lookup(-2076248476));
    }
}
