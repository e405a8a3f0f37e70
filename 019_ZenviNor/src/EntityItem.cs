/*
 * A list of IPageSink items that reports enablement and accepts two visitor types.
 */
using System.Collections.Generic;

internal interface EntityItem : IList<IPageSink>
{
    bool IsEnabled();
    void Accept(IVisitor2 visitor);
    IPageSink GetItem();
    void Accept(IEntityVisitor3 visitor);
}
