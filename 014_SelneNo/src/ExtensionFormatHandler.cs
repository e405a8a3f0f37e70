/*
 * Handler chosen by file extension: CanHandle compares the secondary value with the given
 * extension, ignoring case under the invariant culture. GetName puts a decoded prefix before that
 * value, and the handler reports a fixed kind id of 9, an order of 1000 and compound status.
 */
using System;

internal sealed class ExtensionFormatHandler : TwoPartItem
{
    public override int GetKindId()
    {
        return
            9;
    }

    public override string GetName()
    {
        string
            prefix = StringDecoder
                .DecodeString(312691267);
        return
            prefix +
                GetSecondary();
    }

    public override int GetOrder()
    {
        return
            1000;
    }

    public override bool CanHandle(
        IDocumentStore store,
        string extension)
    {
        return GetSecondary().Equals(
            extension,
            System.StringComparison.InvariantCultureIgnoreCase
        );
    }

    public override bool IsCompound()
    {
        return
            true;
    }
}
