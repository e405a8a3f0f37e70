/*
 * Declares shared constant tables and internal contracts for drawables, clipping, byte
 * transformation, stream reading and entity description, plus enums for output modes, anchor
 * positions and storage kinds. Nothing here implements behaviour; implementers supply it. A
 * COM-imported enumerator maps native Next, Skip, Reset and Clone calls onto managed signatures
 * that hand back raw HRESULTs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.FileFormats.Ifc;

// ReSharper disable all

internal static class ConstantTables
{
    /// <summary>
    /// Readonly fixes only the array references; elements of every table stay writable by code in
    /// the assembly.
    /// </summary>
    public static readonly double[] DoubleTableA;

    public static readonly double[] DoubleTableB;

    public static readonly byte[] ByteTableA;

    /// <summary>
    /// Each row is its own array, so rows may differ in length or be null.
    /// </summary>
    public static readonly byte[][] ByteJaggedTable;

    public static readonly byte[] ByteTableB;

    public static readonly sbyte[][] SByteJaggedTable;

    public static readonly sbyte[] SByteTable;

    public static readonly byte[] ByteTableC;

    public static readonly byte[] ByteTableD;

    public static readonly short[] ShortTable;

    /// <summary>
    /// Rectangular, unlike the jagged tables, so every row has the same length.
    /// </summary>
    public static readonly short[,] ShortGridTable;
}

internal interface IStatefulComponent
{
    bool IsReady();
    void Reset();
}

internal interface IDrawableFactory :
    DrawableBase
{
    ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ContextOptions options, ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties);
}

internal interface IResultProvider
{
    IMetadataReader CreateResult(bool flag);
    IIgesDrawableSource2 GetStatus();
}

internal abstract class ProcessorBase2
{
    /// <summary>
    /// Every concrete subclass must override this.
    /// </summary>
    public abstract void Process(Element5 element, bool flag, IRenderState state);
}

[StringValue]
internal enum OutputMode
{
    /// <summary>
    /// Zero is the default for an unassigned OutputMode field, so it reads as None.
    /// </summary>
    None = 0,
    FirstMode = 1,
    SecondMode = 2,
    ThirdMode = 3
}

internal interface IClippable :
    System.IDisposable
{
    bool IsOpen();
    void Clip(int[] values, ZenviNor.Rectangle rectangle);
    void Clip(long[] values, ZenviNor.Rectangle rectangle);
}

public enum AnchorPosition
{
    Center = 0,
    Inset = 1,
    Outset = 2,
    Left = 3,
    Right = 4
}

internal interface IPlacedEntity :
    IIfcCoordinate,
    IProfileDefinition,
    ZenviNor.FileFormats.Ifc.IIfcEntity,
    ZenviNor.IDrawingEntity
{
    double Width();
    double Height();
}

/// <summary>
/// Only the first value is explicit; the rest count up from it: StgStorage 1, StgStream 2,
/// StgLockbytes 3, StgProperty 4, StgRoot 5.
/// </summary>
internal enum StorageType
{
	/// <summary>Invalid</summary>
	StgInvalid = 0,

	/// <summary>Storage</summary>
	StgStorage,

	/// <summary>Stream</summary>
	StgStream,

	/// <summary>LockBytes</summary>
	StgLockbytes,

	/// <summary>Property</summary>
	StgProperty,

	/// <summary>Root</summary>
	StgRoot
}

internal interface IEntityIdProvider
{
    ZenviNor.FileFormats.Ifc.IfcCollection<long> GetIds();
}

internal interface IByteTransformer
{
    int Size();
    long Offset();
    System.Collections.Generic.IList<byte> Transform(System.Collections.Generic.IList<byte> data);
}

[StringValue]
internal interface IStreamReader
{
    bool CanRead(ZenviNor.StreamContainer container);
    ContainerSegment Read(ZenviNor.StreamContainer container);
}

/// <summary>
/// Method order must stay as written, since COM binds each method by vtable slot after the three
/// IUnknown methods.
/// </summary>
[ComImport]
[Guid("00000105-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IStatEnumerator
{
    /// <summary>
    /// PreserveSig returns the HRESULT instead of throwing, so callers must check it;
    /// SizeParamIndex 0 sizes items by count.
    /// </summary>
    [PreserveSig]
    int Next([In] uint count, [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] NativeHandleEntry[] items, [Out][MarshalAs(UnmanagedType.LPArray)] uint[] fetched);

    [PreserveSig]
    int Skip([In] uint count);

    [PreserveSig]
    int Reset();

    [PreserveSig]
    int Clone([MarshalAs(UnmanagedType.Interface)] out IStatEnumerator enumerator);
}

internal interface IEntityDescriptor :
    IIfcKeyed,
    IGeometricItem,
    IIfcCollectionOwner,
    ZenviNor.FileFormats.Ifc.IIfcEntity,
    ZenviNor.IDrawingEntity
{
    IIfcSizedEntity GetInfo();
    string GetName();
}
