/*
 * A token that carries no value. Loading consumes nothing and returns 0, and writing marks the
 * document state as compressed. Its text form is the separator followed by the same resource
 * string that GetName returns.
 */
using System.Runtime.CompilerServices;

internal sealed class EmptyDescriptor : NumericFormatBase
{
    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797246);
    }

    /// <summary>
    /// Loading
    /// </summary>
    /// <returns>value</returns>
    public override int IndexOf(string val)
    {
        return 0;
    }

    /// <summary>
    /// Writing
    /// </summary>
    public override void Accept(IDocumentState controller)
    {
        controller.SetCompressed(true);
    }

    /// <summary>
    /// String representation
    /// </summary>
    public override string ToString()
    {
        return TextSeparator + ResourceStrings2.GetString(-922797246);
    }
}
