/*
 * Declares internal contracts for an XML-like node tree, byte, hash and stream codecs,
 * document-loading callbacks and integer ranges, along with fixed-layout structs. The node
 * contracts form a hierarchy: INode holds the core tree operations, and INodeNames, INodeValues,
 * INodeBuilder and IElementNode each extend it, so implementing any of them also means
 * implementing all of INode. The explicit-layout structs pin every field to a byte offset.
 * PackedRecord and PackedRecordExtended each lay two different 16-byte views over the same storage
 * at offset 56, so a write through one view shows up in the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenbeMex.Fields;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using ZenbeMex.Shaping;
using ZenbeMex.Markup;

internal interface INameProvider2
{
    string GetName();
    string DisplayName();
}

/// <summary>
/// Getters and setters here pair by type, not by name. Header() returns the Attribute2 type that
/// SetFootnote accepts, and Descriptor() returns the EndnoteBlock type that SetEndnote accepts.
/// </summary>
internal interface IPropertyHolder
{
    Attribute2 Header();
    void SetFootnote(Attribute2 footnote);
    EndnoteBlock Descriptor();
    void SetEndnote(EndnoteBlock endnote);
    /// <summary>
    /// The attribute sits on the interface method itself. Reflection does not copy interface-member
    /// attributes onto implementing methods, so any code that looks for it must inspect this
    /// declaration.
    /// </summary>
    [ZenbeMex.XAttr.DisplayNameAttribute]
    BoundsInfo GetMarker();
}

internal interface IFactory
{
    CertificateChain Create(string name);
}

internal interface IConverter2
{
    EncryptionResult Convert(KeyParameter key, RandomSource3 random);
}

internal interface IRangeCounter
{
    bool IsInRange();
    int Minimum();
    int Maximum();
}

/// <summary>
/// Extends INode, so an implementer must also supply every tree operation declared there, not just
/// these four name accessors.
/// </summary>
internal interface INodeNames : INode
{
    string GetLocalName();
    string GetPrefix();
    string GetNamespace();
    string GetBaseUri();
}

internal interface INodeValues : INode
{
    string GetData();
    string GetTarget();
    void SetData(string data);
    string Extra();
    void SetTarget(string target);
}

/// <summary>
/// Most factory members return plain INode. AddDocument and CreateElementWithNamespace return
/// IElementNode, so callers can add or read attributes on the result without a cast.
/// </summary>
internal interface INodeBuilder : INode
{
    INode CreateComment(string text);
    INode CreateTextNode(string text);
    INode CreateCDataSection(string text);
    INode AddComment(string text);
    INode AddCdata(string text);
    INode CreateXmlDeclaration(string version, string encoding, string standalone);
    INode CreateDocumentType(string name, string publicId, string systemId, string internalSubset);
    INode CreateProcessingInstruction(string target, string data);
    IElementNode AddDocument(string name);
    IElementNode CreateElementWithNamespace(string name, string namespaceUri);
    INode CreateAttribute(string name, string value);
    INode CreateNamespacedAttribute(string name, string namespaceUri, string value);
    INode CreatePrefixedAttribute(string prefix, string localName, string namespaceUri, string value);
    IElementNode RootElement();
}

/// <summary>
/// Node kinds are reported through the framework's System.Xml.XmlNodeType enum rather than a local
/// one. Callers branch on those standard values.
/// </summary>
internal interface INode
{
    INode AppendChild(INode child);
    /// <summary>
    /// The attribute is looked up by local name plus namespace URI. Two attributes with the same
    /// local name in different namespaces therefore stay distinct.
    /// </summary>
    INode FindAttribute(string localName, string namespaceUri);
    System.Xml.XmlNodeType GetNodeType();
    string GetText();
    System.Collections.Generic.List<INode> GetChildren();
    System.Collections.Generic.List<INode> GetAttributes();
    INode GetParent();
    string GetName();
    void SetValue(string value);
    string GetValue();
    /// <summary>
    /// Returns object, so a caller needing the underlying node must cast to whatever type the
    /// implementation hands back.
    /// </summary>
    object GetRaw();
}

/// <summary>
/// Attributes go in as INode values through AddAttribute but come back as strings by name through
/// GetAttribute.
/// </summary>
internal interface IElementNode : INode
{
    void AddAttribute(INode attribute);
    string GetAttribute(string name);
    bool HasAttributes();
}

internal interface IStringCheck
{
    bool IsValid(string value);
    string Normalize(string value);
    string Escape(string value);
}

/// <summary>
/// Both Compute overloads write into a caller-supplied output array and return an int. They differ
/// only in whether a RandomSource3 is also passed in.
/// </summary>
internal interface IByteCodec
{
    int GetKeySize();
    byte[] Encode(byte[] data);
    int GetOutputSize();
    byte[] Decode(byte[] data);
    int Compute(byte[] first, byte[] second, byte[] output);
    int Compute(byte[] first, byte[] second, byte[] output, RandomSource3 random);
    void Generate(byte[] first, byte[] second, RandomSource3 random);
    int GetHeaderSize();
    int GetBlockSize();
}

/// <summary>
/// SetCallbacks takes the warning and loading callbacks in one call, so an implementation receives
/// both together.
/// </summary>
internal interface IDocumentOptions
{
    void SetCallbacks(IWarningCallback warningCallback, IDocumentLoadingCallback loadingCallback);
    void WarnFontSubstitution(string requestedFont, string substituteFont, string reason);
    void NotifyLoadProgress(double progress);
}

/// <summary>
/// Initialize takes a forEncryption flag and ICipherParameters. Those two arguments are the only
/// configuration this contract exposes before Transform is used.
/// </summary>
internal interface IHashSource
{
    string GetAlgorithmName();
    void Initialize(bool forEncryption, ICipherParameters parameters);
    int GetHashSize();
    /// <summary>
    /// Transform reads from input at inputOffset and writes into a caller-owned output array at
    /// outputOffset, returning an int.
    /// </summary>
    int Transform(byte[] input, int inputOffset, byte[] output, int outputOffset);
}

/// <summary>
/// Wrap and ProcessBlock both return a new byte array from a slice given by offset and length,
/// instead of writing into a caller buffer as IHashSource does.
/// </summary>
internal interface IStreamCodec2
{
    string AlgorithmName();
    void Init(bool forEncryption, ICipherParameters parameters);
    byte[] Wrap(byte[] input, int offset, int length);
    byte[] ProcessBlock(byte[] input, int offset, int length);
}

/// <summary>
/// Each field is placed at an explicit byte offset. Bytes 16 through 55 have no field but still
/// belong to the struct, which ends at 56 + 16 = 72 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct PackedRecord
{
    [FieldOffset(0)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ErrorCode3 Header;
    [FieldOffset(2)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public byte Kind;
    /// <summary>
    /// UnmanagedType.U1 marshals each bool as a single byte. This matches the one-byte steps
    /// between the flag offsets at 3 and at 12 to 15.
    /// </summary>
    [FieldOffset(3)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsLocked;
    [FieldOffset(4)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Left;
    [FieldOffset(6)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Top;
    [FieldOffset(8)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Right;
    [FieldOffset(10)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Bottom;
    [FieldOffset(12)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsVisible;
    [FieldOffset(13)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsEnabled;
    [FieldOffset(14)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsSelected;
    [FieldOffset(15)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsFocused;
    /// <summary>
    /// Bounds and Extent overlap at offset 56, so assigning one rewrites the other. ShortOctet
    /// exposes all eight shorts publicly, while ShortQuad exposes only its first, third, fifth and
    /// seventh.
    /// </summary>
    [FieldOffset(56)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ShortOctet Bounds;
    [FieldOffset(56)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ShortQuad Extent;
}

/// <summary>
/// Eight shorts in sequential order make 16 bytes. The second, fourth, sixth and eighth are
/// private; outside this struct they can be reached through the ShortOctet view that overlaps it.
/// </summary>
internal struct ShortQuad
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private short Second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Third;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private short Fourth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Fifth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private short Sixth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Seventh;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private short Eighth;
}

/// <summary>
/// ShortValue occupies bytes 0 and 1, and bytes 2 and 3 have no field. IntValue and BoolValue both
/// start at byte 4, so setting BoolValue changes one byte of IntValue, and reading BoolValue after
/// setting IntValue sees that byte.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct UnionValue
{
    [FieldOffset(0)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short ShortValue;
    [FieldOffset(4)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int IntValue;
    [FieldOffset(4)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool BoolValue;
}

/// <summary>
/// Eight public shorts in sequential order, 16 bytes in all, the same size as ShortQuad.
/// </summary>
internal struct ShortOctet
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Value8;
}

/// <summary>
/// The first 16 bytes match PackedRecord's offsets, but Left, Right and Bottom are ushort while Top
/// stays short. The same bits therefore read differently: a stored short of -1 reads back as 65535
/// through a ushort field.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct PackedRecordExtended
{
    [FieldOffset(0)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ErrorCode3 Header;
    [FieldOffset(2)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public byte Kind;
    [FieldOffset(3)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsLocked;
    [FieldOffset(4)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ushort Left;
    [FieldOffset(6)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Top;
    [FieldOffset(8)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ushort Right;
    [FieldOffset(10)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ushort Bottom;
    [FieldOffset(12)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsVisible;
    [FieldOffset(13)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsEnabled;
    [FieldOffset(14)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsSelected;
    [FieldOffset(15)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsFocused;
    /// <summary>
    /// IsHovered takes byte 16. The private Padding byte at 17 keeps Weight on the even offset 18.
    /// </summary>
    [FieldOffset(16)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] [MarshalAs(UnmanagedType.U1)] public bool IsHovered;
    [FieldOffset(17)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte Padding;
    [FieldOffset(18)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Weight;
    [FieldOffset(20)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public short Priority;
    /// <summary>
    /// Extent1 to Extent6 are six 4-byte ints filling 32 to 55 with no gap, ending exactly where
    /// Bounds starts. Bytes 22 through 31 have no field.
    /// </summary>
    [FieldOffset(32)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Extent1;
    [FieldOffset(36)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Extent2;
    [FieldOffset(40)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Extent3;
    [FieldOffset(44)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Extent4;
    [FieldOffset(48)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Extent5;
    [FieldOffset(52)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Extent6;
    [FieldOffset(56)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ShortOctet Bounds;
    [FieldOffset(56)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ShortQuad Extent;
}
