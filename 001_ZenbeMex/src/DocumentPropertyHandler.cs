/*
 * Handles four RTF modes: annotation start and end, and edit-range start and end. In these modes
 * it creates marker nodes and fills them from later input, and every other mode goes to the base
 * handler. HandleStart creates a node for the mode and adds it to the parent node. HandleText then
 * parses start markers as identifiers and links end markers to their matching start by name, while
 * HandleEnd applies control words to start markers only. GetChildHandler returns this handler for
 * the four modes, so nested content stays here. HandleText and HandleEnd use the node that the
 * latest HandleStart for that mode stored in a field.
 */
using System;

internal sealed class DocumentPropertyHandler : FieldHandlerBase
{
    internal DocumentPropertyHandler(RtfReaderState state) : base(state)
    {
    }

    internal override void HandleStart(ValueBuffer value)
    {
        switch (GetCurrentContext().GetMode())
        {
            case CompatMode.AnnotationStart:
                // Markers are created with placeholder values: 0, empty strings and
                // DateTime.MinValue. Later text and control words fill them in.
                annotationStart = new ArcShape(GetDocument(), 0, string.Empty, string.Empty, DateTime.MinValue, BookmarkFlags.Imported);
                GetParentNode().AddNode(annotationStart);
                break;

            case CompatMode.AnnotationEnd:
                annotationEnd = new RangeEndMarkerNode(GetDocument(), 0, BookmarkFlags.Imported);
                GetParentNode().AddNode(annotationEnd);
                break;

            case CompatMode.EditRangeStart:
                editRangeStart = new RangeStartMarker(GetDocument(), 0, string.Empty, string.Empty, DateTime.MinValue, BookmarkFlags.Imported);
                GetParentNode().AddNode(editRangeStart);
                break;

            case CompatMode.EditRangeEnd:
                editRangeEnd = new ImageShape(GetDocument(), 0, BookmarkFlags.Imported);
                GetParentNode().AddNode(editRangeEnd);
                break;

            default:
                base.HandleStart(value);
                break;
        }

    }

    internal override void HandleEnd(ValueBuffer value)
    {
        switch (GetCurrentContext().GetMode())
        {
            case CompatMode.AnnotationStart:
                // Only start markers take control words. End modes fall through to the base
                // handler.
                ApplyControlWord(value, annotationStart);
                break;

            case CompatMode.EditRangeStart:
                ApplyControlWord(value, editRangeStart);
                break;

            default:
                base.HandleEnd(value);
                break;
        }

    }

    private static void ApplyControlWord(ValueBuffer value, EntryBase2 entry)
    {
        string word = value.GetAsString();
        // The first StringTable word sets the level from the parsed integer. The second sets the
        // rank to the parsed value minus one, so 3 gives rank 2. Any other word is ignored.
        if (!(word == StringTable.GetString(1247303947)))
        {
            if (!(word == StringTable.GetString(1247303931)))
                return;
        }
        else
        {
            entry.SetLevel(value.ParseInt());
            return;
        }
        entry.SetRank(value.ParseInt() - 1);
    }

    private void ApplyIdentifier(string text, EntryBase2 entry)
    {
        // A null separator array splits on whitespace. The text must yield exactly two parts, a
        // key and a hex string, or the entry is left unchanged.
        var parts = text.Split((char [])null);
        if (parts.Length != 2)
            return;

        entry.SetKey(parts[0]);

        var reader = new HexStringReader(parts[1]);

        // The hex string is read in order: a 16-bit index into DocumentServices.GetStyleStack()
        // for the name, then a 32-bit packed value unpacked into a timestamp.
        var authorIndex = reader.ReadInt16();

        entry.SetName(DocumentServices.GetStyleStack()[authorIndex]);

        var packedDate = reader.ReadInt32();

        entry.SetTimestamp(DocumentFormatConverter.UnpackDateTime(packedDate));
    }

    private void ApplyRangeEnd(string name, DocumentNodeBase node, BindingState state)
    {
        var start = NodeFinder.FindRangeStart(this.GetDocument(), name, state);

        // If no start with this name and binding state is found, the end marker keeps the position
        // 0 it was created with.
        if (start == null)
            return;

        node.SetPosition(start.GetIndex());
    }

    internal override void HandleText(ValueBuffer value)
    {
        switch (GetCurrentContext().GetMode())
        {
            case CompatMode.AnnotationStart:
                this.ApplyIdentifier(value.GetText(), annotationStart);
                break;

            case CompatMode.EditRangeStart:
                this.ApplyIdentifier(value.GetText(), editRangeStart);
                break;

            case CompatMode.AnnotationEnd:
                this.ApplyRangeEnd(value.GetText(), annotationEnd, BindingState.Annotation);
                break;

            case CompatMode.EditRangeEnd:
                this.ApplyRangeEnd(value.GetText(), editRangeEnd, BindingState.EditRange);
                break;

            default:
                base.HandleText(value);
                break;
        }
    }

    internal override ChildHandler GetChildHandler(ChildContext context)
    {
        CompatMode mode = context.GetMode();

        switch (mode)
        {
            case CompatMode.AnnotationStart:
            case CompatMode.AnnotationEnd:
            case CompatMode.EditRangeStart:
            case CompatMode.EditRangeEnd:
                // Returning this handler keeps nested groups of these modes routed to the
                // overrides above.
                return this;

            default:
                return base.GetChildHandler(context);
        }
    }

    /// <summary>
    /// Each HandleStart for a mode replaces the previous node in its field.
    /// </summary>
    private EntryBase2 annotationStart;
    private DocumentNodeBase annotationEnd;
    private EntryBase2 editRangeStart;
    private DocumentNodeBase editRangeEnd;
}
