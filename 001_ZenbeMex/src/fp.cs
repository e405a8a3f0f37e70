/*
 * Declares data and seekable stream sources, a suspend/resume contract with a listener, a geometry
 * contract over System.Drawing float rectangles and points, layout calculators, block and record
 * sources, a number formatter and small int structs. IGeometry.Attach and
 * ISuspendListener.Subscribe both take an ISuspendable. The structs have no constructors, so every
 * field starts at zero until set.
 */
using System;
using System.Numerics;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ZenbeMex;

internal interface IDataProvider
{
    Asn1Object GetDataHandle();
}

internal interface ISeekableSource : IDataProvider
{
    Stream OpenRead();

    Stream OpenWrite();

    int GetLength();
}

internal interface ISuspendable
{
    void Suspend();

    void Resume();
}

internal interface ISuspendListener
{
    void Subscribe(ISuspendable target);
}

internal interface IGeometry
{
    RectangleF Intersect(RectangleF rectangle);

    /// <summary>
    /// Returns void, so callers see any transformed points only through the array they pass in or
    /// through other shared state.
    /// </summary>
    void Transform(PointF[] points);

    PointF Offset(PointF point);

    AffineMatrix GetPath();

    void Attach(ISuspendable target);
}

internal interface ILayoutCalculator
{
    ComplexContainer Layout(RectangleF bounds, IEnumerable<EntryNodeValue> entries, IDiffer differ);

    /// <summary>
    /// Takes the same three inputs as Layout but reports success as a bool; read result only when
    /// it returns true.
    /// </summary>
    bool TryLayout(RectangleF bounds, IEnumerable<EntryNodeValue> entries, IDiffer differ, out ComplexContainer result);

    Inline2 Measure(Paragraph4 paragraph);

    TrackedItemCollection Describe(Paragraph4 paragraph);

    TextSize Inspect(Paragraph4 paragraph);
}

internal struct IntPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int First;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Second;
}

internal interface IBlockWriter
{
    void WriteBlock(pi block);

    /// <summary>
    /// The argument is a three-level jagged array, so each inner level may have its own length or
    /// be null.
    /// </summary>
    bool TryWriteBlock(byte[][][] blocks);
}

internal interface IRecordSource
{
    int GetRecordCount();

    CryptoContext GetRecord();
}

internal interface INumberFormatter
{
    void SetDigits(int digits);

    bool IsSeparator(char value);

    int ParseDigits(int value);

    NumberStyle SetStyle(NumberStyle style);
}

internal interface IParameterSource
{
    PropertyBag4 GetParameters();
}

/// <summary>
/// Nothing here requires Left to be below Right or Top below Bottom, so callers must order the
/// edges themselves.
/// </summary>
internal struct IntRectangle
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Bottom;
}

internal struct NativeCursorInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Id;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Data;
}
