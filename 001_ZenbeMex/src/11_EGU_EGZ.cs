/*
 * Groups several small internal types that share no state with one another. CompositeNode3 holds
 * one required part and two optional parts, and turns them into an Asn1Object through an ItemList.
 * PolylineShape stores the open or closed polygons that its path builder produces. OleLinkInfo
 * converts between OLE link field text, FieldLink fields and a plain record of the link's
 * settings. HexEncoder maps each byte to two table bytes and back. ContainerNode passes visitors
 * through its content and children, and CustomEncoderFallback gives encoders a fresh buffer
 * holding a fixed replacement string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

#region CompositeNode3

/// <summary>
/// Keeps three parts in a fixed order: the constructor requires the first, and the other two may be
/// null. GetDataHandle emits them in that same order.
/// </summary>
internal sealed class CompositeNode3 : DocumentHandleBase
{
    private readonly RowContent _backgroundShape;
    private readonly IntegerValue _clrSchemeMapping;
    private readonly DataItem _extList;

    public CompositeNode3(RowContent backgroundShape)
        : this(backgroundShape, null, null)
    {
    }

    /// <summary>
    /// A null backgroundShape throws ArgumentNullException. The other two arguments are stored as
    /// given, null included.
    /// </summary>
    public CompositeNode3(RowContent backgroundShape, IntegerValue clrSchemeMapping, DataItem extList)
    {
        _backgroundShape = backgroundShape ?? throw new ArgumentNullException(StringTable.GetString(1245999842));
        _clrSchemeMapping = clrSchemeMapping;
        _extList = extList;
    }

    /// <summary>
    /// Null maps to null, and an existing CompositeNode3 is returned as the same instance rather
    /// than wrapped again. Anything else goes through ValueList2.GetInstance and becomes the
    /// required part, with both optional parts left null.
    /// </summary>
    public static CompositeNode3 FromObject(object obj)
    {
        if (obj == null)
            return null;

        CompositeNode3 existing = obj as CompositeNode3;
        if (existing != null)
            return existing;

        return new CompositeNode3(ValueList2.GetInstance(obj));
    }

    /// <summary>
    /// Wrap and WrapStrict differ only in calling GetInstance or GetInstanceStrict. The isExplicit
    /// flag is passed through unchanged, and the result has no optional parts.
    /// </summary>
    public static CompositeNode3 Wrap(ValueSource2 obj, bool isExplicit)
    {
        return new CompositeNode3(ValueList2.GetInstance(obj, isExplicit));
    }

    public static CompositeNode3 WrapStrict(ValueSource2 obj, bool isExplicit)
    {
        return new CompositeNode3(ValueList2.GetInstanceStrict(obj, isExplicit));
    }

    public RowContent GetSource()
    {
        return _backgroundShape;
    }

    public IntegerValue GetFirst()
    {
        return _clrSchemeMapping;
    }

    public DataItem GetSecond()
    {
        return _extList;
    }

    public override Asn1Object GetDataHandle()
    {
        // A capacity of 3 covers the most items this node can hold: the required part plus the two
        // optional ones.
        ItemList v = new ItemList(3);

        v.Add(_backgroundShape);
        // The required part is added directly. The two optional parts go through AddOptional in
        // the order _clrSchemeMapping, then _extList.
        v.AddOptional(_clrSchemeMapping, _extList);

        return new ItemList2(v);
    }
}

#endregion

#region PolylineShape

/// <summary>
/// _points stays null until BuildPaths sets it, so Polygons, IsEmpty and CreateGeometry depend on
/// BuildPaths having run first.
/// </summary>
internal sealed class PolylineShape : ShapeCommand
{
    private System.Drawing.PointF[][] _points;
    private readonly bool _isOpenImage;

    public PolylineShape(bool isOpenImage)
    {
        _isOpenImage = isOpenImage;
    }

    protected override void BuildPaths()
    {
        // Flattening happens before extraction, so the polygons come from the flattened path. The
        // constructor flag then chooses between open and closed polygons.
        GetPathBuilder().Flatten();
        SetPolygons(_isOpenImage ? GetPathBuilder().GetOpenPolygons() : GetPathBuilder().GetClosedPolygons());
    }

    public override Brush4 CreateGeometry()
    {
        // The polygon array is passed to ShapeFactory2 with the flag false in both the open and
        // the closed case.
        return ShapeFactory2.CreatePolygons(Polygons(), false);
    }

    public override bool IsEmpty()
    {
        return Polygons().Length == 0;
    }

    public override bool IsAnimated()
    {
        return false;
    }

    public System.Drawing.PointF[][] Polygons()
    {
        return _points;
    }

    private void SetPolygons(System.Drawing.PointF[][] value)
    {
        _points = value;
    }
}

#endregion

#region OleLinkInfo

/// <summary>
/// Values are set only inside this class, because every setter is private. ParseField and
/// FromFieldLink fill a new instance, while DescribeOle goes the other way and writes field text
/// from an OleFormat.
/// </summary>
internal sealed class OleLinkInfo
{
    /// <summary>
    /// Maps six link-type switch names to ids 0 through 5. ParseLinkType reads it from name to id
    /// and LinkTypeToString from id to name, and MarkerState values are cast to and from these ids.
    /// </summary>
    private static readonly SymbolTable linkTypeNames = new SymbolTable();

    static OleLinkInfo()
    {
        linkTypeNames.Add(StringTable.GetString(1247239777), 0);
        linkTypeNames.Add(StringTable.GetString(1247189111), 1);
        linkTypeNames.Add(StringTable.GetString(1247239786), 2);
        linkTypeNames.Add(StringTable.GetString(1247189121), 3);
        linkTypeNames.Add(StringTable.GetString(1247189139), 4);
        linkTypeNames.Add(StringTable.GetString(1247167700), 5);
    }

    /// <summary>
    /// These three strings start empty, and their setters turn null into an empty string, so
    /// ProgId, SourcePath and SourceItem never return null.
    /// </summary>
    private string progId = string.Empty;
    private string sourcePath = string.Empty;
    private string sourceItem = string.Empty;
    private bool autoUpdate;
    /// <summary>
    /// Stays 0 unless ParseField or FromFieldLink gets a value other than int.MinValue from
    /// ParseIntOrMin.
    /// </summary>
    private int updateType;
    private MarkerState linkType;

    public OleLinkInfo()
    {
    }


    /// <summary>
    /// Builds the field text in a fixed order. First comes the formatted program id with the
    /// escaped source name and item. Then the auto-update switch is added when AutoUpdate is set,
    /// and the update-type switch with its number when GetUpdateType is nonzero. The link-type name
    /// comes last.
    /// </summary>
    internal static string DescribeOle(OleFormat fieldInsert)
    {
        StringBuilder insert = new StringBuilder();

        insert.AppendFormat(StringTable.GetString(1247236989), fieldInsert.ProgId, CharacterScripts.EscapeFieldText(fieldInsert.SourceFullName), CharacterScripts.EscapeFieldText(fieldInsert.SourceItem));

        if (fieldInsert.AutoUpdate)
        {
            insert.AppendFormat(StringTable.GetString(1247209682), StringTable.GetString(1247276471));
        }

        if (fieldInsert.GetUpdateType() != 0)
        {
            insert.AppendFormat(StringTable.GetString(1247086899), StringTable.GetString(1247189112), fieldInsert.GetUpdateType());
        }

        // A link type with no entry in linkTypeNames falls back to the name registered for id 0,
        // so a link-type name is always appended.
        insert.Append(LinkTypeToString(fieldInsert.GetLinkType()));

        return insert.ToString();
    }

    /// <summary>
    /// Parses raw field text by wrapping it in a BookmarkCollection2 with a fresh FieldLink.
    /// Arguments 0, 1 and 2 become the program id, source path and source item, and any null
    /// argument becomes an empty string through the setters.
    /// </summary>
    internal static OleLinkInfo ParseField(string field)
    {
        OleLinkInfo state = new OleLinkInfo();

        BookmarkCollection2 dummyField = new BookmarkCollection2(field, new FieldLink());
        state.SetProgId(dummyField.GetArgument(0, true, true));
        state.SetSourcePath(dummyField.GetArgument(1, true, true));
        state.SetSourceItem(dummyField.GetArgument(2, true, true));
        state.SetAutoUpdate(dummyField.HasSwitch(StringTable.GetString(1247276471)));
        // A result of int.MinValue is treated as "no value", so updateType keeps its initial 0.
        int formateType = FormatHelper.ParseIntOrMin(dummyField.GetSwitchArgument(StringTable.GetString(1247189112), true));
        if (formateType != int.MinValue)
        {
            state.SetUpdateType(formateType);
        }
        state.SetLinkType(DetectLinkType(dummyField.GetSwitches()));

        return state;
    }

    /// <summary>
    /// Performs the same mapping as ParseField, but reads the properties of an existing FieldLink.
    /// The cast throws InvalidCastException when the boundary's field is of another type.
    /// </summary>
    internal static OleLinkInfo FromFieldLink(FieldBoundary node)
    {
        FieldLink oleField = (FieldLink)node.GetField();

        OleLinkInfo state = new OleLinkInfo();

        state.SetProgId(oleField.ProgId);
        state.SetSourcePath(oleField.SourceFullName);
        state.SetSourceItem(oleField.SourceItem);
        state.SetAutoUpdate(oleField.AutoUpdate);

        int formateType = FormatHelper.ParseIntOrMin(oleField.FormatUpdateType);

        if (formateType != int.MinValue)
        {
            state.SetUpdateType(formateType);
        }

        state.SetLinkType(DetectLinkType(oleField.GetParsedCode().GetSwitches()));

        return state;
    }

    /// <summary>
    /// Scans every switch and keeps the last one whose name is a link-type name, so when two such
    /// switches appear the later one wins. With none, the result is default(MarkerState), the value
    /// 0. The six names tested are exactly the six in linkTypeNames, so ParseLinkType always finds
    /// a match here.
    /// </summary>
    private static MarkerState DetectLinkType(ICollection<FieldSwitch> oleAttrs)
    {
        MarkerState linktype = default(MarkerState);

        foreach (FieldSwitch attributeName in oleAttrs)
        {
            string name = attributeName.GetName();
            if (name == StringTable.GetString(1247189111) ||
                name == StringTable.GetString(1247239786) ||
                name == StringTable.GetString(1247239777) ||
                name == StringTable.GetString(1247189121) ||
                name == StringTable.GetString(1247189139) ||
                name == StringTable.GetString(1247167700))
            {
                linktype = ParseLinkType(name);
            }
        }

        return linktype;
    }

    private static MarkerState ParseLinkType(string name)
    {
        return (MarkerState)linkTypeNames.GetIdOrDefault(name, 0);
    }

    private static string LinkTypeToString(MarkerState t)
    {
        return linkTypeNames.GetNameOrDefault((int)t, StringTable.GetString(1247239777));
    }

    internal string ProgId()
    {
        return progId;
    }

    private void SetProgId(string value)
    {
        progId = value ?? string.Empty;
    }

    internal string SourcePath()
    {
        return sourcePath;
    }

    private void SetSourcePath(string value)
    {
        sourcePath = value ?? string.Empty;
    }

    internal string SourceItem()
    {
        return sourceItem;
    }

    private void SetSourceItem(string value)
    {
        sourceItem = value ?? string.Empty;
    }

    internal bool AutoUpdate()
    {
        return autoUpdate;
    }

    private void SetAutoUpdate(bool value)
    {
        autoUpdate = value;
    }

    internal int UpdateType()
    {
        return updateType;
    }

    private void SetUpdateType(int value)
    {
        updateType = value;
    }

    internal MarkerState LinkType()
    {
        return linkType;
    }

    private void SetLinkType(MarkerState value)
    {
        linkType = value;
    }
}

#endregion

#region HexEncoder

internal sealed class HexEncoder : IByteTranscoder
{
    /// <summary>
    /// Indexed by a 4-bit nibble value from 0 to 15. The arithmetic in DecodeChars reverses this
    /// lookup.
    /// </summary>
    private static readonly byte[] encodingTable = {
                                          0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37,
                                          0x38, 0x39, 0x61, 0x62, 0x63, 0x64, 0x65, 0x66
                                      };

    public HexEncoder()
    {
    }

    /// <summary>
    /// Returns how big a block is an for this encoding.
    /// </summary>
    /// <returns>Block size as an integer.</returns>
    public int GetEncodedMaxCharCount()
    {
        return 2;
    }

    /// <summary>
    /// Encode the input data producing a hex output.
    /// </summary>
    /// <param name="input">The array containing the date to be encoded.</param>
    /// <param name="inOff">Start of the date within the array.</param>
    /// <param name="length">The number of bytes to be encoded.</param>
    /// <param name="output">Array to store the encoded data.</param>
    /// <param name="outOff">Start position within the out array.</param>
    /// <returns>The amount of output bytes.</returns>
    public int EncodeBytes(byte[] input, int inOff, int length, byte[] output, int outOff)
    {
        int first = 0;
        int next = 0;

        // Each input byte writes two output bytes: the table entry for its high nibble, then the
        // entry for its low nibble. For input 0xA7 the outputs are encodingTable[10] and then
        // encodingTable[7]. The output needs room for 2 × length bytes from outOff, and that count
        // is returned.
        while (first < length)
        {
            output[outOff + next] = encodingTable[(input[inOff] >> 4) & 0xF];
            output[outOff + next + 1] = encodingTable[input[inOff] & 0xF];
            inOff++;
            first++;
            next += 2;
        }

        return length * 2;
    }

    /// <summary>
    /// Returns how big a block is an for this decoding.
    /// </summary>
    /// <returns>Block size as an integer.</returns>
    public int GetDecodedMaxByteCount()
    {
        return 1;
    }

    /// <summary>
    /// Decode the hex encoded date producing a binary output.
    /// </summary>
    /// <param name="input">The array containing the encoded date.</param>
    /// <param name="inOff">Start of the encoded date within the array.</param>
    /// <param name="length">The number bytes in the encoded date.</param>
    /// <param name="output">Array to store the decoded date.</param>
    /// <param name="outOff">Start position within the out array.</param>
    /// <returns>The amount of output bytes.</returns>
    public int DecodeChars(byte[] input, int inOff, int length, byte[] output, int outOff)
    {
        // Only whole pairs are decoded, so an odd length leaves the last input byte unread. The
        // return value is the number of bytes written, length / 2.
        int p = length / 2;

        for (int i = 0; i < p; i++)
        {
            byte chr1 = input[inOff + (i * 2)];
            byte chr2 = input[inOff + (i * 2) + 1];

            // An input byte below 97 gives a nibble by subtracting 48; any other byte gives one by
            // subtracting 97 and adding 10. The high nibble must be stored before the low one is
            // added to it. For example, chr1 = 100 gives 13, shifted to 208, and chr2 = 52 then
            // adds 4, giving 212.
            if (chr1 < 97)
            {
                output[outOff] = (byte)((chr1 - 48) << 4);
            }
            else
            {
                output[outOff] = (byte)((chr1 - 97 + 10) << 4);
            }
            if (chr2 < 97)
            {
                output[outOff] += (byte)(chr2 - 48);
            }
            else
            {
                output[outOff] += (byte)(chr2 - 97 + 10);
            }
            outOff++;
        }

        return p;
    }
}
#endregion

#region ContainerNode

/// <summary>
/// A layout node that carries an optional Document2 beside its children. The base is constructed
/// with null.
/// </summary>
internal sealed class ContainerNode : LayoutNode
{
    private Document2 _inputTextAnalysis;

    public ContainerNode()
        : base(null)
    {
    }
    public Document2 GetContent()
    {
        return _inputTextAnalysis;
    }

    public void SetContent(Document2 value)
    {
        _inputTextAnalysis = value;
    }

    /// <summary>
    /// Wraps this node's content and every child's output inside one BeginGroup/EndGroup pair. The
    /// content is written first, and only when it is present and not empty, so an empty node still
    /// writes an empty group.
    /// </summary>
    public override void Accept(WriterVisitor writer)
    {
        writer.BeginGroup();
        if (GetContent() != null
            && !GetContent().IsEmpty())
        {
            writer.WriteContent(GetContent());
        }

        foreach (LayoutNode child in GetChildren())
        {
            child.Accept(writer);
        }

        writer.EndGroup();
    }

    /// <summary>
    /// Walks the tree in pre-order: the visitor sees this node before any child, and each child
    /// hands the same visitor on to its own children.
    /// </summary>
    public override void Accept(NodeVisitor4 visitor)
    {
        visitor.Visit(this);
        foreach (LayoutNode child in GetChildren())
        {
            child.Accept(visitor);
        }
    }
}

#endregion

#region CustomEncoderFallback

internal sealed class CustomEncoderFallback : System.Text.EncoderFallback
{
    /// <summary>
    /// Fixed at construction. MaxCharCount and every new fallback buffer are derived from it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string replacement;

    /// <summary>
    /// Every CreateFallbackBuffer call returns a new buffer built from the replacement, so encoders
    /// using this fallback do not share one.
    /// </summary>
    internal CustomEncoderFallback()
    {
        // Without an argument, the replacement is a fixed string taken from StringTable.
        SetReplacement(StringTable.GetString(1247271419));
    }

    internal CustomEncoderFallback(string sourceString)
    {
        this.SetReplacement(sourceString);
    }

    public string GetReplacement()
    {
        return replacement;
    }

    private void SetReplacement(string value)
    {
        replacement = value;
    }

    /// <summary>
    /// Tells encoders the most characters one fallback can substitute, which is the replacement's
    /// length. A three-character replacement gives 3.
    /// </summary>
    public override int MaxCharCount
    {
        get
        {
            return GetReplacement().Length;
        }
    }

    public override System.Text.EncoderFallbackBuffer CreateFallbackBuffer()
    {
        return new CharArrayFallbackBuffer(GetReplacement());
    }
}

#endregion
