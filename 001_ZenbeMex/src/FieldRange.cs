/*
 * Describes one document field by its start, optional separator and end characters, found by
 * walking sibling nodes from any one of them. Create calls CreateFrom, whose Collect passes scan
 * forward to the end or backward to the start while FieldScanState tracks nesting. Create then
 * checks that the end's separator flag agrees with what was found. The remaining methods read the
 * field's text or type from the nodes between the start and the separator or end. They also write
 * type, lock and dirty values to every character at once.
 */
using System;
using System.Diagnostics;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;

internal partial struct FieldRange
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldStart startChar;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldSeparator separatorChar;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldEnd endChar;

    /// <summary>
    /// Chains to this() so that every field is assigned before the property setter and the Set
    /// methods run.
    /// </summary>
    internal FieldRange(FieldStart fieldStart, FieldSeparator fieldSeparator, FieldEnd fieldEnd) : this()
    {
        StartChar = fieldStart;
        SetSeparator(fieldSeparator);
        SetEnd(fieldEnd);
    }

    internal string GetText()
    {
        return GetTextWithOptions(true);
    }

    /// <summary>
    /// Hidden text in the start's font turns on the caching and encryption options, and compression
    /// is on only when the text is not for display.
    /// </summary>
    internal string GetTextWithOptions(bool forDisplay)
    {
        FeatureFlags3 options = new FeatureFlags3();
        bool hidden = StartChar.Font.Hidden;
        options.UseCaching(hidden);
        options.UseEncryption(hidden);
        options.UseCompression(!forDisplay);
        return NodeTextHelper.GetText(StartChar, false, GetEndChar(), false, options);
    }

    /// <summary>
    /// Collects top-level run text between the start and the separator, or the end when there is no
    /// separator. Runs inside nested entry fields are skipped. Any other nested field start at
    /// level zero stops the walk, unless this field is an include-picture field. Insert-revision
    /// runs count only when includeRevisions is true.
    /// </summary>
    private string GetCodeText(bool includeRevisions)
    {
        StringBuilder sb = new StringBuilder();
        Node node = StartChar.NextSibling;

        Node end = GetEndChar();
        int nestedLevel = 0;
        while (node != null && node != end)
        {
            bool fieldResultEnded = false;
            switch (node.NodeType)
            {
                case NodeType.Run:
                    if (nestedLevel == 0)
                    {
                        if (includeRevisions || !((Run)node).IsInsertRevision)
                            sb.Append(node.GetText());
                    }
                    break;
                case NodeType.FieldStart:
                    if (FieldTypes.IsEntryField(((FieldStart)node).FieldType))
                        nestedLevel++;
                    else if (StartChar.FieldType != FieldType.FieldIncludePicture)
                        fieldResultEnded = nestedLevel == 0;
                    break;
                case NodeType.FieldEnd:
                    if (FieldTypes.IsEntryField(((FieldEnd)node).FieldType))
                        nestedLevel--;
                    break;
            }

            if (fieldResultEnded)
                break;

            node = node.NextSibling;
        }

        return sb.ToString();
    }

    internal Field GetField()
    {
        return FieldFactory.BuildFieldFromSpan(this);
    }

    internal FieldType GetFieldType()
    {
        // When the start and end chars have different parents, a NextSibling walk from the start
        // cannot reach the end, so the full text is parsed instead. Otherwise the code text is
        // used, and insert revisions are kept only if the start itself is one.
        return FieldTypes.ParseFieldType(StartChar.ParentNode != GetEndChar().ParentNode ?
               GetText() : GetCodeText(StartChar.IsInsertRevision));
    }

    internal void UpdateFieldType()
    {
        SetFieldType(GetFieldType());
    }

    /// <summary>
    /// Each character is removed only if it is present, so a range that lacks a character can still
    /// be removed.
    /// </summary>
    internal void RemoveAll()
    {
        if (StartChar != null) StartChar.Remove();
        if (GetSeparator() != null) GetSeparator().Remove();
        if (GetEnd() != null) GetEnd().Remove();
    }

    /// <summary>
    /// The field code runs up to this character, which is why both text readers stop here.
    /// </summary>
    internal FieldChar GetEndChar()
    {
        return GetSeparator() != null ? (FieldChar)GetSeparator() : GetEnd();
    }

    internal FieldType GetFieldTypeValue()
    {
        return StartChar.FieldType;
    }

    /// <summary>
    /// GetEnd must be set because it is written without a check, while the separator is optional.
    /// </summary>
    internal void SetFieldType(FieldType value)
    {
        StartChar.SetFieldType(value);
        GetEnd().SetFieldType(value);
        if (GetSeparator() != null) GetSeparator().SetFieldType(value);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FieldStart StartChar
    {
        [ZenbeMex.XAttr.DisplayNameAttribute]
        get { return startChar; }
        set { startChar = value; }
    }

    internal FieldSeparator GetSeparator()
    {
        return separatorChar;
    }

    internal void SetSeparator(FieldSeparator value)
    {
        separatorChar = value;
    }

    internal bool HasSeparator()
    {
        return GetSeparator() != null;
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal FieldEnd GetEnd()
    {
        return endChar;
    }

    internal void SetEnd(FieldEnd value)
    {
        endChar = value;
    }

    internal bool IsLocked()
    {
        return StartChar.IsLocked;
    }

    internal void SetLocked(bool value)
    {
        StartChar.IsLocked = value;
        GetEnd().IsLocked = value;
        if (GetSeparator() != null) GetSeparator().IsLocked = value;
    }

    internal bool IsDirty()
    {
        return StartChar.IsDirty;
    }

    internal void SetDirty(bool value)
    {
        StartChar.IsDirty = value;
        GetEnd().IsDirty = value;
        if (GetSeparator() != null) GetSeparator().IsDirty = value;
    }

    internal void RefreshFlags()
    {
        // Flags are OR-ed across the characters and then written back to all of them: if only the
        // end is dirty, all three are dirty afterwards.
        SetDirty(StartChar.IsDirty || GetEnd().IsDirty || (GetSeparator() != null && GetSeparator().IsDirty));
        SetLocked(StartChar.IsLocked || GetEnd().IsLocked || (GetSeparator() != null && GetSeparator().IsLocked));
    }

    internal static FieldRange Create(FieldChar fieldChar)
    {
        FieldRange res = CreateFrom(fieldChar);
        // The end's HasSeparator must match whether a separator was found; a mismatch throws.
        if (res.GetEnd().HasSeparator != (res.GetSeparator() != null))
            throw CreateException();

        return res;
    }

    internal static FieldRange CreateFrom(FieldChar fieldChar)
    {
        FieldRange res = new FieldRange();
        switch (fieldChar.NodeType)
        {
            case NodeType.FieldStart:
                res.Collect(fieldChar, true);
                break;
            // Starting at a separator needs both directions: the forward pass finds the end and
            // the backward pass finds the start.
            case NodeType.FieldSeparator:
                res.Collect(fieldChar, true);
                res.Collect(fieldChar, false);
                break;
            case NodeType.FieldEnd:
                res.Collect(fieldChar, false);
                break;
            default:
                throw CreateException();
        }

        return res;
    }

    internal void Collect(FieldChar fieldChar, bool forward)
    {
        bool sep = fieldChar.NodeType == NodeType.FieldSeparator;
        FieldScanState levelCounter = new FieldScanState(forward, sep);

        // A pass that starts at a separator clears the stored one first, so the duplicate check
        // below fires only on a second separator within the same pass.
        if (sep)
            SetSeparator(null);

        FieldFormat2 cursor = forward ? FieldFormat2.CreateForward(fieldChar) : FieldFormat2.CreateBackward(fieldChar);
        while (true)
        {
            Node node = cursor.GetCurrent();
            switch (node.NodeType)
            {
                case NodeType.FieldStart:
                    if (levelCounter.HasStart())
                    {
                        StartChar = (FieldStart)node;
                        CheckFieldType(StartChar, fieldChar);
                        // A backward pass stops at the matching start, while a forward pass keeps
                        // going until the matching end.
                        if (!forward)
                            return;
                    }
                    break;
                case NodeType.FieldSeparator:
                    if (levelCounter.HasSep())
                    {
                        if (GetSeparator() != null)
                            throw CreateException();

                        SetSeparator((FieldSeparator)node);
                        CheckFieldType(GetSeparator(), fieldChar);
                    }
                    break;
                case NodeType.FieldEnd:
                    if (levelCounter.HasEnd())
                    {
                        SetEnd((FieldEnd)node);
                        CheckFieldType(GetEnd(), fieldChar);
                        if (forward)
                            return;
                    }
                    break;
            }

            // Advances until the cursor actually leaves the current node. Running out of nodes
            // before the matching character throws, so an unterminated field is rejected.
            do
            {
                if (!cursor.MoveNext(null, forward, true, true, false, false))
                    throw CreateException();
            } while (cursor.GetCurrent() == node);
        }
    }

    /// <summary>
    /// Every character collected must carry the same field type as the character the scan began
    /// from.
    /// </summary>
    private static void CheckFieldType(FieldChar left, FieldChar right)
    {
        if (left.FieldType != right.FieldType)
            throw CreateException();
    }

    private static InvalidOperationException CreateException()
    {
        return new InvalidOperationException(StringTable2.Lookup(-2076804098));
    }

    private sealed partial class FieldScanState
    {
        private readonly bool forward;
        private int level;

        internal FieldScanState(bool forward, bool sep)
        {
            this.forward = forward;
            // A scan that starts from a separator begins at a preset level instead of zero.
            level = sep ? GetInitialLevel() : 0;
        }
    }
}
