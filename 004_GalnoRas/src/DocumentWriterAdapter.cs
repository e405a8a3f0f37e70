/*
 * Implements ISerializer on top of a ChunkList, supporting only the operations that edit its
 * linked sequence of PathSegmentNode items. Those are formatting a range, inserting empty or text
 * nodes after an anchor, and unlinking nodes. Node and range arguments arrive as object or
 * NodeRange2 and are cast to PathSegmentNode, so any other node type throws InvalidCastException.
 * Most other members do nothing or return null, -1, false or ImportResult.None. Bookmarks,
 * restarting list numbering and background colour throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal sealed class DocumentWriterAdapter : ISerializer
{
    /// <summary>
    /// Every edit goes to this list, and GetDocument returns it.
    /// </summary>
    private readonly ChunkList _chunks;
    /// <summary>
    /// Written by SetEnabled and read back by IsEnabled; no other member consults it.
    /// </summary>
    private bool _enabled;

    internal DocumentWriterAdapter(ChunkList chunks)
    {
        _chunks = chunks;
    }

    void ISerializer.SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }

    /// <summary>
    /// No text is extracted; callers always get null.
    /// </summary>
    string ISerializer.GetRangeText(NodeRange2 range)
    {
        return null;
    }

    /// <summary>
    /// The formatting runs from the range's start node to its end node; the context is ignored.
    /// </summary>
    void ISerializer.ApplyFormatting(NodeRange2 range, IDictionary formatting, object context)
    {
        PathSegmentNode start = (PathSegmentNode)range.GetStart();
        PathSegmentNode end = (PathSegmentNode)range.GetEnd();
        _chunks.ApplyToRange(start, end, formatting);
    }

    /// <summary>
    /// Only None and After are handled: None yields null, After links a new empty node after the
    /// reference. Any other label type throws InvalidOperationException.
    /// </summary>
    object ISerializer.CreateNode(LabelType type, object reference)
    {
        PathSegmentNode node = (PathSegmentNode)reference;
        switch (type)
        {
            case LabelType.None:
                return null;
            case LabelType.After:
                return InsertEmptyNode(node);
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// The new node is returned so the caller can fill it after it is linked in.
    /// </summary>
    private PathSegmentNode InsertEmptyNode(PathSegmentNode anchor)
    {
        PathSegmentNode node = new PathSegmentNode();
        _chunks.InsertAfter(node, anchor);
        return node;
    }

    /// <summary>
    /// Both RemoveRange overloads unlink the span from first to last through the chunk list; the
    /// NodeRange2 overload ignores its context.
    /// </summary>
    void ISerializer.RemoveRange(object start, object end)
    {
        PathSegmentNode first = (PathSegmentNode)start;
        PathSegmentNode last = (PathSegmentNode)end;
        _chunks.Unlink(first, last);
    }

    void ISerializer.RemoveRange(NodeRange2 range, object context)
    {
        PathSegmentNode start = (PathSegmentNode)range.GetStart();
        PathSegmentNode end = (PathSegmentNode)range.GetEnd();
        _chunks.Unlink(start, end);
    }

    /// <summary>
    /// Unlinks only the start and end nodes, each on its own, rather than the span between them.
    /// </summary>
    void ISerializer.ReadNode(NodeRange2 range)
    {
        PathSegmentNode start = (PathSegmentNode)range.GetStart();
        PathSegmentNode end = (PathSegmentNode)range.GetEnd();
        start.Unlink();
        // A single-node range has start and end as the same object, and this check keeps it from
        // being unlinked twice.
        if (!ReferenceEquals(end, start))
        {
            end.Unlink();
        }
    }

    void ISerializer.InsertText(object target, object value, bool keepFormatting)
    {
        PathSegmentNode node = (PathSegmentNode)target;
        // A null value inserts a node with empty text; keepFormatting is ignored.
        string text = value != null ? value.ToString() : string.Empty;
        _chunks.InsertAfter(new PathSegmentNode(text), node);
    }

    /// <summary>
    /// None of the import overloads import anything; each reports nothing done.
    /// </summary>
    bool ISerializer.TryImport(object target, byte[] data, ImportMode mode, object context)
    {
        return false;
    }

    bool ISerializer.TryImport(object target, Stream data, ImportMode mode, object context)
    {
        return false;
    }

    bool ISerializer.TryImport(object target, object data, ImportMode mode, object context)
    {
        return false;
    }

    ImportResult ISerializer.TryImport(object target, string data, ImportMode mode, object context)
    {
        return ImportResult.None;
    }

    /// <summary>
    /// The image setters ignore their input; only the string overload returns a result, always
    /// false.
    /// </summary>
    void ISerializer.SetImage(object target, FitMode fitMode, byte[] image)
    {
    }

    void ISerializer.SetImage(object target, FitMode fitMode, Stream image)
    {
    }

    void ISerializer.SetImage(object target, FitMode fitMode, Image image)
    {
    }

    bool ISerializer.SetImage(object target, FitMode fitMode, string image)
    {
        return false;
    }

    /// <summary>
    /// The link is written as plain text through InsertText, and the address is discarded.
    /// </summary>
    [MarkerAttribute2(true)]
    void ISerializer.InsertLink(object target, string address, string text)
    {
        ((ISerializer)this).InsertText(target, text, false);
    }

    void ISerializer.AddBookmark(NodeRange2 range, string name)
    {
        // Callers must expect this exception, since bookmarks cannot be stored in the chunk list.
        throw new NotSupportedException("Bookmarks are not supported for this file format.");
    }

    void ISerializer.RestartListNumbering(IEnumerable items, bool restart)
    {
        throw new NotSupportedException("List numbering restart is not supported for this file format.");
    }

    void ISerializer.SetHidden(object target, bool hidden)
    {
    }

    void ISerializer.ReadPair(object target, string first, string second)
    {
    }

    void ISerializer.SetSeriesFlags(object target, SeriesFlags[] flags)
    {
    }

    void ISerializer.SetBorder(int side, object style, object width, object spacing, Color color)
    {
    }

    void ISerializer.SetColor(int index, Color color)
    {
    }

    void ISerializer.BeginWrite()
    {
    }

    void ISerializer.BeginWrite(int level)
    {
    }

    void ISerializer.Reset()
    {
    }

    void ISerializer.Flush()
    {
    }

    void ISerializer.SetBackgroundColor(NodeRange2 range, Color color)
    {
        throw new NotSupportedException("Dynamic setting of background color is not supported for this file format.");
    }

    void ISerializer.Dispose()
    {
    }

    object ISerializer.GetParent(object node)
    {
        return null;
    }

    object ISerializer.Decode(object node)
    {
        return null;
    }

    void ISerializer.SetHook(object hook)
    {
    }

    void ISerializer.Unregister(object node)
    {
    }

    void ISerializer.ReadFlag(object target, object value, bool flag)
    {
    }

    string ISerializer.TypeName(object node)
    {
        return null;
    }

    /// <summary>
    /// All four structure queries return -1 whatever node is passed.
    /// </summary>
    int ISerializer.GetLevel(object node)
    {
        return -1;
    }

    int ISerializer.Count(object node)
    {
        return -1;
    }

    int ISerializer.Index(object node)
    {
        return -1;
    }

    int ISerializer.Depth(object node)
    {
        return -1;
    }

    object ISerializer.GetNext(object node)
    {
        return null;
    }

    object ISerializer.Convert(object node)
    {
        return null;
    }

    /// <summary>
    /// Adds a new node after the target instead of changing the target's text. Unlike InsertText, a
    /// null text is passed on unchanged.
    /// </summary>
    void ISerializer.AppendText(object target, string text)
    {
        PathSegmentNode node = (PathSegmentNode)target;
        _chunks.InsertAfter(new PathSegmentNode(text), node);
    }

    ISerializerHook ISerializer.GetHook()
    {
        return null;
    }

    Type ISerializer.TargetType()
    {
        return null;
    }

    bool ISerializer.IsEnabled()
    {
        return _enabled;
    }

    /// <summary>
    /// The underlying ChunkList is the document object.
    /// </summary>
    object ISerializer.GetDocument()
    {
        return _chunks;
    }
}
