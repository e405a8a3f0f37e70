/*
 * Supplies an Inline together with an IContentSink for its format.
 */
using ZenbeMex;

internal interface IInlineSource
{
    Inline GetInline();

    IContentSink GetFormat();
}
