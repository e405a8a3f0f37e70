/*
 * Runs a sequence of page processors one after another in enumeration order. Each processor gets
 * the same page numbers and document. The sequence is kept as given and is enumerated again on
 * every call.
 */
using System.Collections.Generic;

internal sealed class CompositeImageTransform : IPdfPageProcessor
{
    private readonly IEnumerable<IPdfPageProcessor> list;

    public CompositeImageTransform(IEnumerable<IPdfPageProcessor> list)
    {
        this.list = list;
    }

    public void ApplyPages(int[] pageNumbers, DraneZo.Document document)
    {
        foreach (IPdfPageProcessor processor in this.list) {
            processor.ApplyPages(pageNumbers, document);
        }
    }
}
