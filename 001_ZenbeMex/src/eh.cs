/*
 * Declares two native callback delegates and contracts for loading math, attribute and revision
 * stores keyed by int, hashing, a block codec and a large table-state interface. It also declares
 * a struct of two native-sized bounds. The delegates carry UnmanagedFunctionPointer calling
 * conventions so they can be marshalled as native function pointers. The int-keyed stores define
 * no valid key range, so the caller's key choice decides what is read or written.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Math;

/// <summary>
/// Winapi selects the platform's default calling convention. A delegate handed to native code must
/// stay referenced from managed code for as long as native code may call it, or the garbage
/// collector can reclaim it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void NativeEnumCallback(umj context, geh item, int index, cso kind, int flags, nint data, nint userData);

internal interface IMathLoader
{
    OfficeMath LoadMath(byte[] data, LoadFormat format);
}

internal interface IAttributeStore
{
    object GetAttribute(int key);

    object GetFallback(int key);

    void SetAttribute(int key, object value);

    /// <summary>
    /// SortedList keeps entries ordered by BorderType key, so enumeration follows key order.
    /// Calling Add with a key already present throws.
    /// </summary>
    SortedList<BorderType, int> GetBorderMap();
}

internal interface IIndexedLookup
{
    object Lookup(int index);
}

internal interface IRevisionAccessor2
{
    object GetRevision(int key);

    object GetRevisionForView(int key, RevisionsView view);

    object GetRevisionDate(int key);

    object GetRevisionId(int key);

    void SetRevision(int key, object value);

    void RemoveRevision(int key);

    void ClearRevisions();
}

internal interface IKeyed
{
    int ComputeHash(IEqualityComparer comparer);

    int ComputeHashDefault();

    string GetKeyText();
}

internal interface IRequestHandler
{
    void Handle(Bitmap2 bitmap);
}

/// <summary>
/// The array-returning methods hand back arrays. The Into variants write into a caller-supplied
/// output array starting at outputOffset and return an int.
/// </summary>
internal interface IBlockCodec
{
    string GetAlgorithmName();

    void Configure(bool forEncoding, ICipherParameters2 parameters);

    int GetBlockSize();

    int GetOutputSize(int length);

    int ComputeSize(int length);

    byte[] EncodeByte(byte value);

    int EncodeByteInto(byte value, byte[] output, int outputOffset);

    byte[] EncodeBytes(byte[] input);

    byte[] EncodeRange(byte[] input, int offset, int count);

    int EncodeInto(byte[] input, byte[] output, int outputOffset);

    int EncodeRangeInto(byte[] input, int offset, int count, byte[] output, int outputOffset);

    byte[] Finish();

    byte[] DecodeBytes(byte[] input);

    byte[] DecodeRange(byte[] input, int offset, int count);

    int EncodeFrom(byte[] output, int outputOffset);

    int DecodeInto(byte[] input, byte[] output, int outputOffset);

    int DecodeRangeInto(byte[] input, int offset, int count, byte[] output, int outputOffset);

    void Reset();
}

internal struct BoundsPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint End;
}

/// <summary>
/// Cdecl makes the caller clean the stack. As with any marshalled delegate, keep it referenced
/// while native code holds the pointer.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate void NativeDrawCallback(int x, int y, int width, int height, nint data);

internal interface ITableState
{
    BodyProvider GetOwner();

    void SetOwner(IFlushable owner);

    void Reset();

    CharacterClass[] GetRows();

    int[] GetColumnWidths();

    void Normalize();

    int GetRowCount();

    bool IsMerged();

    int GetColumnCount();

    int GetSpan();

    short[] GetBorders();

    bool HasShading();

    bool IsHeader();

    bool IsFixed();

    bool IsVisible();

    bool IsLocked();

    void SetAutoFit(bool autoFit);

    IStreamFactory GetCellFormat();

    /// <summary>
    /// Row and column are shorts, so an int index must be cast; in unchecked code, 40000 wraps to
    /// -25536 rather than failing.
    /// </summary>
    void ReportError(short row, short column, string message, Exception error);

    void SetPosition(short row, short column);

    void Validate();

    IByteSource GetBorderOptions();

    short GetIndent();

    bool HasBorders();
}
