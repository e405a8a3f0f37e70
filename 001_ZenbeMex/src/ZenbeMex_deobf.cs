/*
 * Declares plain value types and interface contracts with no executable logic: every struct is a
 * bundle of fields and every interface only declares signatures. Several structs use explicit
 * field offsets so that fields of different types read and write the same bytes. The delegates
 * marked UnmanagedFunctionPointer describe callbacks that can be passed to native code as function
 * pointers. Many interfaces offer several overloads of one method name, and the compiler picks
 * among them by argument type. DebuggerBrowsable(Never) sits on every struct field and only hides
 * it from debugger windows.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// Value type: assigning a slot copies all six fields, so changing a copy leaves the stored slot
/// untouched. default(CacheSlot) has Start, Count and Version at 0 and Weight at 0.0. Start and
/// Count are independent ints, and the struct itself never checks them against each other.
/// </summary>
internal struct CacheSlot {
   /// <summary>
   /// DebuggerBrowsable(Never) hides the field from locals and watch windows only. It changes
   /// neither layout nor run-time behaviour, and it has the same meaning on every field below.
   /// </summary>
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public jy Entry;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Start;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Count;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public glx Source;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public double Weight;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Version;
}
/// <summary>
/// Width and Height are ints while OriginX, OriginY and Scale are doubles. Arithmetic that mixes
/// them promotes to double: Width 640 times Scale 0.5 gives 320.0, which needs an explicit cast to
/// become an int again.
/// </summary>
internal struct RenderState3 {
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public jy Target;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Width;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Height;
   /// <summary>
   /// nint is pointer-sized: 4 bytes in a 32-bit process and 8 in a 64-bit one. This changes the
   /// struct's size between the two.
   /// </summary>
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public nint Buffer;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public double OriginX;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public double OriginY;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public double Scale;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Mode;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public lp Palette;
}
/// <summary>
/// Value type with four pointer-sized fields (Pointer, Parent, Context, Tag). In
/// default(LayoutRecord2) these are 0, IsActive is false, and Kind, Count, Left, Top and Depth are
/// 0.
/// </summary>
internal struct LayoutRecord2 {
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Kind;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public nint Pointer;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public bool IsActive;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public nint Parent;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Count;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public cxa Brush;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public nint Context;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Left;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Top;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Depth;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public gkf Frame;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public NativeCursorInfo Border;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public nint Tag;
}
/// <summary>
/// Edges are declared in the order Top, Right, Bottom, Left, unlike Rect, which declares Left, Top,
/// Right, Bottom. Mapping one struct to the other has to go by field name, not by declaration
/// order.
/// </summary>
internal struct MarginSet {
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Top;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Right;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Bottom;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Left;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Gap;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Spacing;
}
/// <summary>
/// Edges is embedded by value, so every DeviceInfo carries the full 32-byte EdgeBytes block inline.
/// Copying a DeviceInfo copies that block too.
/// </summary>
internal struct DeviceInfo {
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Major;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Minor;
   /// <summary>
   /// Flags and Mask are uint, so right shifts fill with zeros: 0x80000000u &gt;&gt; 31 is 1,
   /// whereas the same bits as an int shifted by 31 give -1.
   /// </summary>
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public uint Flags;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public uint Mask;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public nint Handle;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public int Size;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public DeviceInfo.EdgeBytes Edges;
   /// <summary>
   /// Explicit layout puts First at byte 0 and Last at byte 31, so the struct spans 32 bytes. Bytes
   /// 1 to 30 have no named field and can be reached only through unsafe pointers or a span over
   /// the struct.
   /// </summary>
   [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
   internal struct EdgeBytes {
      [System.Runtime.InteropServices.FieldOffset(0)]
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public byte First;
      [System.Runtime.InteropServices.FieldOffset(31)]
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public byte Last;
   }
}
/// <summary>
/// The call passes the destination position (offset) apart from the source slice (buffer, index,
/// count). By the usual .NET convention, index 4 with count 8 names buffer elements 4 through 11.
/// </summary>
internal interface IBlockWriter2 {
   void WriteBlock(int offset, byte[] buffer, int index, int count);
}
/// <summary>
/// Inherits INode. Combine returns an INodeLink, while Attach returns nothing, so only Combine
/// gives the caller a value to keep.
/// </summary>
internal interface INodeLink : INode {
   INodeLink Combine(INodeLink other);
   void Attach(INodeLink other);
}
/// <summary>
/// value is typed object, so a value-type argument such as an int code payload is boxed on every
/// Dispatch call.
/// </summary>
internal interface IDispatcher {
   void Dispatch(BorderStyleTarget target, int code, object value);
}
/// <summary>
/// Three overloads share one name. The compiler picks by argument count and type: (int, int,
/// string) selects the first, (int, string) the second, and no arguments the third.
/// </summary>
internal interface ILogSink {
   void Report(int code, int line, string message);
   void Report(int code, string message);
   void Report();
}
/// <summary>
/// Scale and Translate are overloaded on a float versus an int second argument. Overload resolution
/// decides which one runs: Scale(t, 2) binds to the int level overload, Scale(t, 2f) to the float
/// factor overload, and Scale(t) to the single-argument form.
/// </summary>
internal interface IVectorMath {
   Tensor<float> Scale(Tensor<float> input, float factor);
   Tensor<float> Scale(Tensor<float> input);
   Tensor<float> Scale(Tensor<float> input, int level);
   Tensor<float> Translate(Tensor<float> input);
   Tensor<float> Negate(Tensor<float> input);
   Tensor<float> Normalize(Tensor<float> input);
   Tensor<float> Invert(Tensor<float> input);
   Tensor<float> Translate(Tensor<float> input, int level);
   Tensor<float> Abs(Tensor<float> input);
   Tensor<float> Floor(Tensor<float> input);
   Tensor<float> Round(Tensor<float> input);
}
/// <summary>
/// Most members share the name Apply and differ only in parameter types and count. Apply(w, h) with
/// two ints and Apply(w, h, sx, sy) with two extra doubles are separate overloads.
/// </summary>
internal interface IFilterPipeline {
   ICalculator<float> Apply(Tensor<float> source, Tensor<float> target, Tensor<float> mask);
   ICalculator<float> Apply(IVectorTransform2 transform);
   /// <summary>
   /// T appears in no parameter, so the compiler cannot infer it. Callers must name it, as in
   /// Apply&lt;int&gt;(8), and the struct constraint rejects reference types such as string.
   /// </summary>
   IListCalculator<T> Apply<T>(int size) where T : struct;
   IListCalculator<float> Apply(Tensor<float> source);
   ICalculator<float> Apply(IMatrix<float> matrix, Tensor<float> source, int left, int top, int width, int height);
   IListCalculator<float> Apply(IGradient gradient, int size);
   ICalculator<float> Apply(Tensor<float> source, Tensor<float> target);
   ICalculator<float> Apply(Tensor<float> source, int size);
   /// <summary>
   /// Two trailing bools sit side by side. Named arguments such as flipY: true stop a call site
   /// from swapping them without notice.
   /// </summary>
   ICalculator<float> Apply(Tensor<float> source, Tensor<float> target, Tensor<float> mask, IVectorTransform2 sourceTransform, IVectorTransform2 targetTransform, bool flipX, bool flipY);
   ICalculator<T> Create<T>() where T : struct;
   ICalculator<float> Apply(int width, int height, double scaleX, double scaleY);
   /// <summary>
   /// Blend has exactly the parameter list of the seven-argument Apply overload above. Only the
   /// method name tells the two apart.
   /// </summary>
   ICalculator<float> Blend(Tensor<float> source, Tensor<float> target, Tensor<float> mask, IVectorTransform2 sourceTransform, IVectorTransform2 targetTransform, bool flipX, bool flipY);
   ICalculator<float> Apply(int width, int height);
   ICalculator<float> Apply(Tensor<float> source, Tensor<float> target, Tensor<float> mask, IVectorTransform2 transform, bool flipX, bool flipY);
   ICalculator<float> Apply();
}
/// <summary>
/// The first two Transform overloads differ only by the IBindingDetails[] arguments parameter. The
/// third takes and returns IBindingInfo instead.
/// </summary>
internal interface ITokenRewriter {
   IBindingDetails Transform(IBindingDetails details, string name, IBindingDetails[] arguments, EvaluationContext context);
   IBindingDetails Transform(IBindingDetails details, string name, EvaluationContext context);
   IBindingInfo Transform(IBindingInfo info, EvaluationContext context);
   IBindingInfo Retarget(IBindingInfo info, EvaluationContext context);
   IBindingInfo Resolve(IBindingInfo info, EvaluationContext context);
}
/// <summary>
/// Marshals the delegate as a native function pointer using the platform's default calling
/// convention; on 32-bit Windows that is stdcall. Native code calls through the pointer, and the
/// delegate instance must stay referenced from managed code while the pointer is held, or the
/// garbage collector may reclaim it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void FillCallback(int code, dfx first, dfx second, int count, nint data, nint userData);
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void ItemEnumProc(dah source, cm item, int index, gnj kind, int count, nint data, nint userData);
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void ItemCallback(dah source, cm item, int index, gnj kind, int count, nint data, nint userData);
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void RowEnumProc(dcx source, fg row, int index, gpc kind, int count, nint data, nint userData);
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void RowCallback(dcx source, fg row, int index, gpc kind, int count, nint data, nint userData);
/// <summary>
/// Keys are int and values are object, so storing an int or double boxes it, and reading it back
/// needs a cast that throws InvalidCastException on a type mismatch.
/// </summary>
internal interface IValueCache {
   object Item(int key);
   object Peek(int key);
   object Fetch(int key);
   void Store(int key, object value);
   void Reset();
}
internal interface IFieldVisitor {
   bool VisitFieldChar(ZenbeMex.Fields.FieldChar fieldChar);
}
/// <summary>
/// A 16-byte block in which every field below starts inside the same bytes. Writing any field
/// changes the overlapping fields, and which bytes hold the low half of a wider value depends on
/// the CPU's byte order.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct PrimitiveUnion {
   /// <summary>
   /// Byte0 to Byte15 name offsets 0 to 15 one byte each and together cover the whole block.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte0;
   [FieldOffset(1)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte1;
   [FieldOffset(2)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte2;
   [FieldOffset(3)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte3;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte4;
   [FieldOffset(5)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte5;
   [FieldOffset(6)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte6;
   [FieldOffset(7)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte7;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte8;
   [FieldOffset(9)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte9;
   [FieldOffset(10)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte10;
   [FieldOffset(11)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte11;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte12;
   [FieldOffset(13)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte13;
   [FieldOffset(14)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte14;
   [FieldOffset(15)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal byte Byte15;

   /// <summary>
   /// Each SByte shares its byte with the matching Byte. Setting Byte0 to 0xFF makes SByte0 read
   /// -1.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte0;
   [FieldOffset(1)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte1;
   [FieldOffset(2)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte2;
   [FieldOffset(3)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte3;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte4;
   [FieldOffset(5)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte5;
   [FieldOffset(6)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte6;
   [FieldOffset(7)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte7;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte8;
   [FieldOffset(9)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte9;
   [FieldOffset(10)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte10;
   [FieldOffset(11)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte11;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte12;
   [FieldOffset(13)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte13;
   [FieldOffset(14)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte14;
   [FieldOffset(15)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal sbyte SByte15;

   /// <summary>
   /// Each UShort covers two bytes at an even offset. On a little-endian machine, setting UShort1
   /// to 0x1234 sets Byte2 to 0x34 and Byte3 to 0x12.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort0;
   [FieldOffset(2)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort1;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort2;
   [FieldOffset(6)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort3;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort4;
   [FieldOffset(10)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort5;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort6;
   [FieldOffset(14)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ushort UShort7;

   /// <summary>
   /// Short fields share bits with the UShort fields at the same offset: UShort0 = 65535 reads back
   /// as Short0 = -1.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short0;
   [FieldOffset(2)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short1;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short2;
   [FieldOffset(6)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short3;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short4;
   [FieldOffset(10)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short5;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short6;
   [FieldOffset(14)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Short7;

   /// <summary>
   /// Each UInt covers four bytes. UInt1 overlaps UShort2, UShort3 and Byte4 to Byte7.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal uint UInt0;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal uint UInt1;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal uint UInt2;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal uint UInt3;

   /// <summary>
   /// Int fields mirror the UInt fields bit for bit: UInt0 = 0xFFFFFFFF reads as Int0 = -1.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Int0;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Int1;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Int2;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Int3;

   /// <summary>
   /// The two ulongs split the block into halves. ULong0 spans Int0 and Int1, so writing it
   /// overwrites both.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ulong ULong0;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ulong ULong1;

   /// <summary>
   /// Long fields reinterpret the ULong fields as signed values with identical bits.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal long Long0;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal long Long1;

   /// <summary>
   /// Float fields share bits with the Int fields at the same offset. Under IEEE 754, Float0 = 1.0f
   /// leaves Int0 = 0x3F800000.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal float Float0;
   [FieldOffset(4)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal float Float1;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal float Float2;
   [FieldOffset(12)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal float Float3;

   /// <summary>
   /// Double0 overlaps Float0 and Float1. Double0 = 1.0 makes ULong0 read 0x3FF0000000000000 under
   /// IEEE 754.
   /// </summary>
   [FieldOffset(0)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Double0;
   [FieldOffset(8)]
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal double Double1;
}
/// <summary>
/// Rank is nullable, so a default ColumnInfo has Rank null, which stays distinct from a Rank of 0.
/// Start, End and Step default to 0.
/// </summary>
internal struct ColumnInfo {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal System.Nullable<int> Rank;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Start;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int End;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Step;
}
internal interface IRouteResolver {
   IFrameProvider Resolve(ByteItem item, ComponentReader reader);
}
/// <summary>
/// Extends IEnumerable&lt;T&gt;, so any implementation works with foreach and LINQ as well as
/// through Push and TryPop.
/// </summary>
internal interface IStack<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable {
   void Push(T item);
   /// <summary>
   /// MaybeNullWhen(false) marks item as possibly default when the method returns false. Callers
   /// must test the return value before using item.
   /// </summary>
   bool TryPop([MaybeNullWhen(false)] out T item);
   bool IsEmpty();
   int Size();
   int GetCountSafe(object source);
}
/// <summary>
/// Dx and Dy are float, so a value such as 0.1 is stored only to about seven significant digits.
/// </summary>
internal struct Offset {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] public float Dx;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] public float Dy;
}
internal interface IRecordSink {
   void Accept(AffineMatrix matrix);
}
/// <summary>
/// Takes and returns a plain string. The declaration itself fixes nothing about null or empty
/// input.
/// </summary>
internal interface ITextEscaper {
   string Escape(string text);
}
internal interface IStringNormalizer {
   string Normalize(string text);
}
internal interface IKeyLocator {
   FormulaBase Locate(string key);
}
/// <summary>
/// Inherits ITableState. Configure has eleven overloads picked by argument type, and the
/// parameterless Configure() is a getter returning IDigestSource. If more than one parameter type
/// accepts null, a bare Configure(null) fails to compile as ambiguous unless cast to one type.
/// </summary>
internal interface IDocumentConfig : ITableState {
   void Configure(pod value);
   IDigestSource Configure();
   System.Collections.Generic.IList<KeyedCipherBase2> GetItems();
   bool IsEnabled();
   /// <summary>
   /// Returns the same IDictionary&lt;int, byte[]&gt; type that the matching Configure overload
   /// accepts.
   /// </summary>
   System.Collections.Generic.IDictionary<int, byte[]> GetBlobMap();
   System.Collections.Generic.IList<int> GetIndexList();
   void Configure(CharacterClass value);
   void Configure(IDigestSource source);
   void Configure(byte[] data);
   void Configure(int value);
   void Configure(IDigest2 digest);
   void Configure(System.Collections.Generic.IDictionary<int, byte[]> blobs);
   void Configure(System.Collections.Generic.IList<soy> entries);
   IBlobStore GetHeader();
   IDigestPair GetFooter();
   ITokenValidator GetBorder();
   IPredicate GetShading();
   IRegionProvider GetFrame();
   /// <summary>
   /// GetEntries returns IList&lt;soy&gt;, the same element type as the Configure(IList&lt;soy&gt;)
   /// overload takes.
   /// </summary>
   System.Collections.Generic.IList<soy> GetEntries();
   void Configure(lue value);
}
/// <summary>
/// Write, Flush and Close each have overloads chosen by argument type. Write(Stream), Flush(Stream)
/// and Close(Stream) accept any System.IO.Stream subclass.
/// </summary>
internal interface IStreamBuffer {
   void Write(IChunkStore store);
   void Write();
   void Write(CipherSuiteResult result);
   void Write(EncryptionSource source);
   bool IsOpen();
   byte[] ReadBytes();
   void Flush();
   void Write(System.IO.Stream stream);
   /// <summary>
   /// ReadShorts returns short[] while ReadBytes returns byte[]. These are two separate reads, not
   /// two views of one array.
   /// </summary>
   short[] ReadShorts();
   void Close();
   void Flush(CipherSuiteResult result);
   void Flush(EncryptionSource source);
   void Flush(System.IO.Stream stream);
   void Close(System.IO.Stream stream);
   bool IsDirty();
   ByteCursor GetInfo();
}
/// <summary>
/// ReadChunk is overloaded: one form takes only an int index, the other a name plus a buffer and
/// offset. WriteChunk shares the name-buffer-offset shape and also returns byte[].
/// </summary>
internal interface IChunkStore {
   BodyProvider GetBody();
   IByteSource2 GetTrailer();
   KeyMaterial3 GetOptions();
   bool IsValid();
   CharacterClass[] GetChildren();
   CharacterClass GetFirstChild();
   CharacterClass GetLastChild();
   CharacterClass GetParent();
   IDigestSource GetAttributes();
   IDigestSource GetExtras();
   object GetOwner();
   void SetBody(object body);
   byte[] ReadChunk(int index);
   byte[] ReadChunk(string name, byte[] buffer, int offset);
   byte[] WriteChunk(string name, byte[] buffer, int offset);
}
/// <summary>
/// Every member takes an int id first. Overloads of Open and OpenShared then differ by a second
/// argument type, so Open(5, null) compiles only if exactly one of those types accepts null, or
/// with a cast.
/// </summary>
internal interface IStreamFactory {
   IStreamBuffer Open(int id);
   IStreamBuffer Open(int id, ITokenValidator validator);
   IStreamBuffer Open(int id, SeriesRef series);
   IStreamBuffer OpenShared(int id, ITokenValidator validator);
   IStreamBuffer OpenShared(int id, SeriesRef series);
   IStreamBuffer OpenShared(int id);
   IStreamBuffer Create(int id);
   IStreamBuffer Open(int id, Identifier identifier);
   IStreamBuffer Reserve(int id);
   IStreamBuffer OpenShared(int id, Identifier identifier);
   IStreamBuffer Open(int id, IBlobStore store, ITokenValidator validator);
   IStreamBuffer Open(int id, fir source, SeriesRef series, Identifier identifier);
   IStreamBuffer Attach(int id);
   IStreamBuffer Open(int id, IDigestPair digests, IPredicate filter);
   IStreamBuffer Open(int id, KeyMaterial4 key);
}
/// <summary>
/// Inherits ISelectionHolder and returns an array, so one input value can yield zero, one or many
/// results.
/// </summary>
internal interface IItemExpander : ISelectionHolder {
   BigNumber2[] ExpandItems(BigNumber2 value);
}
/// <summary>
/// All five members are get-only properties, so this view exposes no setters.
/// </summary>
internal interface IStoryView {
   ZenbeMex.StoryType StoryType { get; }
   ZenbeMex.Paragraph FirstParagraph { get; }
   ZenbeMex.Paragraph LastParagraph { get; }
   ZenbeMex.ParagraphCollection Paragraphs { get; }
   ZenbeMex.Tables.TableCollection Tables { get; }
}
/// <summary>
/// Link takes a Node and returns a Node; Current takes nothing. GetContainer returns the narrower
/// CompositeNode type.
/// </summary>
internal interface INodeNavigator {
   ZenbeMex.Node Link(ZenbeMex.Node node);
   ZenbeMex.Node Current();
   ZenbeMex.CompositeNode GetContainer();
}
internal interface INamed2 {
   string Name { get; set; }
}
internal interface IStyleApplier2 {
   void Apply(SourceDocument document);
}
/// <summary>
/// The two Resolve overloads run in opposite directions: one takes an int index and returns an mdy,
/// the other takes an mdy and returns an int.
/// </summary>
internal interface IReverseMap {
   mdy Resolve(int index);
   int Resolve(mdy value);
}
/// <summary>
/// Inherits IDisposable, so implementations can be used in a using statement. GetHandle returns a
/// pointer-sized nint.
/// </summary>
internal interface IHandleHolder2 : System.IDisposable {
   nint GetHandle();
}
/// <summary>
/// Two Matches overloads return bool. The third, taking a SlotIndex, returns a CacheRecord, so the
/// result type depends on the argument type.
/// </summary>
internal interface IMatcher2 {
   bool Matches(CacheRecord record, CellBox box);
   bool Matches(CacheRecord record);
   CacheRecord Matches(SlotIndex slot);
}
/// <summary>
/// TransformBlock takes separate input and output offsets, so input and output may be different
/// arrays or different regions of one array. TransformByte handles one byte at a time.
/// </summary>
internal interface IBlockTransform {
   string Describe();
   void Describe(bool forEncryption, ICipherParameters2 parameters);
   byte TransformByte(byte input);
   /// <summary>
   /// By the usual .NET convention, length counts bytes from inputOffset: inputOffset 16 with
   /// length 32 covers input elements 16 through 47.
   /// </summary>
   void TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);
   void Reset();
}
/// <summary>
/// Bounds and clip are each exposed as a get/set method pair over TrackedRevision. Invalidate takes
/// no arguments.
/// </summary>
internal interface IViewport {
   TrackedRevision GetBounds();
   void SetBounds(TrackedRevision bounds);
   TrackedRevision GetClip();
   void SetClip(TrackedRevision clip);
   void Invalidate();
}
/// <summary>
/// Items are keyed by int and held as object. GetItem has a second overload taking a RevisionsView.
/// </summary>
internal interface IItemStore {
   object GetItem(int key);
   object GetItem(int key, ZenbeMex.RevisionsView view);
   object GetProperty(int key);
   void SetItem(int key, object value);
   void RemoveItem(int key);
   void ClearItems();
}
/// <summary>
/// Inherits every IItemStore member and adds paragraph and document access. GetRuns and
/// ResolveParagraph return the same PropertyBag4 type that SetParagraph accepts.
/// </summary>
internal interface IParagraphHost : IItemStore {
   ZenbeMex.Paragraph GetParagraph();
   ZenbeMex.DocumentBase GetDocument();
   PropertyBag4 ResolveParagraph(ContentKey key);
   PropertyBag4 GetRuns();
   void SetParagraph(PropertyBag4 properties);
}
/// <summary>
/// Inherits IViewport. Head and Tail are each overloaded as a getter with no arguments and a setter
/// taking a CloneableEntry.
/// </summary>
internal interface IBoundedLayout : IViewport {
   CloneableEntry Head();
   void Head(CloneableEntry entry);
   CloneableEntry Tail();
   void Tail(CloneableEntry entry);
}
/// <summary>
/// Measure and Draw share the DecodeContext and CellPaddingFlags parameters. Draw adds the x and y
/// position and an object state, which boxes value-type state.
/// </summary>
internal interface IMeasurer2 {
   int Measure(DecodeContext context, CellPaddingFlags flags);
   void Draw(DecodeContext context, int x, int y, CellPaddingFlags flags, object state);
}
/// <summary>
/// Year, Month and Day are int while Hour and Minute are short, so arithmetic on Hour or Minute is
/// done in int and needs a cast to store back.
/// </summary>
internal struct DateParts {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Year;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Month;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Day;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Hour;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal short Minute;
}
/// <summary>
/// Width and Height are stored fields alongside the four edges. The struct derives none of them
/// from the others.
/// </summary>
internal struct Rect {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Left;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Top;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Right;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Bottom;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Width;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal int Height;
}
/// <summary>
/// Inherits the four inset getters of IInsets. SetAngle is the only setter and pairs with GetAngle.
/// </summary>
internal interface IShapeStyle : IInsets {
   LayoutNode2 GetTransform();
   double GetAngle();
   double GetOpacity();
   void SetAngle(double angle);
   TokenKind2 GetBrush();
   FontRun GetPen();
   INamedItem GetFont();
   bool IsVisible();
}
/// <summary>
/// Each edge is a separate double getter with no setter.
/// </summary>
internal interface IInsets {
   double GetLeft();
   double GetRight();
   double GetTop();
   double GetBottom();
}
/// <summary>
/// SetBox takes a double while GetBox returns GroupShape4, so the two are not a get/set pair of one
/// type. GetRatio and SetRatio both use double.
/// </summary>
internal interface ILayoutMetrics {
   GroupShape4 GetBox();
   double GetRatio();
   void SetBox(double value);
   double GetOffset();
   NodeKind7 GetPath();
   IInsets GetInsets();
   double GetDepth();
   void SetRatio(double value);
}
/// <summary>
/// Two Find overloads: one returns an IStreamAccess, the other fills a caller-supplied byte buffer
/// and reports through its bool result.
/// </summary>
internal interface IResourceFinder {
   IStreamAccess Find(ReadRequest request);
   bool Find(ReadRequest request, byte[] buffer);
}
/// <summary>
/// Inherits IDataProvider. OpenStream returns a System.IO.Stream, which the caller disposes when
/// finished.
/// </summary>
internal interface IStreamSource3 : IDataProvider {
   System.IO.Stream OpenStream();
}
/// <summary>
/// Append, Remove and Replace each take one LayoutNode2. Reset takes no arguments.
/// </summary>
internal interface ICollectionEditor {
   void Reset();
   void Append(LayoutNode2 node);
   void Remove(LayoutNode2 node);
   void Replace(LayoutNode2 node);
}
internal interface IAvailability {
   bool IsAvailable();
}
