/*
 * A list of IDrawingSurface2 items that reports enablement and accepts two visitor types.
 */
using System.Collections.Generic;

internal interface CadEntity : IList<IDrawingSurface2>
{
    bool IsEnabled();
    IStreamStore GetKind();
    void Accept(IEntityVisitor2 visitor);
    IDrawingSurface2 GetItem();
    void Accept(IVisitor5 visitor);
}
