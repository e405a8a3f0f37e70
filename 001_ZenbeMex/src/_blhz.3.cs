/*
 * Holds small, independent internal helpers. Two of them read fixed binary structures: a file
 * header and a name-table record read through BinaryInput. Others are a reference-counted tree
 * item, a renumbering step for comment ids, and a static lookup from embedded-font style names to
 * EmbeddedFontStyle. The rest are thin accessors and wrappers. Only EmbeddedFontStyleMap and
 * SyncHolder keep static state shared across callers; every other type works on its own fields or
 * on the arguments it is given.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Tables;

internal sealed class FlagHolder
{
    private bool flag;

    internal bool GetFlag()
    {
        return flag;
    }

    internal void SetFlag(bool d)
    {
        flag = d;
    }

    internal void ResetFlag()
    {
        // Goes through SetFlag rather than writing the field directly.
        SetFlag(false);
    }
}

internal sealed class FileHeader
{
    private readonly uint identifier;
    private readonly int length;

    private FileHeader(uint identifier, int length)
    {
        this.identifier = identifier;
        this.length = length;
    }

    /// <summary>
    /// The reader must sit at the start of the header; after the four-character tag it consumes
    /// exactly 12+4+12+4+48 = 80 bytes, keeping only the two 4-byte fields.
    /// </summary>
    internal static FileHeader ReadHeader(BinaryReader reader)
    {
        if (new string(reader.ReadChars(4)) != StringTable.cgza(1247604982))
        {
            // A tag that does not match the expected table string stops the read before any
            // further bytes are consumed.
            throw new InvalidOperationException(StringTable.cgza(1247604963));
        }
        reader.BaseStream.Position += 12L;
        uint identifier = reader.ReadUInt32();
        reader.BaseStream.Position += 12L;
        int length = reader.ReadInt32();
        reader.BaseStream.Position += 48L;
        return new FileHeader(identifier, length);
    }

    internal uint GetIdentifier()
    {
        return identifier;
    }

    internal int GetLength()
    {
        return length;
    }
}

internal sealed class LowerRomanLabelFormat : NumberFormatBase2
{
    /// <summary>
    /// A list-number format fixed to ListFormatDefaults.bjne, a '.' separator and lowercase Roman
    /// numbering.
    /// </summary>
    internal LowerRomanLabelFormat() : base(ListFormatDefaults.bjne, '.', NumberStyle.LowercaseRoman)
    {
    }
}

internal sealed class NameTableRecord
{
    private int platformId;
    private int encodingId;
    private int languageId;
    private NameRecordId nameId;
    private string? value;

    /// <summary>
    /// All six record fields are read first, so the stream always moves past the fixed part of the
    /// record, whether or not a decoder is found.
    /// </summary>
    public static NameTableRecord? ReadRecord(BinaryInput input, long tableOffset, int storageOffset)
    {
        int platformId = input.emrf();
        int encodingId = input.emrf();
        int languageId = input.emrf();
        NameRecordId nameId = (NameRecordId)input.emrf();
        int length = input.emrf();
        int offset = input.emrf();
        TextDecoderBase decoder = TextDecoderBase.acvb(platformId, encodingId);
        string? value = null;
        if (decoder != null)
        {
            // The string data lives at tableOffset + storageOffset + offset; the current position
            // is saved and restored so the next record can be read straight afterwards.
            int position = (int)input.fkqg.Position;
            input.fkqg.Position = tableOffset + storageOffset + offset;
            byte[] bytes = input.emra(length);
            value = decoder.acvc(bytes);
            input.fkqg.Position = position;
        }
        // Values rejected by StringHelper.dwlf yield null instead of a record.
        if (!StringHelper.dwlf(value))
        {
            return null;
        }
        return new NameTableRecord
        {
            platformId = platformId,
            encodingId = encodingId,
            languageId = languageId,
            nameId = nameId,
            value = value
        };
    }

    public int GetPlatformId()
    {
        return platformId;
    }

    public int GetEncodingId()
    {
        return encodingId;
    }

    public int GetLanguageId()
    {
        return languageId;
    }

    public NameRecordId GetNameId()
    {
        return nameId;
    }

    public string? GetValue()
    {
        return value;
    }

    public bool HasCustomName()
    {
        return IsCustomNameId((int)GetNameId());
    }

    /// <summary>
    /// Inclusive range: 255 gives false, 256 and 32767 give true, and 32768 gives false.
    /// </summary>
    public static bool IsCustomNameId(int id)
    {
        return id >= 256 && id <= 32767;
    }
}

internal sealed class RefCountedItem : CountedBase
{
    protected TreeNode4[]? Children;
    protected TreeNode4[]? Attachments;
    protected TreeNode4? Parent;
    /// <summary>
    /// Every instance starts with a count of 4; index and order start at -1.
    /// </summary>
    internal volatile int referenceCount = 4;
    protected int index = -1;
    protected int order = -1;

    /// <summary>
    /// Counts down by one but never below zero: from 1 it returns 0, and from 0 it returns 0
    /// without writing.
    /// </summary>
    internal int DecrementReferenceCount()
    {
        int count = referenceCount;
        if (count > 0)
        {
            count = count - 1;
            referenceCount = count;
        }
        return count;
    }

    internal int GetReferenceCount()
    {
        return referenceCount;
    }

    internal void SetReferenceCount(int count)
    {
        referenceCount = count;
    }

    /// <summary>
    /// True once the count is zero, or if SetReferenceCount stored a negative value.
    /// </summary>
    public bool IsReleased()
    {
        return referenceCount <= 0;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public TreeNode4[]? GetChildren()
    {
        return Children;
    }

    public void SetChildren(TreeNode4[] value)
    {
        Children = value;
    }

    public TreeNode4[]? GetAttachments()
    {
        return Attachments;
    }

    public void SetAttachments(TreeNode4[] value)
    {
        Attachments = value;
    }

    public TreeNode4? GetParent()
    {
        return Parent;
    }

    public void SetParent(TreeNode4 value)
    {
        Parent = value;
    }

    public int GetOrder()
    {
        return order;
    }

    public void SetOrder(int value)
    {
        order = value;
    }
}

internal sealed class CommentIdRemapper
{
    private Dictionary<int, int>? idMap;

    /// <summary>
    /// Only Comment, CommentRangeStart and CommentRangeEnd nodes are touched; all others return at
    /// once.
    /// </summary>
    internal void RemapCommentIds(Node node)
    {
        if (node.NodeType != NodeType.Comment && node.NodeType != NodeType.CommentRangeStart && node.NodeType != NodeType.CommentRangeEnd)
        {
            return;
        }
        ISizeInfo comment = (ISizeInfo)node;
        // The map is created on first use and kept for the life of this remapper, so ids seen
        // earlier stay mapped for later nodes.
        if (idMap == null)
        {
            idMap = new Dictionary<int, int>();
        }
        int newId;
        // The first time an old id is seen, a fresh one comes from node.Document.fdez(); later
        // nodes with the same old id reuse it, so matching nodes keep matching.
        if (!idMap.TryGetValue(comment.dvxb(), out newId))
        {
            newId = node.Document.fdez();
            idMap.Add(comment.dvxb(), newId);
        }
        comment.dvxb(newId);
        int parentId;
        // The value from dvxc() is rewritten only if that id was already mapped by an earlier
        // call; otherwise it stays as it is, so call order matters.
        if (idMap.TryGetValue(comment.dvxc(), out parentId))
        {
            comment.dvxc(parentId);
        }
    }
}

internal sealed class LeftPaddingModifier : ValueParserBase
{
    internal LeftPaddingModifier() : base(StringTable.cgza(1247615987))
    {
    }

    internal override void ApplyLeftPadding(MergeResult result, Table table)
    {
        double value;
        // LeftPadding changes only when the value parses; a failed parse leaves the existing
        // padding untouched.
        if (ValueParserBase.TryGetValue(result.cssi(), out value))
        {
            table.LeftPadding = value;
        }
    }

    internal override void ApplyLeftPadding(MergeResult result, CellFormat format)
    {
        double value;
        if (ValueParserBase.TryGetValue(result.cssi(), out value))
        {
            format.LeftPadding = value;
        }
    }
}

internal sealed class OrderedNodeList
{
    private readonly List<CellEdgeInfo> nodes = new List<CellEdgeInfo>();

    /// <summary>
    /// A non-negative index reads the list directly. A negative index walks forward, adding each
    /// GridColumn, and returns the node reached when the total is exactly 0. For example, -3 with
    /// columns 2, 1, 4 gives -1, then 0, and returns the third node; overshooting past 0 or running
    /// out gives null.
    /// </summary>
    internal CellEdgeInfo? GetNodeAt(int index)
    {
        if (0 <= index)
        {
            return nodes[index];
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            CellEdgeInfo node = nodes[i];
            if (index == 0)
            {
                return node;
            }
            index += node.GridColumn;
            if (0 < index)
            {
                break;
            }
        }
        return null;
    }

    internal void AddNode(CellEdgeInfo node)
    {
        nodes.Add(node);
    }

    internal int GetNodeCount()
    {
        return nodes.Count;
    }
}

/// <summary>
/// Allowed only on parameters and not inherited.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class BoolFlagAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool enabled;

    public BoolFlagAttribute(bool enabled)
    {
        this.enabled = enabled;
    }

    public bool IsEnabled()
    {
        return enabled;
    }
}

internal sealed class ForwardingWrapper : IFontMetrics
{
    private readonly IFontMetrics inner;

    public ForwardingWrapper(IFontMetrics inner)
    {
        this.inner = inner;
    }

    /// <summary>
    /// Always returns 0 regardless of the wrapped metrics; the other two members forward to inner.
    /// </summary>
    public float Scale()
    {
        return 0f;
    }

    public FontRun Brush()
    {
        return inner.Brush();
    }

    public bool IsBold()
    {
        return inner.IsBold();
    }
}

internal sealed class EmbeddedFontStyleMap
{
    /// <summary>
    /// Filled once by the static constructor and only read after that.
    /// </summary>
    private static readonly Dictionary<string, EmbeddedFontStyle> styles;

    static EmbeddedFontStyleMap()
    {
        styles = new Dictionary<string, EmbeddedFontStyle>();
        // Dictionary.Add throws on a repeated key, so the three groups must hold distinct names,
        // or type initialization fails.
        AddFirstStyleNames();
        AddSecondStyleNames();
        AddThirdStyleNames();
    }

    internal static EmbeddedFontStyle GetEmbeddedStyle(string name, RtfReaderState state)
    {
        EmbeddedFontStyle style;
        // Lookup uses the default case-sensitive string comparer; an unknown name raises a
        // MinorFormattingLoss warning and falls back to Regular.
        if (!styles.TryGetValue(name, out style))
        {
            state.RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable.cgza(1247307578), name));
            style = EmbeddedFontStyle.Regular;
        }
        return style;
    }

    private static void AddSecondStyleNames()
    {
        styles.Add(StringTable.cgza(1247307541), EmbeddedFontStyle.Regular);
        styles.Add(StringTable.cgza(1247307526), EmbeddedFontStyle.Regular);
        styles.Add(StringTable.cgza(1247307499), EmbeddedFontStyle.Bold);
        styles.Add(StringTable.cgza(1247307483), EmbeddedFontStyle.Italic);
        styles.Add(StringTable.cgza(1247307466), EmbeddedFontStyle.BoldItalic);
        styles.Add(StringTable.cgza(1247307440), EmbeddedFontStyle.BoldItalic);
    }

    private static void AddThirdStyleNames()
    {
        styles.Add(StringTable.cgza(1247165562), EmbeddedFontStyle.Regular);
        styles.Add(StringTable.cgza(1247307421), EmbeddedFontStyle.Bold);
        styles.Add(StringTable.cgza(1247307407), EmbeddedFontStyle.Italic);
        styles.Add(StringTable.cgza(1247307385), EmbeddedFontStyle.BoldItalic);
    }

    private static void AddFirstStyleNames()
    {
        styles.Add(StringTable.cgza(1247208837), EmbeddedFontStyle.Regular);
        styles.Add(StringTable.cgza(1246923745), EmbeddedFontStyle.Regular);
        styles.Add(StringTable.cgza(1247208816), EmbeddedFontStyle.Bold);
        styles.Add(StringTable.cgza(1247208813), EmbeddedFontStyle.Italic);
        styles.Add(StringTable.cgza(1247307363), EmbeddedFontStyle.BoldItalic);
        styles.Add(StringTable.cgza(1247307346), EmbeddedFontStyle.BoldItalic);
    }
}

internal static class SyncHolder
{
    /// <summary>
    /// A single process-wide object for use with lock; it holds no data.
    /// </summary>
    public static readonly object SyncRoot = new object();
}

internal sealed class ContextAccessor
{
    private readonly FeatureContext context;

    public ContextAccessor(FeatureContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Re-evaluated on every call through context.cfaj().bmac().ezej(); the two getters below each
    /// require the opposite answer.
    /// </summary>
    public bool IsFeatureEnabled()
    {
        return context.cfaj().bmac().ezej();
    }

    /// <summary>
    /// Throws unless enabled; it also throws when the new reader's resolver reports an exrc() value
    /// other than 1.
    /// </summary>
    public ManifestReader GetEnabledResult()
    {
        if (!IsFeatureEnabled())
        {
            throw new InvalidOperationException(StringTable.cgza(1246064584));
        }
        DocumentFeatures features = context.cfaj();
        ManifestReader reader = new ManifestReader(new ContentSource2(StyleKeys.StyleKey048, features.bmac().ezei().cszc()));
        if (reader.GetResolver().exrc() != 1)
        {
            throw new InvalidOperationException(StringTable.cgza(1246064542));
        }
        return reader;
    }

    /// <summary>
    /// Throws when enabled, so callers check IsFeatureEnabled before choosing which result to ask
    /// for.
    /// </summary>
    public FallbackResult GetDisabledResult()
    {
        if (IsFeatureEnabled())
        {
            throw new InvalidOperationException(StringTable.cgza(1246064493));
        }
        return context.cfaj().bmac().ezeh();
    }

    public FeatureContext GetContext()
    {
        return context;
    }
}
