/*
 * Stream source that also acts as an IEntityVisitor3, collects three kinds of sources through
 * AddSource overloads, and opens a Stream.
 */
using System.IO;

internal interface IStreamSource2 : IEntityVisitor3
{
    string GetSourceName();
    void AddSource(IVisitorTarget p0);
    void Visit31(IStringProperty p0);
    void Visit17(IKeyedNode p0);
    void AddSource(ILabelledText p0);
    void AddSource(IPluginHost p0);
    Stream OpenStream();
}
