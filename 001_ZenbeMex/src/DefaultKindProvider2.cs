/*
 * Child-node wrapper whose GetKind always reports FormatKind.HTML.
 */
using System.Runtime.CompilerServices;

internal sealed class DefaultKindProvider2 : ChildNodeWrapper
{
    public DefaultKindProvider2()
    {
    }

    [SpecialName]
    internal override FormatKind GetKind()
    {
        return FormatKind.HTML;
    }
}
