/*
 * Declares small, separate contracts: a color visitor, a start/stop/reset lifecycle, a cursor
 * moved by index, delta or path, and grid lookups by row and column. It also declares token and
 * handle codecs over SegmentWriter and binding descriptions whose detailed form adds a value.
 */
using System;
using System.Numerics;

internal interface IVisitor
{
    void Accept(ColorValue color);
}

internal interface ILifecycle
{
    void Start();

    void Stop();

    void Reset();
}

internal interface ICursor
{
    GraphicsState GetCurrent();

    void SetIndex(int index);

    void MoveBy(int delta);

    void SetPosition(BezierPath path);

    void Advance();
}

internal interface IResolver2
{
    IChecksumBuffer Resolve(ByteSource6 source);
}

internal interface IWeighted
{
    void SetWeight(IWriter writer);

    int GetWeight();
}

internal interface IGrid : IIntegerRegister
{
    int GetRows();

    int GetColumns();

    EdgeSide GetCell(int row, int column);
}

/// <summary>
/// Listing IIntegerRegister again is legal and changes nothing, since IGrid already inherits it.
/// </summary>
internal interface IGridTransformer : IGrid, IIntegerRegister
{
    seq MergeCells(int row, int column, int span, EdgeSide side, int start, int end, seq current);
}

internal interface IPayloadProvider
{
    byte[] GetPayload();
}

internal interface ITokenCodec
{
    SegmentWriter Decode(byte[] data);

    bool Contains(SegmentWriter writer);
}

internal interface IHandleStore
{
    SegmentWriter GetHandle();

    byte[] Serialize(SegmentWriter writer);

    long GetLength();
}

internal interface IBindingInfo
{
    Type GetSourceType();

    Type GetTargetType();

    object GetSource();

    object GetTarget();

    bool IsBound();
}

/// <summary>
/// Adds a value and a HasValue check on top of the source, target and bound state from
/// IBindingInfo.
/// </summary>
internal interface IBindingDetails : IBindingInfo
{
    object GetValue();

    bool HasValue();
}
