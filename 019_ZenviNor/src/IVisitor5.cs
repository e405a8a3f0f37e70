/*
 * Visitor extending IEntityVisitor3 that gathers items through one Add overload per item type.
 * Which overload runs depends on the argument's compile-time type.
 */
using System.IO;

internal interface IVisitor5 : IEntityVisitor3
{
    string GetName();
    void Add(IMixedVisitor item);
    void Add(IItemCollection item);
    void Add(ISourcedNode item);
    void Add(IDrawingSurface2 item);
    void Add(ISourceSink item);
    void Add(INamedText item);
    void Add(FolderNode item);
    void Add(IEditableStream item);
    void Add(dpz item);
    void Add(CadEntity item);
    void Add(Element3 item);
    void Add(ITitled4 item);
    void Add(IPathEntity item);
    Stream OpenStream();
}
