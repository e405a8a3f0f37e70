using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed partial class Dispatcher2
{
	private partial struct MethodKey : IEquatable<MethodKey>
	{
		private readonly MethodBase method;

		private readonly bool isVirtual;

		public MethodKey(MethodBase method, bool isVirtual)
		{
			this.method = method;
			this.isVirtual = isVirtual;
		}

		public override int GetHashCode()
		{
			return brs().GetHashCode() ^ eyp().GetHashCode();
		}

		public override bool Equals(object other)
		{
			if (other is MethodKey)
			{
				MethodKey key = (MethodKey)other;
				return Equals(key);
			}
			return false;
		}

		public bool Equals(MethodKey other)
		{
			if (brs() != other.brs())
			{
				return false;
			}
			return eyp() == other.eyp();
		}
	}

	private static class ByRefResolver
	{
		private static readonly Dictionary<MethodBase, KeyValuePair<Type, MethodInfo>> delegateCache = new Dictionary<MethodBase, KeyValuePair<Type, MethodInfo>>();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static object CreateBoundDelegate(object target, MethodBase method, out MethodInfo invokeMethod)
		{
			KeyValuePair<Type, MethodInfo> typeInfo = GetDelegateTypeInfo(method);
			object[] arguments = new object[2];
			arguments[0] = target;
			arguments[1] = method.MethodHandle.GetFunctionPointer();
			Delegate bound = (Delegate)Activator.CreateInstance(typeInfo.Key, arguments);
			invokeMethod = typeInfo.Value;
			return bound;
		}

		private static KeyValuePair<Type, MethodInfo> GetDelegateTypeInfo(MethodBase method)
		{
			lock (delegateCache)
			{
				KeyValuePair<Type, MethodInfo> cached;
				if (delegateCache.TryGetValue(method, out cached))
				{
					return cached;
				}
				Type returnType = (method as MethodInfo)?.ReturnType ?? VoidType;
				bool hasReturn = returnType != VoidType;
				ParameterInfo[] parameters = method.GetParameters();
				// A delegate type exists for at most nine parameters. With a return value, that is
				// ten type arguments.
				if (parameters.Length > 9)
				{
					throw new Exception(string.Format(ResourceStrings.azv(844092354), parameters.Length));
				}
				Type[] types = new Type[parameters.Length + (hasReturn ? 1 : 0)];
				for (int i = 0; i < parameters.Length; i++)
				{
					Type parameterType = parameters[i].ParameterType;
					// By-ref and pointer types cannot be generic type arguments, so such methods
					// cannot get a delegate type here.
					if (parameterType.IsByRef || parameterType.IsPointer)
					{
						throw new Exception(ResourceStrings.azv(844092348));
					}
					types[i] = parameterType;
				}
				if (hasReturn)
				{
					// The return type goes last, matching the Func-style delegates. Example: bool
					// M(int, string) gives [int, string, bool], length 3, which is FuncOfTwo<int,
					// string, bool>.
					types[types.Length - 1] = returnType;
				}
				Type delegateType = hasReturn ? MakeFuncType(types) : MakeActionType(types);
				MethodInfo invoke = delegateType.GetMethod(ResourceStrings.azv(844092013));
				cached = new KeyValuePair<Type, MethodInfo>(delegateType, invoke);
				delegateCache.Add(method, cached);
				return cached;
			}
		}

		private static Type MakeFuncType(Type[] types)
		{
			// The type count includes the return type, so case n builds a delegate with n - 1
			// parameters.
			switch (types.Length)
			{
			case 1:
				return typeof(FuncOfZero<>).MakeGenericType(types);
			case 2:
				return typeof(FuncOfOne<,>).MakeGenericType(types);
			case 3:
				return typeof(FuncOfTwo<,,>).MakeGenericType(types);
			case 4:
				return typeof(FuncOfThree<,,,>).MakeGenericType(types);
			case 5:
				return typeof(FuncOfFour<,,,,>).MakeGenericType(types);
			case 6:
				return typeof(FuncOfFive<,,,,,>).MakeGenericType(types);
			case 7:
				return typeof(FuncOfSix<,,,,,,>).MakeGenericType(types);
			case 8:
				return typeof(FuncOfSeven<,,,,,,,>).MakeGenericType(types);
			case 9:
				return typeof(FuncOfEight<,,,,,,,,>).MakeGenericType(types);
			case 10:
				return typeof(FuncOfNine<,,,,,,,,,>).MakeGenericType(types);
			default:
				return null;
			}
		}

		private static Type MakeActionType(Type[] types)
		{
			switch (types.Length)
			{
			case 0:
				return typeof(ParameterlessAction);
			case 1:
				return typeof(ActionOfOne<>).MakeGenericType(types);
			case 2:
				return typeof(ActionOfTwo<,>).MakeGenericType(types);
			case 3:
				return typeof(ActionOfThree<,,>).MakeGenericType(types);
			case 4:
				return typeof(ActionOfFour<,,,>).MakeGenericType(types);
			case 5:
				return typeof(ActionOfFive<,,,,>).MakeGenericType(types);
			case 6:
				return typeof(ActionOfSix<,,,,,>).MakeGenericType(types);
			case 7:
				return typeof(ActionOfSeven<,,,,,,>).MakeGenericType(types);
			case 8:
				return typeof(ActionOfEight<,,,,,,,>).MakeGenericType(types);
			case 9:
				return typeof(ActionOfNine<,,,,,,,,>).MakeGenericType(types);
			default:
				return null;
			}
		}

		internal delegate T9 FuncOfNine<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, out T9>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

		internal delegate void ParameterlessAction();

		internal delegate void ActionOfFive<in T0, in T1, in T2, in T3, in T4>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

		internal delegate void ActionOfSix<in T0, in T1, in T2, in T3, in T4, in T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

		internal delegate void ActionOfFour<in T0, in T1, in T2, in T3>(T0 p0, T1 p1, T2 p2, T3 p3);

		internal delegate void ActionOfThree<in T0, in T1, in T2>(T0 p0, T1 p1, T2 p2);

		internal delegate T4 FuncOfFour<in T0, in T1, in T2, in T3, out T4>(T0 p0, T1 p1, T2 p2, T3 p3);

		internal delegate T3 FuncOfThree<in T0, in T1, in T2, out T3>(T0 p0, T1 p1, T2 p2);

		internal delegate void ActionOfTwo<in T0, in T1>(T0 p0, T1 p1);

		internal delegate void ActionOfEight<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

		internal delegate T7 FuncOfSeven<in T0, in T1, in T2, in T3, in T4, in T5, in T6, out T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

		internal delegate T5 FuncOfFive<in T0, in T1, in T2, in T3, in T4, out T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

		internal delegate void ActionOfNine<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

		internal delegate T6 FuncOfSix<in T0, in T1, in T2, in T3, in T4, in T5, out T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

		internal delegate void ActionOfOne<in T0>(T0 p0);

		internal delegate T0 FuncOfZero<out T0>();

		internal delegate void ActionOfSeven<in T0, in T1, in T2, in T3, in T4, in T5, in T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

		internal delegate T1 FuncOfOne<in T0, out T1>(T0 p0);

		internal delegate T8 FuncOfEight<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, out T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

		internal delegate T2 FuncOfTwo<in T0, in T1, out T2>(T0 p0, T1 p1);
	}

	private static class CallRewriter
	{
		private static readonly Dictionary<MethodBase, MethodInfo> wrapperCache = new Dictionary<MethodBase, MethodInfo>();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MethodBase GetWrapperMethod(Dispatcher2 dispatcher, ArchiveHeader header, MethodBase method, bool isVirtual)
		{
			// The lock covers both the lookup and the build. Two threads cannot emit the same
			// wrapper, and Dictionary.Add never sees a duplicate key.
			lock (wrapperCache)
			{
				MethodInfo wrapper;
				if (wrapperCache.TryGetValue(method, out wrapper))
				{
					return wrapper;
				}
				MethodInfo methodInfo = method as MethodInfo;
				Type returnType;
				if (methodInfo == null)
				{
					returnType = VoidType;
				}
				else
				{
					returnType = methodInfo.ReturnType;
				}
				ParameterInfo[] parameters = method.GetParameters();
				Type[] argumentTypes;
				if (method.IsStatic)
				{
					argumentTypes = new Type[parameters.Length];
					for (int i = 0; i < parameters.Length; i++)
					{
						argumentTypes[i] = parameters[i].ParameterType;
					}
				}
				else
				{
					argumentTypes = new Type[parameters.Length + 1];
					Type declaringType = method.DeclaringType;
					// A value-type receiver is passed by reference because the call instruction
					// expects a managed pointer for it. The call is then made non-virtual.
					if (declaringType.IsValueType)
					{
						declaringType = declaringType.MakeByRefType();
						isVirtual = false;
					}
					argumentTypes[0] = declaringType;
					for (int i = 0; i < parameters.Length; i++)
					{
						argumentTypes[i + 1] = parameters[i].ParameterType;
					}
				}
				string name = string.Empty;
				if (wrapper == null)
				{
					// The owner type comes from the header offset. The final true skips visibility
					// checks, so the wrapper can call non-public members.
					wrapper = new DynamicMethod(name, returnType, argumentTypes, dispatcher.ResolveTypeToken(header.GetOffset(), true), true);
				}
				ILGenerator il = ((DynamicMethod)wrapper).GetILGenerator();
				// Arguments are loaded in order, so the receiver (argument 0) comes before the
				// declared parameters.
				for (int i = 0; i < argumentTypes.Length; i++)
				{
					il.Emit(OpCodes.Ldarg, i);
				}
				ConstructorInfo constructor = method as ConstructorInfo;
				if (constructor != null)
				{
					il.Emit(isVirtual ? OpCodes.Callvirt : OpCodes.Call, constructor);
				}
				else
				{
					il.Emit(isVirtual ? OpCodes.Callvirt : OpCodes.Call, (MethodInfo)method);
				}
				il.Emit(OpCodes.Ret);
				wrapperCache.Add(method, wrapper);
				return wrapper;
			}
		}
	}

	private sealed class KeyedComparer<T> : IComparer<KeyValuePair<int, T>>
	{
		private readonly Comparison<T> comparison;

		public KeyedComparer(Comparison<T> comparison)
		{
			this.comparison = comparison;
		}

		/// <summary>
		/// If the comparison ties, the larger key sorts first. Example: values equal with keys 2
		/// and 5 puts key 5 ahead.
		/// </summary>
		public int Compare(KeyValuePair<int, T> first, KeyValuePair<int, T> second)
		{
			int result = comparison(first.Value, second.Value);
			if (result == 0)
			{
				return second.Key.CompareTo(first.Key);
			}
			return result;
		}
	}

	[Serializable]
	private sealed class EntryComparer
	{
		public static Comparison<CellMetrics> Ordering;

		public static readonly EntryComparer Instance = new EntryComparer();

		/// <summary>
		/// Sorts by height ascending. Equal heights sort by border descending.
		/// </summary>
		internal int CompareEntries(CellMetrics first, CellMetrics second)
		{
			if (first.GetHeightUnits() == second.GetHeightUnits())
			{
				return second.GetBorderUnits().CompareTo(first.GetBorderUnits());
			}
			return first.GetHeightUnits().CompareTo(second.GetHeightUnits());
		}
	}

	private sealed class BlockScope : IDisposable
	{
		public PayloadFrame Context;

		public BinaryStreamReader Reader;

		public ByteStreamBase LockObject;

		public long Position;

		public void Dispose()
		{
			IDisposable disposable = Reader;
			if (disposable != null)
			{
				disposable.Dispose();
				disposable = null;
			}
			if (LockObject != null)
			{
				LockObject.Dispose();
				LockObject = null;
			}
		}
	}

	private struct Block
	{
		private readonly uint identifier;

		private readonly object payload;

		public Block(uint identifier)
		{
			this.identifier = identifier;
			payload = null;
		}

		public Block(uint identifier, object payload)
		{
			this.identifier = identifier;
			this.payload = payload;
		}
	}

	private static partial class InterpreterOptions
	{
		public static readonly bool IsSupported;

		static InterpreterOptions()
		{
			// Any exception from cak() leaves IsSupported false, so this static constructor never
			// fails type initialization.
			try
			{
				bool supported = cak();
				IsSupported = supported;
			}
			catch
			{
				bool supported = false;
				IsSupported = supported;
			}
		}
	}

	private struct CacheSlot
	{
		public readonly byte Kind;

		public readonly Handler Info;

		public CacheSlot(StyleKey key, Handler handler)
		{
			Kind = key.GetFlags();
			Info = handler;
		}
	}

	/// <summary>
	/// The read order must match the stream layout: one byte, one Int32, then four UInt32 values,
	/// 21 bytes in all.
	/// </summary>
	private static CellMetrics CopyHeader(BinaryStreamReader source)
	{
		CellMetrics metrics = new CellMetrics();
		metrics.SetStartColumn((int)source.ReadByte());
		metrics.SetStartRow(source.ReadInt32());
		metrics.SetWidthUnits(source.ReadUInt32());
		metrics.SetHeightUnits(source.ReadUInt32());
		metrics.SetBorderUnits(source.ReadUInt32());
		metrics.SetPaddingUnits(source.ReadUInt32());
		return metrics;
	}

	private static void PushIntOperand(Dispatcher2 dispatcher, OperandBase operand)
	{
		// The byte is zero-extended. Example: 0xFF pushes 255.
		dispatcher.PushInt32((int)((ByteValue)operand).ByteValue2());
	}

	/// <summary>
	/// Every conversion is checked and goes through an unsigned type first. A negative source or a
	/// value above int.MaxValue throws OverflowException. Example: -1 fails, and so does
	/// 2147483648.
	/// </summary>
	private static void ConvertToInt32(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase value = dispatcher.PopValue();
		int kind = value.azl();
		int result;
		switch (kind)
		{
		case 0:
			if (IntPtr.Size == 4)
			{
				result = checked((int)(uint)(int)(IntPtr)((IntPtrOperand)value).GetPointer());
			}
			else
			{
				result = checked((int)(ulong)(long)(IntPtr)((IntPtrOperand)value).GetPointer());
			}
			break;
		case 1:
			result = checked((int)(uint)((CountedItem)value).cex());
			break;
		case 13:
			result = checked((int)(ulong)((Int64Value)value).Value());
			break;
		case 19:
			result = checked((int)Convert.ToUInt64(((EnumHolder)value).yr()));
			break;
		case 8:
			// A NaN or out-of-range double throws OverflowException in the checked cast.
			result = checked((int)((FloatCell)value).ccz());
			break;
		// Any other kind is rejected.
		default:
			throw new InvalidOperationException();
		}
		dispatcher.PushValue(new CountedItem(result));
	}

	private static void CallWithFlags(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.bkg(true, true);
	}

	private static void FlushPending(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.InvokeFromStack();
	}

	private static void ResetState(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ExitBlock();
	}

	public object ReadFromStream(Stream stream, string name, object[] arguments, Type[] parameterTypes, Type[] genericArguments, object[] extra)
	{
		ilStream = stream;
		bkg(stream, name);
		return InvokeMethod(arguments, parameterTypes, genericArguments, extra);
	}

	private static void CommitPending(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.InvokeFromStack();
	}

	private static void SetDepth(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.StoreLocal(1);
	}

	private static void PeekTop(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.PopValue();
	}

	private OperandBase[] ReadFields()
	{
		LayerInfo[] layers = MethodDef.GetLayers();
		int count = layers.Length;
		OperandBase[] result = new OperandBase[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = OperandBase.azl(null, ResolveTypeToken(layers[i].axq(), false));
		}
		return result;
	}

	private static void PushTrueFlag2(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.PushUnsignedValue(true);
	}

	/// <summary>
	/// The length may be an int, a native int or an unsigned native int. A value that ends up
	/// negative makes Array.CreateInstance throw.
	/// </summary>
	private static void CreateArray2(Dispatcher2 dispatcher, OperandBase operand)
	{
		int token = ((CountedItem)operand).cex();
		Type elementType = dispatcher.ResolveTypeToken(token, true);
		OperandBase value = dispatcher.PopValue();
		int length;
		CountedItem countedItem = value as CountedItem;
		if (countedItem != null)
		{
			length = countedItem.cex();
		}
		else
		{
			IntPtrOperand pointerOperand = value as IntPtrOperand;
			if (pointerOperand != null)
			{
				length = ((IntPtr)pointerOperand.GetPointer()).ToInt32();
			}
			else
			{
				Cell2 cell = value as Cell2;
				if (cell != null)
				{
					// Unchecked after ToUInt32, so 0x80000000 becomes negative and array creation
					// throws. On 64-bit, values above uint.MaxValue already throw in ToUInt32.
					length = (int)((UIntPtr)cell.ahx()).ToUInt32();
				}
				else
				{
					throw new Exception();
				}
			}
		}
		Array array = Array.CreateInstance(elementType, length);
		ArrayValue arrayValue = new ArrayValue();
		arrayValue.SetArray(array);
		dispatcher.PushValue(arrayValue);
	}

	private static void PushDoubleType2(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToType(typeof(double));
	}

	/// <summary>
	/// Kinds not listed return false. An enum on the left is widened to Int64Value. An enum on the
	/// right is converted to Int64Value, and an int on the left is widened to match.
	/// </summary>
	private static bool IsGreaterThan2(OperandBase left, OperandBase right)
	{
		bool result = false;
		int kind = left.azl();
		switch (kind)
		{
		case 1:
			if (right.azl() == 19)
			{
				return IsGreaterThan2(new Int64Value((long)((CountedItem)left).cex()), right);
			}
			result = ((CountedItem)left).cex() > ((CountedItem)right).cex();
			break;
		case 8:
		{
			double leftValue = ((FloatCell)left).ccz();
			double rightValue = ((FloatCell)right).ccz();
			// Any comparison involving NaN is false.
			if (double.IsNaN(leftValue) || double.IsNaN(rightValue))
			{
				result = false;
			}
			else
			{
				result = leftValue > rightValue;
			}
			break;
		}
		case 13:
			if (right.azl() == 19)
			{
				return IsGreaterThan2(left, new Int64Value(Convert.ToInt64(((EnumHolder)right).yr())));
			}
			if (right.azl() == 1)
			{
				return IsGreaterThan2(left, new Int64Value((long)((CountedItem)right).cex()));
			}
			result = ((Int64Value)left).Value() > ((Int64Value)right).Value();
			break;
		case 19:
			return IsGreaterThan2(new Int64Value(Convert.ToInt64(((EnumHolder)left).yr())), right);
		}
		return result;
	}

	private void Nop()
	{
	}

	private static void PushPendingType(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToType(intPtrType);
	}

	private static void PushSByteType(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToType(typeof(sbyte));
	}

	private static void ApplyBoolFlag(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToNativeInt2(true);
	}

	private static void StoreArrayElement3(Dispatcher2 dispatcher, OperandBase operand)
	{
		// Values are popped in reverse push order: value, then index, then array.
		object value = dispatcher.PopValue().GetValue();
		long index = dispatcher.PopInt64();
		Array array = (Array)dispatcher.PopValue().GetValue();
		Type elementType = array.GetType().GetElementType();
		if (elementType == typeof(short))
		{
			OperandBase converted = OperandBase.azl(value, typeof(short));
			((short[])array)[index] = (short)converted.GetValue();
			return;
		}
		if (elementType == typeof(ushort))
		{
			OperandBase converted = OperandBase.azl(value, typeof(ushort));
			((ushort[])array)[index] = (ushort)converted.GetValue();
			return;
		}
		if (elementType == typeof(char))
		{
			OperandBase converted = OperandBase.azl(value, typeof(char));
			((char[])array)[index] = (char)converted.GetValue();
			return;
		}
		// Enum arrays are stored using their own enum type. Every remaining element type is stored
		// as short.
		if (elementType.IsEnum)
		{
			dispatcher.StoreArrayElement(elementType, value, index, array);
			return;
		}
		dispatcher.StoreArrayElement(typeof(short), value, index, array);
	}

	private static void LoadOperandByIndex(Dispatcher2 dispatcher, OperandBase operand)
	{
		UInt16Value slot = (UInt16Value)operand;
		Dispatcher2 target = dispatcher;
		PageState state = new PageState();
		// A slot past the end of ConvertedArgs throws IndexOutOfRangeException.
		state.SetState(dispatcher.ConvertedArgs[(int)slot.Value2()]);
		target.PushValue(state);
	}

	private static void ClearDepth(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.StoreLocal(0);
	}

	private static void LoadArrayElement(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase value = dispatcher.PopValue();
		int kind = value.azl();
		uint index;
		switch (kind)
		{
		case 1:
			// A negative index wraps to a large unsigned value. Example: -1 becomes 4294967295 and
			// fails the range test below.
			index = (uint)((CountedItem)value).cex();
			break;
		case 13:
			index = (uint)((Int64Value)value).Value();
			break;
		case 19:
			index = (uint)Convert.ToInt64(value.GetValue());
			break;
		default:
			throw new InvalidOperationException();
		}
		CountedItem[] targets = (CountedItem[])((ArrayValue)operand).GetArray();
		// An index outside the table is a no-op, so execution goes on without setting a target.
		if ((ulong)index >= (ulong)targets.Length)
		{
			return;
		}
		uint target = (uint)targets[(int)index].cex();
		dispatcher.SetPendingAlignment(target);
	}

	private static void InvokeMethod(Dispatcher2 dispatcher, OperandBase operand)
	{
		CountedItem token = (CountedItem)operand;
		MethodBase method = dispatcher.ResolveMethodToken(token.cex());
		// Arguments are pushed in their stored order before the call, which is always non-virtual
		// here.
		foreach (OperandBase argument in dispatcher.ConvertedArgs)
		{
			dispatcher.PushValue(argument);
		}
		dispatcher.ExecuteCall(method, false);
	}

	private void ReleaseLock(ref Permission permission)
	{
		// Exits only if can is set, so an enter that did not take the lock is not undone.
		if (permission.can)
		{
			Monitor.Exit(SyncRoot);
		}
	}

	private static void PassThroughValue(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase value = dispatcher.PopValue();
		dispatcher.HandleException(value.GetValue());
	}

	/// <summary>
	/// Alignment advances by the operand's byte width. Kind 11 reads nothing and leaves Alignment
	/// unchanged.
	/// </summary>
	private OperandBase ReadValue(BinaryStreamReader source, byte kind)
	{
		switch (kind)
		{
		case 11:
			return null;
		case 0:
		{
			Alignment++;
			SByteValue result = new SByteValue();
			result.SetSByte(source.ReadSByte());
			return result;
		}
		case 2:
		case 6:
			Alignment += 4;
			return new CountedItem(source.ReadInt32());
		case 10:
			Alignment += 8;
			return new Int64Value(source.ReadInt64());
		case 3:
		case 7:
		{
			Alignment++;
			ByteValue result = new ByteValue();
			result.ByteValue2(source.ReadByte());
			return result;
		}
		case 5:
		case 12:
		{
			Alignment += 2;
			UInt16Value result = new UInt16Value();
			result.Value(source.ReadUInt16());
			return result;
		}
		case 4:
		{
			Alignment += 4;
			FloatValue result = new FloatValue();
			result.SetFloatValue(source.ReadSingle2());
			return result;
		}
		case 8:
		{
			Alignment += 8;
			FloatCell result = new FloatCell();
			result.ccz(source.ReadDouble2());
			return result;
		}
		case 1:
		{
			Alignment += 4;
			UnsignedIntValue result = new UnsignedIntValue();
			result.SetValue(source.ReadUInt32());
			return result;
		}
		case 9:
		{
			// A negative count makes the array allocation throw OverflowException.
			int count = source.ReadInt32();
			CountedItem[] entries = new CountedItem[count];
			for (int i = 0; i < count; i++)
			{
				entries[i] = new CountedItem(source.ReadInt32());
			}
			// Counts the length field plus each entry. Example: count 3 advances 16 bytes.
			Alignment += (uint)((count + 1) * 4);
			ArrayValue result = new ArrayValue();
			result.SetArray(entries);
			return result;
		}
		// Unknown kinds stop decoding with an exception.
		default:
			{
				throw new Exception(ResourceStrings.azv(844092939));
			}
		}
	}

	private static void LoadOperandByOffset(Dispatcher2 dispatcher, OperandBase operand)
	{
		ByteValue slot = (ByteValue)operand;
		Dispatcher2 target = dispatcher;
		PageState state = new PageState();
		state.SetState(dispatcher.ConvertedArgs[(int)slot.ByteValue2()]);
		target.PushValue(state);
	}

	private StateRecord ReadObjectLocked(int offset)
	{
		if (reader == null)
		{
			throw new InvalidOperationException();
		}
		ByteStreamBase stream = reader.GetStream();
		// The seek and the reads that follow must happen under one lock on the stream, so another
		// reader cannot move the position between them.
		lock (stream)
		{
			reader.GetStream().ReadValue((long)offset, 0);
			StateRecord record = new StateRecord();
			record.yp(reader.ReadByte());
			// A nonzero first byte selects a signature entry. Zero selects a plain Int32.
			if (record.yp() != 0)
			{
				record.yp(ReadSignatureEntry(reader));
			}
			else
			{
				record.yp(reader.ReadInt32());
			}
			return record;
		}
	}

	private static void ZeroState(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.LoadLocalSlot(0);
	}

	private static void SetStatus(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.PushInt322(6);
	}

	private static object InvokeMethodBase(MethodBase method, object target, object[] arguments)
	{
		// For constructors the target is ignored and a new instance is returned. Non-public
		// constructors are included.
		if (method.IsConstructor)
		{
			try
			{
				return Activator.CreateInstance(method.DeclaringType, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, arguments, null);
			}
			catch (AmbiguousMatchException)
			{
				// When several constructors match the arguments, the given ConstructorInfo is
				// invoked directly instead.
				return ((ConstructorInfo)method).Invoke(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, arguments, null);
			}
		}
		return method.Invoke(target, arguments);
	}

	private static void ThrowUnsupported(Dispatcher2 dispatcher, OperandBase operand)
	{
		throw new NotSupportedException(ResourceStrings.azv(844093005));
	}
}
