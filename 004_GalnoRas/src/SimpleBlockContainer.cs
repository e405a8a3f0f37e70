/*
 * Holds the component values of a CSS block together with an optional header block. The header
 * must be opened by a curly-bracket token, and null clears it.
 */
using System;
using System.Collections.Generic;
internal sealed class SimpleBlockContainer : ISectionsHolder
{
    private SimpleBlock2 header;
    private readonly List<ComponentValue> sections = new List<ComponentValue>();
    /// <summary>
    /// The live list is returned, so callers change the sections in place.
    /// </summary>
    public List<ComponentValue> Sections()
    {
        return sections;
    }
    public SimpleBlock2 Header()
    {
        return header;
    }
    public void SetBlock(SimpleBlock2 block)
    {
        if (block != null && block.aqiu().__n87865c02bac6b92f2c000231() != CssTokenType.OpeningCurlyBracketToken)
        {
            throw new ArgumentException("Invalid SimpleBlock");
        }
        header = block;
    }
}
