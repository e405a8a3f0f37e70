/*
 * Name style that passes '-' to SeparatorNameStyle as its separator character.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class HyphenNameStyle : SeparatorNameStyle
{
    internal HyphenNameStyle() : base('-') { }
}
