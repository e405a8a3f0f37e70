/*
 * Abstract base that passes a document and a string to DocumentPartBase unchanged.
 */
using ZenbeMex;

internal abstract class DocumentItemBase : DocumentPartBase
{
    protected DocumentItemBase(Document d, string e) : base(d, e)
    {
    }
}
