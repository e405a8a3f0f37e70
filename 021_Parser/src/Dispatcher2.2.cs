using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

internal sealed partial class Dispatcher2
{
	/// <summary>
	/// For a value type the popped operand is the location to construct into, not a slot for a new
	/// object. A reference type only has that location reset to an empty cell.
	/// </summary>
	private static void ExecuteNewObj(Dispatcher2 dispatcher, OperandBase operand)
	{
		int token = ((CountedItem)operand).GetInt32();
		Type type = dispatcher.ResolveTypeToken(token, true);
		ReadOnlyValueBase target = (ReadOnlyValueBase)dispatcher.PopValue();
		if (type.IsValueType)
		{
			object instance = dispatcher.LoadOperand(target).GetValue();
			// A Nullable<T> target is replaced by a freshly initialised cell instead of having its
			// fields reset one by one.
			if (TypeHelpers.IsNullableType(type))
			{
				ValueCell cell = new ValueCell();
				cell.Initialize(type);
				dispatcher.StoreIntoTarget(target, cell);
				return;
			}

			// Every instance field, public or not, is reset to its type's default by reflection on
			// the loaded instance.
			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i].SetValue(instance, CreateDefaultValue(fields[i].FieldType));
			}
		}
		else
		{
			dispatcher.StoreIntoTarget(target, new ValueCell());
		}
	}

	/// <summary>
	/// True as soon as one parameter is ref or out. Such calls bypass the plain reflective path in
	/// InvokeMethod2.
	/// </summary>
	private static bool HasByRefParameter(MethodBase method)
	{
		ParameterInfo[] parameters = method.GetParameters();
		for (int i = 0; i < parameters.Length; i++)
		{
			if (parameters[i].ParameterType.IsByRef)
			{
				return true;
			}
		}

		return false;
	}

	private static void ExecuteLoadStaticField(Dispatcher2 dispatcher, OperandBase operand)
	{
		int token = ((CountedItem)operand).GetInt32();
		FieldInfo fieldInfo = dispatcher.ResolveField(token);
		dispatcher.PushValue(OperandBase.Create(fieldInfo.GetValue(null), fieldInfo.FieldType));
	}

	/// <summary>
	/// Uses a cached invoker when one exists. Otherwise it counts reflective calls per method in
	/// callDepths, and once a method has 50 recorded or needs special handling, it builds an
	/// invoker and clears that count.
	/// </summary>
	private static object InvokeMethod2(MethodBase method, object target, object[] args, bool isVirtual)
	{
		MethodKey key = new MethodKey(method, isVirtual);
		Invoker invoker = LookupInvoker(key);
		if (invoker == null)
		{
			Dictionary<MethodBase, int> dictionary = callDepths;
			bool lockTaken = false;
			bool flag;
			try
			{
				Monitor.Enter(dictionary, ref lockTaken);
				callDepths.TryGetValue(method, out var value);
				// At 50 or more recorded calls the counter is no longer incremented and an invoker
				// is built instead.
				flag = value >= 50;
				if (!flag)
				{
					callDepths[method] = value + 1;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(dictionary);
				}
			}

			// An invoker is also forced for a non-virtual instance call on a null target, for
			// ref/out parameters, and for pure varargs methods. Masking with Any keeps only the
			// Standard/VarArgs bits.
			flag = flag || !isVirtual && target == null && !method.IsStatic && !method.IsConstructor || HasByRefParameter(method) || (method.CallingConvention & CallingConventions.Any) == CallingConventions.VarArgs;
			if (!flag)
			{
				return InvokeMethodBase(method, target, args);
			}

			invoker = GetCachedInvoker(key);
			Dictionary<MethodBase, int> dictionary2 = callDepths;
			lockTaken = false;
			try
			{
				Monitor.Enter(dictionary2, ref lockTaken);
				// The count is dropped once the invoker exists, so the next miss for this method
				// starts again from zero.
				callDepths.Remove(method);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(dictionary2);
				}
			}
		}

		return invoker.Invoke(target, args);
	}

	private bool TryInvokeIntrinsic(MethodBase method, object target, OperandBase[] operands, object[] args, bool isVirtual, ref object result)
	{
		Type declaringType = method.DeclaringType;
		if (declaringType == null)
		{
			return false;
		}

		// Matched by declaring type, name, argument count and full signature text, so other
		// overloads with the same name still go through normal invocation.
		if (declaringType == runtimeHelpersType && method.Name == ResourceStrings.Get(844091552) && args.Length == 2 && method.ToString() == ResourceStrings.Get(844093278))
		{
			ArrayInitializer.InitializeArray((Array)args[0], (RuntimeFieldHandle)args[1]);
			return true;
		}

		return false;
	}

	private static void ExecuteBranchCompare(Dispatcher2 dispatcher, OperandBase operand)
	{
		// The top of stack is the right operand. It branches when the deeper value is not greater,
		// i.e. left <= right. Kind 8 operands use the floating comparison.
		OperandBase num = dispatcher.PopValue();
		OperandBase num2 = dispatcher.PopValue();
		bool branch;
		if (num2.GetKind() == 8)
		{
			branch = !IsGreaterThan(num2, num);
		}
		else
		{
			branch = !IsGreaterThan2(num2, num);
		}

		if (branch)
		{
			uint offset = ((UnsignedIntValue)operand).GetValue4();
			dispatcher.SetPendingAlignment(offset);
		}
	}

	/// <summary>
	/// The lock covers both lookup and insertion. Access is checked on every call, cache hits
	/// included.
	/// </summary>
	private FieldInfo ResolveField(int token)
	{
		Dictionary<int, object> cache = ResolvedTokens;
		lock (cache)
		{
			bool cacheable = true;
			FieldInfo fieldInfo;
			if (cacheable && ResolvedTokens.TryGetValue(token, out var value))
			{
				fieldInfo = (FieldInfo)value;
			}
			else
			{
				StateRecord record = this.ReadObjectLocked(token);
				// ResolveFieldInfo may clear cacheable, and the result is then resolved again on
				// each use.
				fieldInfo = this.ResolveFieldInfo(token, record, ref cacheable);
				if (cacheable)
				{
					ResolvedTokens.Add(token, fieldInfo);
				}
			}

			this.CheckMemberAccess(fieldInfo);
			return fieldInfo;
		}
	}

	private static void ExecutePushSmallInt(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.LoadLocalSlot(1);
	}

	private static void ExecutePushNull(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.MarkTailCall();
	}

	/// <summary>
	/// Right is popped before left, so lhs is the deeper of the two operands.
	/// </summary>
	private static void ExecuteBinaryOp(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase rhs = dispatcher.PopValue();
		OperandBase lhs = dispatcher.PopValue();
		dispatcher.PushValue(dispatcher.XorValues(lhs, rhs));
	}

	private static void ExecutePushEmptyObject(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.PushValue(new ValueCell());
	}

	private static void ExecuteLoadToken(Dispatcher2 dispatcher, OperandBase operand)
	{
		int token = ((CountedItem)operand).GetInt32();
		StateRecord record = dispatcher.ReadObjectLocked(token);
		object value;
		// Source 0 records carry a module token. Others carry a descriptor whose token kind picks
		// type (2), method (0) or field (1).
		if (record.GetSource() == 0)
		{
			value = dispatcher.ResolveHandle(record.GetToken());
		}
		else
		{
			switch (record.GetDescriptor().GetTokenKind())
			{
				case 2:
					value = dispatcher.ResolveTypeToken(token, true).TypeHandle;
					break;
				case 0:
					value = dispatcher.ResolveMethodToken(token).MethodHandle;
					break;
				case 1:
					value = dispatcher.ResolveField(token).FieldHandle;
					break;
				default:
					throw new InvalidOperationException();
			}
		}

		ValueCell cell = new ValueCell();
		cell.SetValue3(value);
		dispatcher.PushValue(cell);
	}

	private static void ExecuteConvertUnsigned16(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase value = dispatcher.PopValue();
		ushort num;
		// Kinds: 0 native pointer, 1 int32, 13 int64, 19 enum, 8 double. All casts are checked,
		// and out-of-range input throws OverflowException.
		switch (value.GetKind())
		{
			case 0:
				{
					IntPtr pointer = (IntPtr)((IntPtrOperand)value).GetPointer();
					num = IntPtr.Size == 4
						? checked((ushort)(uint)pointer.ToInt32())
						: checked((ushort)(ulong)pointer.ToInt64());
					break;
				}
			case 1:
				// The int is reinterpreted as uint first, so -1 becomes 4294967295 and throws.
				// 65535 passes, 70000 throws.
				num = checked((ushort)(uint)((CountedItem)value).GetInt32());
				break;
			case 13:
				num = checked((ushort)(ulong)((Int64Value)value).Value());
				break;
			case 19:
				num = checked((ushort)Convert.ToUInt64(((EnumHolder)value).GetEnumValue()));
				break;
			case 8:
				// The checked cast truncates toward zero: 3.9 gives 3.
				num = checked((ushort)((FloatCell)value).GetDouble());
				break;
			default:
				throw new InvalidOperationException();
		}

		dispatcher.PushValue(new CountedItem(num));
	}

	/// <summary>
	/// Fields are read in a fixed order that must match the stream: tiles, layers, item count,
	/// flags byte, offset, label.
	/// </summary>
	private ArchiveHeader CreateSignature(BinaryStreamReader reader)
	{
		ArchiveHeader header = new ArchiveHeader();
		header.SetTiles(ReadArray(reader));
		header.SetLayers(ReadArguments(reader));
		header.SetItemCount(reader.ReadInt32());
		header.SetFlags(reader.ReadByte());
		header.SetOffset(reader.ReadInt32());
		header.SetLabel(reader.ReadString());
		return header;
	}

	private void ConvertToType(Type type)
	{
		ReadOnlyValueBase target = (ReadOnlyValueBase)this.PopValue();
		this.PushValue(OperandBase.Create(this.LoadOperand(target).GetValue(), type));
	}

	private static void ExecutePushFalse(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToNativeInt2(false);
	}

	private static void ExecuteLoadDoubleType(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ExecuteLoadElementOfType(typeof(double));
	}

	/// <summary>
	/// Right is popped first, so left is the deeper operand.
	/// </summary>
	private void ExecuteArithmetic(bool checkOverflow, bool unsigned)
	{
		OperandBase right = this.PopValue();
		OperandBase left = this.PopValue();
		this.PushValue(this.Subtract(left, right, checkOverflow, unsigned));
	}

	private static void ExecuteCallFlagged(Dispatcher2 dispatcher, OperandBase operand)
	{
		int token = ((CountedItem)operand).GetInt32();
		// Bit 31 marks a direct call and bit 30 the flag. The low 30 bits are the token.
		// 0xC0000005 is a direct, flagged call on token 5.
		bool direct = (token & int.MinValue) != 0;
		bool flagged = (token & 0x40000000) != 0;
		token &= 0x3FFFFFFF;
		if (direct)
		{
			dispatcher.InvokeToken(token, null, null, flagged);
			return;
		}

		RangeSettings callSite = (RangeSettings)dispatcher.ReadObjectLocked(token).GetDescriptor();
		dispatcher.ExecuteCallSite(callSite);
	}

	/// <summary>
	/// Uses the shortest encoding: single-byte opcodes for -1..8, Ldc_I4_S for -128..127, else
	/// Ldc_I4. 100 emits Ldc_I4_S, 200 emits Ldc_I4.
	/// </summary>
	private static void EmitLoadInt32(ILGenerator generator, int value)
	{
		switch (value)
		{
			case -1:
				generator.Emit(OpCodes.Ldc_I4_M1);
				break;
			case 0:
				generator.Emit(OpCodes.Ldc_I4_0);
				break;
			case 1:
				generator.Emit(OpCodes.Ldc_I4_1);
				break;
			case 2:
				generator.Emit(OpCodes.Ldc_I4_2);
				break;
			case 3:
				generator.Emit(OpCodes.Ldc_I4_3);
				break;
			case 4:
				generator.Emit(OpCodes.Ldc_I4_4);
				break;
			case 5:
				generator.Emit(OpCodes.Ldc_I4_5);
				break;
			case 6:
				generator.Emit(OpCodes.Ldc_I4_6);
				break;
			case 7:
				generator.Emit(OpCodes.Ldc_I4_7);
				break;
			case 8:
				generator.Emit(OpCodes.Ldc_I4_8);
				break;
			default:
				if (value > -129 && value < 128)
				{
					generator.Emit(OpCodes.Ldc_I4_S, (sbyte)value);
				}
				else
				{
					generator.Emit(OpCodes.Ldc_I4, value);
				}

				break;
		}
	}

	private void ExecuteBoolOp(bool unsigned)
	{
		OperandBase right = this.PopValue();
		OperandBase left = this.PopValue();
		this.PushValue(this.ShiftRight(left, right, unsigned));
	}

	[DebuggerNonUserCode]
	private MethodBase ResolveMethod(int token, StateRecord record)
	{
		// Hidden items and methods on generic declaring types are never cached. Other results are
		// stored under the token while the lock is held.
		bool cacheable = true;
		Dictionary<int, object> cache = ResolvedTokens;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(cache, ref lockTaken);
			if (cacheable && ResolvedTokens.TryGetValue(token, out var value))
			{
				return (MethodBase)value;
			}

			if (record.GetSource() == 0)
			{
				// Module-token methods are resolved directly from the module.
				MethodBase resolved = module.ResolveMethod(record.GetToken());
				if (cacheable)
				{
					ResolvedTokens.Add(token, resolved);
				}

				return resolved;
			}

			ItemRecord item = (ItemRecord)record.GetDescriptor();
			if (item.IsHidden())
			{
				return this.ResolveMethodBase(item);
			}

			Type type = this.ResolveTypeToken(item.GetParent().GetToken(), false);
			Type returnType = this.ResolveTypeToken(item.GetSibling().GetToken(), true);
			Type[] array = new Type[item.GetChildren().Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.ResolveTypeToken(item.GetChildren()[i].GetToken(), true);
			}

			if (type.IsGenericType)
			{
				cacheable = false;
			}

			// This name selects constructor lookup, and no constructor found is an error.
			if (item.GetName() == ResourceStrings.Get(844092907))
			{
				ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, CallingConventions.Any, array, null);
				if (constructor == null)
				{
					throw new Exception();
				}

				if (cacheable)
				{
					ResolvedTokens.Add(token, constructor);
				}

				return constructor;
			}

			BindingFlags bindingAttr = GetBindingFlags(item.IsReadOnly());
			MethodBase found = null;
			try
			{
				found = type.GetMethod(item.GetName(), bindingAttr, null, CallingConventions.Any, array, null);
			}
			catch (AmbiguousMatchException)
			{
				// When several overloads match, the first method with the same name, return type
				// and exact parameter types is taken.
				MethodInfo[] methods = type.GetMethods(bindingAttr);
				foreach (MethodInfo methodInfo in methods)
				{
					if (!(methodInfo.Name != item.GetName()) && !(methodInfo.ReturnType != returnType))
					{
						ParameterInfo[] parameters = methodInfo.GetParameters();
						if (parameters.Length == array.Length)
						{
							bool flag = false;
							for (int j = 0; j < array.Length; j++)
							{
								if (parameters[j].ParameterType != array[j])
								{
									flag = true;
									break;
								}
							}

							if (!flag)
							{
								found = methodInfo;
								break;
							}
						}
					}
				}
			}

			if (found == null)
			{
				throw new Exception(string.Format(ResourceStrings.Get(844091609), type.Name, item.GetName()));
			}

			if (cacheable)
			{
				ResolvedTokens.Add(token, found);
			}

			return found;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(cache);
			}
		}
	}

	private static void ExecuteCompareEqual(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase lhs = dispatcher.PopValue();
		OperandBase rhs = dispatcher.PopValue();
		CountedItem result = new CountedItem();
		result.SetInt32(ValuesEqual(rhs, lhs) ? 1 : 0);
		dispatcher.PushValue(result);
	}

	/// <summary>
	/// Arguments are popped last-to-first into their parameter positions, then the instance, which
	/// lies below them on the stack.
	/// </summary>
	private void ExecuteCall(MethodBase method, bool isVirtual)
	{
		bool overridable = !isVirtual && this.IsOverridableCall(method);
		if (overridable && InterpreterOptions.IsSupported)
		{
			method = CallRewriter.GetWrapperMethod(this, MethodDef, method, isVirtual);
		}

		ParameterInfo[] parameters = method.GetParameters();
		int count = parameters.Length;
		OperandBase[] operands = new OperandBase[count];
		object[] args = new object[count];
		Permission permission = default(Permission);
		try
		{
			this.EnterMonitorIfInterlocked(ref permission, method, isVirtual);
			for (int index = count - 1; index >= 0; index--)
			{
				OperandBase argument = this.PopValue();
				// The original operand is kept so reference arguments can be written back after
				// the call.
				operands[index] = argument;
				if (argument is ReadOnlyValueBase argumentReference)
				{
					argument = this.LoadOperand(argumentReference);
				}

				if (argument.GetTargetType() != null)
				{
					argument = OperandBase.Create(null, argument.GetTargetType()).Assign(argument);
				}

				// Each argument is converted to the declared parameter type before invocation.
				OperandBase converted = OperandBase.Create(null, parameters[index].ParameterType).Assign(argument);
				args[index] = converted.GetValue();
			}

			OperandBase instance = null;
			if (!method.IsStatic)
			{
				instance = this.PopValue();
				if (instance != null && instance.GetTargetType() != null)
				{
					instance = OperandBase.Create(null, instance.GetTargetType()).Assign(instance);
				}
			}

			object result = null;
			object target = null;
			try
			{
				if (method.IsConstructor)
				{
					// A constructor needs a location operand for its instance. The new object
					// reaches that location in the finally block below.
					result = Activator.CreateInstance(method.DeclaringType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
					if (!(instance is ReadOnlyValueBase))
					{
						throw new InvalidOperationException();
					}

					target = result;
				}
				else
				{
					if (instance != null)
					{
						OperandBase loaded = instance;
						if (instance is ReadOnlyValueBase instanceReference)
						{
							loaded = this.LoadOperand(instanceReference);
						}

						target = loaded.GetValue();
					}

					try
					{
						if (!this.TryInvokeSpecial(method, target, ref result, args))
						{
							// A virtual instance call on null throws NullReferenceException before
							// any invocation is attempted.
							if (isVirtual && !method.IsStatic && target == null)
							{
								throw new NullReferenceException();
							}

							if (!this.TryInvokeIntrinsic(method, target, operands, args, isVirtual, ref result))
							{
								MethodBase methodToCall = method;
								object receiver = target;
								if (overridable && !InterpreterOptions.IsSupported)
								{
									receiver = ByRefResolver.CreateBoundDelegate(target, method, out MethodInfo boundMethod);
									methodToCall = boundMethod;
								}

								result = InvokeMethod(methodToCall, receiver, args, isVirtual);
							}
						}
					}
					catch (TargetInvocationException ex)
					{
						// The reflection wrapper is removed so the callee's own exception is
						// handled.
						this.HandleException(ex.InnerException ?? ex);
					}
				}
			}
			finally
			{
				// Runs even when the call throws. Every location operand receives its args slot
				// back, whether or not the parameter is by-ref.
				for (int i = 0; i < operands.Length; i++)
				{
					if (operands[i] is ReadOnlyValueBase byRefTarget)
					{
						this.StoreIntoTarget(byRefTarget, OperandBase.Create(args[i], null));
					}
				}

				if (target != null)
				{
					// The receiver is stored back to its location so changes made to a boxed
					// value-type receiver persist. Fields that IsAssignableField rejects are left
					// alone.
					if (instance is ReadOnlyValueBase owner)
					{
						bool store = true;
						if (owner is FieldValueNode fieldNode)
						{
							store = this.IsAssignableField(fieldNode);
						}

						if (store)
						{
							this.StoreIntoTarget(owner, OperandBase.Create(target, method.DeclaringType));
						}
					}
				}
			}

			// Only non-void methods push a result. Constructors push nothing here.
			if (method is MethodInfo methodInfo)
			{
				Type returnType = methodInfo.ReturnType;
				if (returnType != VoidType)
				{
					this.PushValue(OperandBase.Create(result, returnType));
				}
			}
		}
		finally
		{
			// Pairs with EnterMonitorIfInterlocked, and runs on every exit path.
			this.ReleaseLock(ref permission);
		}
	}

	private static void ExecuteStoreTwo(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.PushInt322(2);
	}

	private static void ExecuteLoadString(Dispatcher2 dispatcher, OperandBase operand)
	{
		int token = ((CountedItem)operand).GetInt32();
		string text = dispatcher.ResolveString(token);
		StringValue value = new StringValue();
		value.SetText(text);
		dispatcher.PushValue(value);
	}

	private static void ExecutePopValue(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.InvokeFromStack();
	}

	private static void ExecutePopReference(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.InvokeFromStack();
	}

	private static void ExecuteConvertIntPtr(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase source = dispatcher.PopValue();
		IntPtr value = source.GetKind() switch
		{
			1 => new IntPtr((long)checked((uint)((CountedItem)source).GetInt32())),
			8 => new IntPtr(checked((long)((FloatCell)source).GetDouble())),
			13 => new IntPtr(checked((long)(ulong)((Int64Value)source).Value())),
			19 => new IntPtr(checked((long)Convert.ToUInt64(((EnumHolder)source).GetEnumValue()))),
			_ => throw new InvalidOperationException(),
		};
		IntPtrOperand pointer = new IntPtrOperand();
		pointer.SetPointer(value);
		dispatcher.PushValue(pointer);
	}

	private static void ExecuteStoreStack(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.InvokeConstructorOrMethod(operand);
	}

	private static void ExecutePushBool(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.CompareAndPush(false, false);
	}

	private static void ExecuteUnsupported(Dispatcher2 dispatcher, OperandBase operand)
	{
		throw new NotSupportedException(ResourceStrings.Get(844091665));
	}

	private string ResolveString(int token)
	{
		Dictionary<int, object> cache = ResolvedTokens;
		lock (cache)
		{
			if (ResolvedTokens.TryGetValue(token, out var value))
			{
				return (string)value;
			}

			StateRecord record = this.ReadObjectLocked(token);
			// Strings from module tokens are returned without caching. Only descriptor strings are
			// cached.
			if (record.GetSource() == 0)
			{
				return module.ResolveString(record.GetToken());
			}

			string text = ((TextSetting)record.GetDescriptor()).GetText();
			ResolvedTokens.Add(token, text);
			return text;
		}
	}

	private static void ExecuteStoreZero(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.PushInt322(0);
	}

	private string FormatTypeName(ArchiveHeader header)
	{
		Type type = this.ResolveTypeToken(header.GetOffset(), false);
		TileInfo[] tiles = header.GetTiles();
		string[] names = new string[tiles.Length];
		for (int i = 0; i < tiles.Length; i++)
		{
			// A parameter type that does not resolve leaves a null entry, which string.Join writes
			// as empty.
			names[i] = this.ResolveTypeToken(tiles[i].GetLevel(), false)?.FullName;
		}

		string text = string.Join(ResourceStrings.Get(844091920), names);
		return type.FullName + ResourceStrings.Get(844091931) + header.GetLabel() + ResourceStrings.Get(844091907) + text + ResourceStrings.Get(844091915);
	}

	private static void ExecuteLoadNullType(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToType(TypeHelpers.ObjectType);
	}

	/// <summary>
	/// Without checkOverflow the value keeps its low 16 bits: 40000 becomes -25536. The result is
	/// pushed sign-extended as int32.
	/// </summary>
	private void ExecuteConvertInt16(bool checkOverflow)
	{
		OperandBase source = this.PopValue();
		short num = source.GetKind() switch
		{
			0 => IntPtr.Size == 4
				? (checkOverflow ? checked((short)((IntPtr)((IntPtrOperand)source).GetPointer()).ToInt32()) : unchecked((short)((IntPtr)((IntPtrOperand)source).GetPointer()).ToInt32()))
				: (checkOverflow ? checked((short)((IntPtr)((IntPtrOperand)source).GetPointer()).ToInt64()) : unchecked((short)((IntPtr)((IntPtrOperand)source).GetPointer()).ToInt64())),
			1 => (checkOverflow ? checked((short)((CountedItem)source).GetInt32()) : unchecked((short)((CountedItem)source).GetInt32())),
			13 => (checkOverflow ? checked((short)((Int64Value)source).Value()) : unchecked((short)((Int64Value)source).Value())),
			19 => (checkOverflow ? checked((short)Convert.ToUInt64(((EnumHolder)source).GetEnumValue())) : unchecked((short)Convert.ToUInt64(((EnumHolder)source).GetEnumValue()))),
			8 => (checkOverflow ? checked((short)((FloatCell)source).GetDouble()) : unchecked((short)((FloatCell)source).GetDouble())),
			_ => throw new InvalidOperationException(),
		};

		CountedItem result = new CountedItem();
		result.SetInt32(num);
		this.PushValue(result);
	}

	private static void ExecuteConvertUInt64(Dispatcher2 dispatcher, OperandBase operand)
	{
		OperandBase source = dispatcher.PopValue();
		ulong value = source.GetKind() switch
		{
			0 => IntPtr.Size == 4
				? unchecked((ulong)(uint)((IntPtr)((IntPtrOperand)source).GetPointer()).ToInt32())
				: unchecked((ulong)((IntPtr)((IntPtrOperand)source).GetPointer()).ToInt64()),
			1 => unchecked((uint)((CountedItem)source).GetInt32()),
			13 => unchecked((ulong)((Int64Value)source).Value()),
			19 => Convert.ToUInt64(((EnumHolder)source).GetEnumValue()),
			8 => checked((ulong)((FloatCell)source).GetDouble()),
			_ => throw new InvalidOperationException(),
		};
		// Stored as the same 64-bit pattern: ulong.MaxValue is held as -1.
		dispatcher.PushValue(new Int64Value(unchecked((long)value)));
	}

	private static bool IsWithinRange(uint value, uint start, uint length)
	{
		if (value < start)
		{
			return false;
		}

		// The upper bound is inclusive: start 10 and length 5 accept 10 through 15.
		return value <= start + length;
	}

	private static Exception CreateMethodAccessException(string typeName, string memberName)
	{
		string first = ResourceStrings.Get(844092076) + typeName + ResourceStrings.Get(844091720);
		string second = ResourceStrings.Get(844093386) + memberName + ResourceStrings.Get(844091720);
		return new MethodAccessException(BuildErrorMessage(first, second));
	}

	private int GetVersionCode()
	{
		return 755226689;
	}

	private LayerInfo[] ReadArguments(BinaryStreamReader reader)
	{
		// The count is a 16-bit value, so at most 32767 entries. A negative count makes array
		// creation throw.
		LayerInfo[] array = new LayerInfo[reader.ReadInt16()];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.ReadArgumentInfo(reader);
		}

		return array;
	}

	private void StoreIntoTarget(ReadOnlyValueBase target, OperandBase value)
	{
		switch (target.GetKind())
		{
			case 2:
				((PageState)target).GetState().Assign(value);
				break;
			case 23:
				localSlots[((IntValue)target).Number()].Assign(value);
				break;
			case 18:
				{
					FieldValueNode node = (FieldValueNode)target;
					FieldInfo field = node.GetField();
					// The value is converted to the field's type before assignment.
					OperandBase converted = OperandBase.Create(value.GetValue(), field.FieldType);
					field.SetValue(node.GetValue8(), converted.GetValue());
					ReadOnlyValueBase inner = node.GetInnerNode();
					// For a field of a struct, the updated containing value is stored back into
					// its own location. Without this the change would stay in a copy, and the
					// recursion walks nested struct chains.
					if (inner != null && field.DeclaringType.IsValueType)
					{
						this.StoreIntoTarget(inner, OperandBase.Create(node.GetValue8(), null));
					}

					break;
				}
			case 11:
			case 24:
				{
					TypedItem item = (TypedItem)target;
					OperandBase converted = OperandBase.Create(value.GetValue(), item.GetValueType());
					item.SetValue2(converted.GetValue());
					break;
				}
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	private void StoreArgument(int index)
	{
		OperandBase value = this.PopValue();
		ConvertedArgs[index].Assign(value);
	}

	private static void ExecuteClearFlag(Dispatcher2 dispatcher, OperandBase operand)
	{
		dispatcher.ConvertToInt32(false);
	}
}
