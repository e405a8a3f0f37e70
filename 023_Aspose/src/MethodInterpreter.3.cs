/*
 * Opcode handlers and helpers for MethodInterpreter. Each static Op method takes the interpreter
 * and one operand, reads values through mxe and hands results to c, or sets a branch target with
 * SetPendingUInt. The conversion and comparison helpers switch on a value's Code(), which the
 * casts tie to value kinds: 0 NativeIntValue, 1 Int32Value, 8 DoubleValue, 13 Int64Value, 19
 * EnumValue, 20 NativeUIntValue. Calls go three ways: InvokeMethodToken through reflection,
 * ExecuteCall through a nested MethodInterpreter reading a body at a token offset, and
 * InvokeGuarded, which switches to a cached call site. Shared state includes the static callCounts
 * dictionary (always locked), callStack, dispatchRules and the frame stack.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.IO.Compression;

internal sealed partial class MethodInterpreter
{
	/// <summary>
	/// Per-frame state; Dispose releases the reader v and the stream c, and a null check keeps it
	/// from failing on either one when unset.
	/// </summary>
	private sealed class FrameState : IDisposable
	{
		/// <summary>
		/// OpPopScope checks d.WiFd() against the depth it is given, and adds d.d() to the
		/// instruction pointer when this frame is left.
		/// </summary>
		public OperandInfo d;

		public ByteReader2 v;

		public ByteStream c;

		public long t;

		public FrameState()
		{
		}

		public void Dispose()
		{
			IDisposable iDisposable = v;
			if (iDisposable != null)
			{
				iDisposable.Dispose();
				iDisposable = null;
			}
			if (c != null)
			{
				c.Dispose();
				c = null;
			}
		}
	}

	private sealed class InterpreterMarker
	{
		public InterpreterMarker()
		{
		}
	}

	private sealed partial class IndexedComparer<T> : IComparer<KeyValuePair<int, T>>
	{
		private readonly Comparison<T> comparison;
	}

	/// <summary>
	/// Returns a cached invoker's result when one exists for the method and virtual flag. Otherwise
	/// each uncached call bumps a per-method count and goes through plain reflection (InvokeMember)
	/// until the count reaches 50. Example: calls 1 to 50 see counts 0 to 49 and use reflection;
	/// call 51 sees 50 and builds a call site.
	/// </summary>
	private static object InvokeGuarded(MethodBase method, object instance, object[] parameters, bool isVirtual)
	{
		MethodKey key = new MethodKey(method, isVirtual);
		MethodInvoker invoker = LookupMethodCache(key);
		if (invoker == null)
		{
			bool flag = false;
			// callCounts is static, so calls from different interpreters share it and the read and
			// the increment must happen under one lock.
			lock (callCounts)
			{
				int value;
				callCounts.TryGetValue(method, out value);
				flag = value >= 50;
				if (!flag)
				{
					callCounts[method] = value + 1;
				}
			}
			// Reflection is also skipped, whatever the count, for a non-virtual instance method
			// with a null instance (constructors excepted), for any by-ref parameter, and for
			// varargs calling conventions.
			flag = (flag || (!isVirtual && instance == null && !method.IsStatic && !method.IsConstructor) || HasByRefParameter(method) || (method.CallingConvention & CallingConventions.Any) == CallingConventions.VarArgs);
			if (!flag)
			{
				return InvokeMember(method, instance, parameters);
			}
			invoker = GetOrCreateCallSite(key);
			// The count is removed once GetOrCreateCallSite has returned, so the dictionary does
			// not keep the entry.
			lock (callCounts)
			{
				callCounts.Remove(method);
			}
		}
		return invoker(instance, parameters);
	}

	private static void OpPushInt3(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushInt(3);
	}

	public void RunStreamMethod(Stream stream, string src_file, object[] ctor_params)
	{
		Execute(stream, src_file, ctor_params);
	}

	/// <summary>
	/// Answers some calls without invoking them and returns true when objRef holds the result.
	/// Nullable members are matched by name; a member of the type held in appDomainType returns an
	/// Assembly; a member of the type held in methodBaseType returns a MethodBase; methods on
	/// arrays of rank two or more go to TryResolveArrayMethod. Returns false when the call must be
	/// made for real.
	/// </summary>
	private bool TryInvokeSpecialMethod(MethodBase inl, object instance, ref object objRef, object[] parameters)
	{
		Type declaringType = inl.DeclaringType;
		if ((object)declaringType == null)
		{
			return false;
		}
		if (TypeUtilities.IsNullableType(declaringType))
		{
			string name = inl.Name;
			if (name.Equals(ResourceStrings.GetString(-1405735284), StringComparison.Ordinal))
			{
				// The result is whether the boxed nullable instance is non-null.
				objRef = instance != null;
			}
			else if (name.Equals(ResourceStrings.GetString(-1405735269), StringComparison.Ordinal))
			{
				if (instance == null)
				{
					// Reading Value of a null bool? throws InvalidOperationException, so this
					// member fails when the instance is null.
					bool? missing = null;
					return missing.Value;
				}
				objRef = instance;
			}
			else if (name.Equals(ResourceStrings.GetString(-1405735253), StringComparison.Ordinal))
			{
				// Takes no arguments: return the instance. Takes one argument: return the
				// instance, or that argument when the instance is null. Any other count is left
				// unhandled.
				int num = parameters.Length;
				if (num == 0)
				{
					objRef = instance;
				}
				else
				{
					if (num != 1)
					{
						return false;
					}
					if (instance != null)
					{
						objRef = instance;
					}
					else
					{
						objRef = parameters[0];
					}
				}
			}
			else
			{
				// Any other Nullable member is only answered for a non-static call with a null
				// instance, and then yields null.
				if (instance != null || inl.IsStatic)
				{
					return false;
				}
				objRef = null;
			}
			return true;
		}
		if ((object)declaringType == appDomainType)
		{
			string name2 = inl.Name;
			if (name2.Equals(ResourceStrings.GetString(-1405735229), StringComparison.Ordinal))
			{
				objRef = TypeUtilities.DeclaringAssembly;
				return true;
			}
			// The first Assembly found in argumentValues wins. If none is found, control falls
			// through to return false.
			if (argumentValues != null && name2.Equals(ResourceStrings.GetString(-1405735194), StringComparison.Ordinal))
			{
				object[] array = argumentValues;
				foreach (object obj in array)
				{
					Assembly assembly = obj as Assembly;
					if (assembly != null)
					{
						objRef = assembly;
						return true;
					}
				}
			}
		}
		else if ((object)declaringType == methodBaseType)
		{
			if (inl.Name.Equals(ResourceStrings.GetString(-1405735169), StringComparison.Ordinal))
			{
				if (argumentValues != null)
				{
					object[] array = argumentValues;
					foreach (object obj2 in array)
					{
						MethodBase methodBase = obj2 as MethodBase;
						if (methodBase != null)
						{
							objRef = methodBase;
							return true;
						}
					}
				}
				// With no MethodBase in argumentValues, GetCurrentMethod runs here and so returns
				// this method, TryInvokeSpecialMethod.
				objRef = MethodBase.GetCurrentMethod();
				return true;
			}
		}
		else if (declaringType.IsArray && declaringType.GetArrayRank() >= 2)
		{
			return TryResolveArrayMethod(inl, instance, ref objRef, parameters);
		}
		return false;
	}

	private static void OpPushModuleType(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.mxv(TypeUtilities.ObjectType);
	}

	private static void OpDuplicate(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.c(operand);
	}

	private static void OpPushTrue(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushSizedIntValue(true);
	}

	/// <summary>
	/// The second mxe call supplies the left operand. The branch is taken when
	/// IsLessThanOrEqual(left, right) is false.
	/// </summary>
	private static void OpBranchIfSame(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter right = interpreter.mxe();
		if (!IsLessThanOrEqual(interpreter.mxe(), right))
		{
			uint target = (operand as UInt32Value).d();
			interpreter.SetPendingUInt(target);
		}
	}

	/// <summary>
	/// Constructors run through Activator.CreateInstance with public and non-public instance
	/// binding. When that binding is ambiguous, the given ConstructorInfo is invoked directly
	/// instead. Other methods use MethodBase.Invoke on the instance.
	/// </summary>
	private static object InvokeMember(MethodBase ctor, object instance, object[] parameters)
	{
		if (ctor.IsConstructor)
		{
			try
			{
				return Activator.CreateInstance(ctor.DeclaringType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
			}
			catch (AmbiguousMatchException)
			{
				return (ctor as ConstructorInfo).Invoke(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
			}
		}
		return ctor.Invoke(instance, parameters);
	}

	private static void OpPushTwo(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.LoadArgument(2);
	}

	private static void OpConvertInt16Checked(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.ConvertToInt16(true);
	}

	/// <summary>
	/// True while a value sits in peekedOperand or evalStack still holds entries.
	/// </summary>
	private bool HasPendingWork()
	{
		if (peekedOperand == null)
		{
			return evalStack.Count != 0;
		}
		return true;
	}

	private static void OpPushMethodById(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushLocsytaFenble(3);
	}

	/// <summary>
	/// Resolves the method token and passes it to c wrapped in a MethodHolder, not as a MethodBase.
	/// </summary>
	private static void OpLoadMethodRef(MethodInterpreter interpreter, ValueAdapter operand)
	{
		Int32Value w = operand as Int32Value;
		MethodBase methodBase = interpreter.ResolveMethodBase(w.d());
		MethodHolder holder = new MethodHolder();
		holder.SetMethod(methodBase);
		interpreter.c(holder);
	}

	/// <summary>
	/// Accepts only a generic method definition whose parameter count and generic-argument count
	/// equal the descriptor's. Each non-null descriptor entry must match through
	/// TryMatchTypeArgument, and null entries act as wildcards. points adds up the parameter scores
	/// only; the return type can reject a candidate but never adds to its score.
	/// </summary>
	private bool MatchGenericMethod(MethodInfo gm, DescriptorBlock i, Type[] args, out int points)
	{
		points = 0;
		if (!gm.IsGenericMethodDefinition)
		{
			return false;
		}
		ParameterInfo[] parameters = gm.GetParameters();
		if (parameters.Length != i.GetInnerItems().Length)
		{
			return false;
		}
		if (gm.GetGenericArguments().Length != i.GetOuterItems().Length)
		{
			return false;
		}
		// Index -1 stands for the return type, and 0 and up for the parameters.
		for (int num = -1; num < parameters.Length; num++)
		{
			Type type = (num == -1) ? gm.ReturnType : parameters[num].ParameterType;
			if (args != null && type.IsGenericParameter && (object)type.DeclaringMethod != null)
			{
				// A method-level generic parameter is replaced by the argument at its position. A
				// null entry in args, left by ResolveMethod for a null outer item, keeps the
				// generic parameter itself.
				type = (args[type.GenericParameterPosition] ?? type);
			}
			TypeArgument2 argument = (num == -1) ? i.GetSecondaryType() : i.GetInnerItems()[num];
			if (!(argument != null))
			{
				continue;
			}
			if (!TryMatchTypeArgument(type, argument, out int eqPoints))
			{
				return false;
			}
			if (num >= 0)
			{
				points += eqPoints;
			}
		}
		return true;
	}

	private static void OpPushOne(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushInt(1);
	}

	private static void OpPushTrueFlag(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.ConvToUInt32(true);
	}

	private static void OpPushIntegerValue(MethodInterpreter interpreter, ValueAdapter operand)
	{
		UShortValue e = operand as UShortValue;
		interpreter.StoreLocal((int)e.Code());
	}

	private static void OpPushReference(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter value = interpreter.mxe();
		interpreter.c(interpreter.mxr(value));
	}

	private static void OpPushUInt32Type(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.LoadElement(typeof(uint));
	}

	/// <summary>
	/// Converts one value to a byte and passes it to c as an Int32Value. With sign set, every cast
	/// is checked and out-of-range input throws OverflowException; without it the value keeps only
	/// its low 8 bits. Example: Int32 300 becomes 44 unchecked and throws checked; -1 becomes 255
	/// unchecked and throws checked, because casting it to uint overflows. Unknown codes throw
	/// InvalidOperationException.
	/// </summary>
	private void ConvertToByte(bool sign)
	{
		ValueAdapter n = mxe();
		int num = n.Code();
		byte target;
		switch (num)
		{
		case 0:
			// IntPtr.Size chooses 32-bit or 64-bit handling for native ints; on 64-bit a checked
			// negative value throws at the ulong cast.
			if (IntPtr.Size == 4)
			{
				if (sign)
				{
					target = checked((byte)(int)(n as NativeIntValue).d());
				}
				else
				{
					target = (byte)(int)(n as NativeIntValue).d();
				}
			}
			else if (sign)
			{
				target = checked((byte)(ulong)(long)(n as NativeIntValue).d());
			}
			else
			{
				target = (byte)(long)(n as NativeIntValue).d();
			}
			break;
		case 1:
			if (sign)
			{
				target = checked((byte)(uint)(n as Int32Value).d());
			}
			else
			{
				target = (byte)(n as Int32Value).d();
			}
			break;
		case 8:
			if (sign)
			{
				target = checked((byte)(n as DoubleValue).d());
			}
			else
			{
				target = (byte)(n as DoubleValue).d();
			}
			break;
		case 13:
			if (sign)
			{
				target = checked((byte)(ulong)(n as Int64Value).Code());
			}
			else
			{
				target = (byte)(n as Int64Value).Code();
			}
			break;
		case 19:
			if (sign)
			{
				target = checked((byte)Convert.ToUInt64((n as EnumValue).d()));
			}
			else
			{
				target = (byte)Convert.ToUInt64((n as EnumValue).d());
			}
			break;
		case 20:
			if (UIntPtr.Size == 4)
			{
				if (sign)
				{
					target = checked((byte)(uint)(n as NativeUIntValue).d());
				}
				else
				{
					target = (byte)(uint)(n as NativeUIntValue).d();
				}
			}
			else if (sign)
			{
				target = checked((byte)(ulong)(n as NativeUIntValue).d());
			}
			else
			{
				target = (byte)(ulong)(n as NativeUIntValue).d();
			}
			break;
		default:
			throw new InvalidOperationException();
		}
		c(new Int32Value(target));
	}

	/// <summary>
	/// Resolves the field token with mxj and takes the owning value from mxe. An
	/// UnsupportedValueBase is first passed through d to obtain the object. The FieldSlot keeps the
	/// field, that object and the original reference, which is null for other values.
	/// </summary>
	private static void OpLoadField(MethodInterpreter interpreter, ValueAdapter operand)
	{
		int num = (operand as Int32Value).d();
		FieldInfo fieldInfo = interpreter.mxj(num);
		ValueAdapter value = interpreter.mxe();
		object relocatedValue;
		if (value is UnsupportedValueBase stack)
		{
			relocatedValue = interpreter.d(stack).niFd();
		}
		else
		{
			relocatedValue = value.niFd();
		}
		interpreter.c(new FieldSlot(fieldInfo, relocatedValue, value as UnsupportedValueBase));
	}

	/// <summary>
	/// Wraps each incoming object in a ValueAdapter using the types listed by context2.ijn().
	/// parameterPtrs must have at least as many entries as that list.
	/// </summary>
	private ValueAdapter[] BuildArgumentValues(object[] parameterPtrs)
	{
		StateHolder[] array = context2.ijn();
		int num = array.Length;
		ValueAdapter[] array2 = new ValueAdapter[num];
		for (int i = 0; i < num; i++)
		{
			object obj = parameterPtrs[i];
			Type type = ResolveTypeById(array[i].GetValue(), false);
			Type type2 = null;
			Type type3 = TypeUtilities.StripByRefOrPointer(type);
			// For object and Nullable types the declared type is kept, because a boxed Nullable
			// reports its underlying type from GetType. Otherwise the runtime type is used, or the
			// declared type when the object is null.
			if ((object)type3 == TypeUtilities.ObjectType || TypeUtilities.IsNullableType(type3))
			{
				type2 = type;
			}
			else
			{
				type2 = ((obj != null) ? obj.GetType() : type);
			}
			// Throws only for a by-ref declared type when neither it nor its element type accepts
			// the runtime type. A mismatch on a type that is not by-ref passes through to
			// ValueAdapter.Create.
			if (obj != null && !type.IsAssignableFrom(type2) && type.IsByRef && !type.GetElementType().IsAssignableFrom(type2))
			{
				throw new ArgumentException(string.Format(ResourceStrings.GetString(-1405735639), type2, type));
			}
			array2[i] = ValueAdapter.Create(obj, type2);
		}
		// When context2.ijr() is false and the type from ijp() is a value type, slot 0 is wrapped
		// in a BoxedValue2.
		if (!context2.ijr() && ResolveTypeById(context2.ijp(), false).IsValueType)
		{
			BoxedValue2 boxed = new BoxedValue2();
			boxed.d(array2[0]);
			array2[0] = boxed;
		}
		// Any slot whose descriptor IsEnabled() is wrapped in a BoxedValue2 as well, on top of any
		// wrapping already applied to slot 0.
		for (int j = 0; j < num; j++)
		{
			if (array[j].IsEnabled())
			{
				BoxedValue2 boxed = new BoxedValue2();
				boxed.d(array2[j]);
				array2[j] = boxed;
			}
		}
		return array2;
	}

	private static bool AlwaysFalse(object o)
	{
		return false;
	}

	private static void OpPopToStack(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.InvokeMethodToken(operand);
	}

	private static void OpLoadTypeByToken(MethodInterpreter interpreter, ValueAdapter operand)
	{
		int num = (operand as Int32Value).d();
		Type type = interpreter.ResolveTypeById(num, true);
		interpreter.StoreFieldOfType(type);
	}

	/// <summary>
	/// Resolves a generic method from a descriptor. It resolves the declaring type and the generic
	/// arguments, where a null outer item stays null. It then scores every method of that name with
	/// MatchGenericMethod and instantiates the winner with MakeGenericMethod.
	/// </summary>
	private MethodBase ResolveMethod(DescriptorBlock descriptor)
	{
		Type type = ResolveTypeById(descriptor.GetPrimaryType().lfu(), false);
		BindingFlags targetBindingFlag = BindingFlagsFor(descriptor.IsFlagOneSet());
		Type[] array = null;
		TypeArgument2[] array2 = descriptor.GetOuterItems();
		if (array2 != null)
		{
			array = new Type[array2.Length];
			for (int i = 0; i < array.Length; i++)
			{
				TypeArgument2 argument = array2[i];
				if (argument != null)
				{
					array[i] = ResolveTypeById(argument.lfu(), true);
				}
			}
		}
		MemberInfo[] member = type.GetMember(descriptor.GetName(), MemberTypes.Method, targetBindingFlag);
		MethodInfo methodInfo = null;
		// Starting at -1 lets a candidate that scores 0 still win. The strict > keeps the earliest
		// candidate on a tie.
		int num = -1;
		MemberInfo[] array3 = member;
		for (int j = 0; j < array3.Length; j++)
		{
			MethodInfo methodInfo2 = (MethodInfo)array3[j];
			if (MatchGenericMethod(methodInfo2, descriptor, array, out var num2) && num2 > num)
			{
				methodInfo = methodInfo2;
				num = num2;
			}
		}
		if (methodInfo == null)
		{
			// No candidate matched, so the type name and method name are reported.
			throw new Exception(string.Format(ResourceStrings.GetString(-1405735338), type.Name, descriptor.GetName()));
		}
		return methodInfo.MakeGenericMethod(array);
	}

	private static void OpSizeOfType(MethodInterpreter interpreter, ValueAdapter operand)
	{
		int num = (operand as Int32Value).d();
		Type type = interpreter.ResolveTypeById(num, true);
		// The size pushed is the managed size of the type, as the sizeof instruction reports it.
		interpreter.c(new Int32Value(GetManagedSize(type)));
	}

	/// <summary>
	/// Builds a DynamicMethod in the type's module with visibility checks skipped, so non-public
	/// types work too. It emits Sizeof and Ret and invokes it. A new method is emitted on every
	/// call.
	/// </summary>
	private static int GetManagedSize(Type type)
	{
		DynamicMethod method = new DynamicMethod("sizeOf", typeof(int), Type.EmptyTypes, type.Module, true);
		ILGenerator il = method.GetILGenerator();
		il.Emit(OpCodes.Sizeof, type);
		il.Emit(OpCodes.Ret);
		return (int)method.Invoke(null, null);
	}

	private static void OpPushIntegerToken(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushLocsytaFenble((int)(operand as UShortValue).Code());
	}

	/// <summary>
	/// Pushes 1 when CompareOperandsLessThan(left, right) returns true, else 0. The first mxe call
	/// gives the right operand.
	/// </summary>
	private static void OpCompareEqual(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter refnum = interpreter.mxe();
		ValueAdapter value = interpreter.mxe();
		interpreter.c(new Int32Value(CompareOperandsLessThan(value, refnum) ? 1 : 0));
	}

	/// <summary>
	/// Takes three values through mxe in this order: the value, the index (as a long from mwk),
	/// then the array. long and ulong arrays are written directly after conversion. Enum element
	/// types go to StoreArrayElement with their own type, and every other element type goes with
	/// typeof(long).
	/// </summary>
	private static void OpStoreArrayElement(MethodInterpreter interpreter, ValueAdapter operand)
	{
		object obj = interpreter.mxe().niFd();
		long num = interpreter.mwk();
		Array array = (Array)interpreter.mxe().niFd();
		Type elementType = array.GetType().GetElementType();
		if (elementType == typeof(long))
		{
			ValueAdapter converted = ValueAdapter.Create(obj, typeof(long));
			((long[])array)[num] = (long)converted.niFd();
		}
		else if (elementType == typeof(ulong))
		{
			ValueAdapter converted2 = ValueAdapter.Create(obj, typeof(ulong));
			((ulong[])array)[num] = (ulong)converted2.niFd();
		}
		else if (elementType.IsEnum)
		{
			interpreter.StoreArrayElement(elementType, obj, num, array);
		}
		else
		{
			interpreter.StoreArrayElement(typeof(long), obj, num, array);
		}
	}

	private static void OpPushNull(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.c(new NullValue());
	}

	/// <summary>
	/// For a double left operand (Code 8) the branch is taken when n(left, right) is false; for
	/// other kinds it is taken when IsGreaterThan is false.
	/// </summary>
	private static void OpBranchIfFalse(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter right = interpreter.mxe();
		ValueAdapter left = interpreter.mxe();
		bool flag = ((left.Code() == 8) ? (!n(left, right)) : (!IsGreaterThan(left, right)));
		if (flag)
		{
			uint target = (operand as UInt32Value).d();
			interpreter.SetPendingUInt(target);
		}
	}

	/// <summary>
	/// Joins the full name of the type from ijp(), the name from ijo() and the parameter type names
	/// between resource-string separators. A parameter type that does not resolve yields null,
	/// which string.Join renders as empty.
	/// </summary>
	private string BuildSignatureName(CompileOptions i)
	{
		Type type = ResolveTypeById(i.ijp(), false);
		StateHolder[] array = i.ijn();
		string[] array2 = new string[array.Length];
		for (int j = 0; j < array.Length; j++)
		{
			array2[j] = ResolveTypeById(array[j].GetValue(), false)?.FullName;
		}
		string arg = string.Join(ResourceStrings.GetString(-1405736713), array2);
		return type.FullName + ResourceStrings.GetString(-1405736708) + i.ijo() + ResourceStrings.GetString(-1405736956) + arg + ResourceStrings.GetString(-1405736948);
	}

	/// <summary>
	/// Reads a static field (null target) and wraps the result with the field's declared type
	/// rather than its runtime type.
	/// </summary>
	private static void OpLoadStaticField(MethodInterpreter interpreter, ValueAdapter operand)
	{
		int num = (operand as Int32Value).d();
		FieldInfo fieldInfo = interpreter.mxj(num);
		object value = fieldInfo.GetValue(null);
		interpreter.c(ValueAdapter.Create(value, fieldInfo.FieldType));
	}

	private static void OpPushBoolPair(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.ApplyBinaryOp(true, false);
	}

	/// <summary>
	/// Converts values from mxe, last parameter first, to each parameter type and invokes the
	/// method with a null instance. UnsupportedValueBase inputs are remembered by index so the
	/// matching array slots can be written back after the call. The result is wrapped with the
	/// method's declaring type.
	/// </summary>
	private void InvokeMethodToken(ValueAdapter ptr)
	{
		int num = (ptr as Int32Value).d();
		MethodBase methodBase = ResolveMethodBase(num);
		Type declaringType = methodBase.DeclaringType;
		ParameterInfo[] parameters = methodBase.GetParameters();
		int num2 = parameters.Length;
		object[] array = new object[num2];
		Dictionary<int, UnsupportedValueBase> dictionary = new Dictionary<int, UnsupportedValueBase>();
		for (int num3 = num2 - 1; num3 >= 0; num3--)
		{
			ValueAdapter value = mxe();
			if (value is UnsupportedValueBase target)
			{
				dictionary.Add(num3, target);
				value = d(target);
			}
			// A value that carries its own type is first normalized to that type, then converted
			// to the parameter type.
			if (value.GetValueType() != null)
			{
				value = ValueAdapter.Create(null, value.GetValueType()).Resolve(value);
			}
			ValueAdapter converted = ValueAdapter.Create(null, parameters[num3].ParameterType).Resolve(value);
			array[num3] = converted.niFd();
		}
		object search;
		try
		{
			search = InvokeMethod(methodBase, null, array, false);
		}
		catch (TargetInvocationException ex)
		{
			Exception ex2 = ex.InnerException ?? ex;
			v(ex2);
			return;
		}
		foreach (KeyValuePair<int, UnsupportedValueBase> item in dictionary)
		{
			StoreTarget(item.Value, ValueAdapter.Create(array[item.Key], null));
		}
		c(ValueAdapter.Create(search, declaringType));
	}

	private static void OpPushNullType(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.StoreFieldOfType(cachedType);
	}

	private static void OpPushFour(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushInt(4);
	}

	private static void OpPushZero(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.PushLocsytaFenble(0);
	}

	private static void OpBranchIfEqualValues(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter right = interpreter.mxe();
		if (CompareOperandsLessThan(interpreter.mxe(), right))
		{
			uint target = (operand as UInt32Value).d();
			interpreter.SetPendingUInt(target);
		}
	}

	private static void OpNop(MethodInterpreter interpreter, ValueAdapter operand)
	{
	}

	/// <summary>
	/// Same conversion scheme as ConvertToByte, but to short, and the result is sign-extended into
	/// an Int32Value. There is no case 20, so a NativeUIntValue throws InvalidOperationException.
	/// Example: unchecked 40000 gives -25536; checked it throws OverflowException.
	/// </summary>
	private void ConvertToInt16(bool sign)
	{
		ValueAdapter n = mxe();
		int num = n.Code();
		short num2;
		switch (num)
		{
		case 0:
			if (IntPtr.Size == 4)
			{
				if (sign)
				{
					num2 = checked((short)(int)(n as NativeIntValue).d());
				}
				else
				{
					num2 = (short)(int)(n as NativeIntValue).d();
				}
			}
			else if (sign)
			{
				num2 = checked((short)(long)(n as NativeIntValue).d());
			}
			else
			{
				num2 = (short)(long)(n as NativeIntValue).d();
			}
			break;
		case 1:
			if (sign)
			{
				num2 = checked((short)(n as Int32Value).d());
			}
			else
			{
				num2 = (short)(n as Int32Value).d();
			}
			break;
		case 8:
			if (sign)
			{
				num2 = checked((short)(n as DoubleValue).d());
			}
			else
			{
				num2 = (short)(n as DoubleValue).d();
			}
			break;
		case 13:
			if (sign)
			{
				num2 = checked((short)(n as Int64Value).Code());
			}
			else
			{
				num2 = (short)(n as Int64Value).Code();
			}
			break;
		case 19:
			if (sign)
			{
				num2 = checked((short)Convert.ToUInt64((n as EnumValue).d()));
			}
			else
			{
				num2 = (short)Convert.ToUInt64((n as EnumValue).d());
			}
			break;
		default:
			throw new InvalidOperationException();
		}
		Int32Value w = new Int32Value();
		w.d(num2);
		c(w);
	}

	/// <summary>
	/// Records v in currentInstance. A non-null v clears callStack; a null v pushes
	/// PendingCall(size) first. Each rule whose range, from jwc() to c(), contains currentOffset
	/// may then push a PendingCall, and ProcessScopeStack runs last.
	/// </summary>
	private void DispatchHandlers(object v, uint size)
	{
		bool flag = v != null;
		currentInstance = v;
		if (flag)
		{
			callStack.Clear();
		}
		hasRootValue = flag;
		if (!flag)
		{
			callStack.Push(new PendingCall(size));
		}
		DispatchRule[] array = dispatchRules;
		foreach (DispatchRule rule in array)
		{
			if (!IsInRange(currentOffset, rule.jwc(), rule.c()))
			{
				continue;
			}
			switch (rule.v())
			{
			// Kind 2 pushes for a non-null v, or when size lies outside the rule's range.
			case 2:
				if (flag || !IsInRange(size, rule.jwc(), rule.c()))
				{
					callStack.Push(new PendingCall(rule.jwb()));
				}
				break;
			case 1:
				if (flag)
				{
					callStack.Push(new PendingCall(rule.jwb()));
				}
				break;
			case 4:
				if (flag)
				{
					callStack.Push(new PendingCall(rule.t(), v));
				}
				break;
			// Kind 0 matches when v's runtime type equals or derives from the resolved type and
			// then clears hasRootValue. The loop keeps going, so later matching rules can still
			// push.
			case 0:
				if (flag)
				{
					Type type = v.GetType();
					Type type2 = ResolveTypeById(rule.d(), true);
					if (type == type2 || type.IsSubclassOf(type2))
					{
						callStack.Push(new PendingCall(rule.jwb(), v));
						hasRootValue = false;
					}
				}
				break;
			}
		}
		ProcessScopeStack();
	}

	/// <summary>
	/// Reads the method header at the token offset and checks it with CheckMethodSecurity. When
	/// targetType is set together with the flag, it first tries to bind a real method on targetType
	/// by name and parameter types. Otherwise it converts the arguments and runs the body in a new
	/// MethodInterpreter.
	/// </summary>
	private void ExecuteCall(int token, Type[] typeArgs, Type[] constraints, bool ldvirtftnOrCtorF2)
	{
		codeReader.d().Seek2(token, 0);
		mwq(codeReader);
		CompileOptions h = ReadMethodHeader(codeReader);
		CheckMethodSecurity(h);
		int count = h.ijn().Length;
		object[] values = new object[count];
		ValueAdapter[] originals = new ValueAdapter[count];
		if (targetType != null & ldvirtftnOrCtorF2)
		{
			// When h.ijr() is false, argument 0 is excluded from the lookup types. targetType is
			// cleared whether or not a method is found.
			int first = !h.ijr() ? 1 : 0;
			Type[] array = new Type[count - first];
			for (int num5 = count - 1; num5 >= first; num5--)
			{
				array[num5 - first] = ResolveTypeById(h.ijn()[num5].GetValue(), true);
			}
			MethodInfo method = targetType.GetMethod(h.ijo(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.GetProperty | BindingFlags.SetProperty, null, array, null);
			targetType = null;
			if (method != null)
			{
				mxq(method, true);
				return;
			}
		}
		for (int num = count - 1; num >= 0; num--)
		{
			ValueAdapter n2 = mxe();
			originals[num] = n2;
			if (n2 is UnsupportedValueBase o)
			{
				n2 = d(o);
			}
			if (n2.GetValueType() != null)
			{
				n2 = ValueAdapter.Create(null, n2.GetValueType()).Resolve(n2);
			}
			ValueAdapter n3 = ValueAdapter.Create(null, ResolveTypeById(h.ijn()[num].GetValue(), true)).Resolve(n2);
			values[num] = n3.niFd();
			// With the flag set and h.ijr() false, a null argument 0 throws NullReferenceException
			// before the call.
			if (num == 0 & ldvirtftnOrCtorF2 && !h.ijr() && values[num] == null)
			{
				throw new NullReferenceException();
			}
		}
		MethodInterpreter callee = new MethodInterpreter(context);
		object[] extra = new object[] { module.Assembly };
		object obj;
		try
		{
			obj = callee.ReadObjectGraph(codeStream, token, values, typeArgs, constraints, extra);
		}
		finally
		{
			// Write-back runs even when the callee throws. With h.ijr() false the indices rotate;
			// for example count 3 visits 1, 2, then 0.
			bool shifted = !h.ijr();
			for (int i = 0; i < count; i++)
			{
				int index;
				if (shifted)
				{
					index = i + 1;
					if (index == count)
					{
						index = 0;
					}
				}
				else
				{
					index = i;
				}
				if (originals[index] is UnsupportedValueBase target)
				{
					StoreTarget(target, ValueAdapter.Create(values[index], null));
				}
			}
		}
		// The callee's return type decides the result; for void, nothing is passed to c.
		Type returnType = callee.ResolveTypeById(callee.context2.v(), true);
		if (returnType != voidType)
		{
			c(ValueAdapter.Create(obj, returnType));
		}
	}

	private static void OpPushOneInt(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.StoreLocal(1);
	}

	/// <summary>
	/// Reads the bytes from N.d(s) through an XorStream seeded by GetHandlerSeed() and returns the
	/// long that mcj() reads from it.
	/// </summary>
	private long ReadEmbeddedLong(string s)
	{
		MemoryStream stream = new MemoryStream(N.d(s));
		ByteReader2 k = new ByteReader2(new XorStream(stream, GetHandlerSeed()));
		long num = k.mcj();
		stream.Dispose();
		return num;
	}

	private static void OpPushTrueValue(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.ConvertToNativeInt(true);
	}

	private static void OpEmptyHandler(MethodInterpreter interpreter, ValueAdapter operand)
	{
	}

	private static void OpSetFalse(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.CompareObjects(false);
	}

	private static bool ShouldSkipCheck()
	{
		return false;
	}

	private static void OpBranchIfSameValue(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter right = interpreter.mxe();
		if (CompareOperandsEqual(interpreter.mxe(), right))
		{
			uint target = (operand as UInt32Value).d();
			interpreter.SetPendingUInt(target);
		}
	}

	private static void OpCompareNotEqual(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter right = interpreter.mxe();
		ValueAdapter left = interpreter.mxe();
		interpreter.c(new Int32Value(n(left, right) ? 1 : 0));
	}

	private static string BuildErrorMessage(string typeName, string memberName)
	{
		string assemblyName = typeof(MethodInterpreter).Assembly.FullName;
		return ResourceStrings.GetString(-1405735011) + typeName + ResourceStrings.GetString(-1405734997) + memberName + ResourceStrings.GetString(-1405734983) + Environment.NewLine + Environment.NewLine + ResourceStrings.GetString(-1405734968) + assemblyName + ResourceStrings.GetString(-1405734951);
	}

	/// <summary>
	/// Expects an Int32Value depth (Code 1) and at least two frames, so one frame is left after the
	/// pop; anything else throws InvalidOperationException. The popped frame must carry the same
	/// depth and is disposed when the using block ends. The previous frame stays on the stack and
	/// is restored. Example: instruction pointer 100 with frame.d.d() 12 moves to 112, and the
	/// stack pointer is set to that value.
	/// </summary>
	private static void OpPopScope(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter value = interpreter.mxe();
		if (value.Code() != 1)
		{
			throw new InvalidOperationException();
		}
		int depth = (value as Int32Value).d();
		Stack<FrameState> frames = interpreter.GetFrameStack();
		if (frames.Count < 2)
		{
			throw new InvalidOperationException();
		}
		using (FrameState frame = frames.Pop())
		{
			if (frame == null || frame.d.WiFd() != depth)
			{
				throw new InvalidOperationException();
			}
			FrameState previous = frames.Peek();
			interpreter.RestoreFrameState(previous);
			interpreter.instructionPointer += (uint)frame.d.d();
			interpreter.SetStackPointer(interpreter.instructionPointer);
		}
	}

	private static void OpBreak(MethodInterpreter interpreter, ValueAdapter operand)
	{
		Debugger.Break();
	}

	/// <summary>
	/// Handles one named instance method on a multi-dimensional array that returns by-ref and whose
	/// first argument is an int. Every argument is cast to int as an index, so any non-int argument
	/// throws InvalidCastException. Example: (1, 2) on an int[,] gives an ArrayElement with indices
	/// {1, 2} and element type int.
	/// </summary>
	private bool TryResolveArrayMethod(MethodBase method, object instance, ref object result, object[] parameters)
	{
		if (!method.IsStatic && instance != null && method.Name.Equals(ResourceStrings.GetString(-1405736229), StringComparison.Ordinal))
		{
			MethodInfo methodInfo = method as MethodInfo;
			if (methodInfo != null)
			{
				Type elementType = methodInfo.ReturnType;
				if (elementType.IsByRef)
				{
					elementType = elementType.GetElementType();
					int count = parameters.Length;
					if (count >= 1 && parameters[0] is int)
					{
						int[] indices = new int[count];
						for (int i = 0; i < count; i++)
						{
							indices[i] = (int)parameters[i];
						}
						ArrayElement element = new ArrayElement();
						element.SourceArray((Array)instance);
						element.Indices(indices);
						((ArrayBase)element).d(elementType);
						result = element;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Enum operands are converted to Int32 or Int64, and an Int32 right operand is widened when
	/// the left is Int64. Doubles compare false when either one is NaN. Kinds not listed, such as
	/// native ints, return false.
	/// </summary>
	private static bool IsGreaterThan(ValueAdapter left, ValueAdapter right)
	{
		bool result = false;
		switch (left.Code())
		{
		case 1:
			if (right.Code() == 19)
			{
				return IsGreaterThan(left, new Int32Value(Convert.ToInt32((right as EnumValue).d())));
			}
			result = (left as Int32Value).d() > (right as Int32Value).d();
			break;
		case 13:
			if (right.Code() == 19)
			{
				return IsGreaterThan(left, new Int64Value(Convert.ToInt64((right as EnumValue).d())));
			}
			if (right.Code() == 1)
			{
				return IsGreaterThan(left, new Int64Value((long)(right as Int32Value).d()));
			}
			result = (left as Int64Value).Code() > (right as Int64Value).Code();
			break;
		case 19:
			return IsGreaterThan(new Int64Value(Convert.ToInt64((left as EnumValue).d())), right);
		case 8:
			double first = (left as DoubleValue).d();
			double second = (right as DoubleValue).d();
			if (double.IsNaN(first) || double.IsNaN(second))
			{
				result = false;
			}
			else
			{
				result = first > second;
			}
			break;
		}
		return result;
	}

	private static void OpPushUInt32Token(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.mxv(typeof(uint));
	}

	/// <summary>
	/// Pushes 1 when IsLessThanOrEqual(left, right) holds, else 0.
	/// </summary>
	private static void OpCompareLess(MethodInterpreter interpreter, ValueAdapter operand)
	{
		ValueAdapter right = interpreter.mxe();
		ValueAdapter left = interpreter.mxe();
		interpreter.c(new Int32Value(IsLessThanOrEqual(left, right) ? 1 : 0));
	}

	/// <summary>
	/// Same conversion scheme to int. An Int32 value and a native int on 32-bit pass through
	/// unchanged whether or not sign is set; doubles, longs, enums and 64-bit native ints are
	/// range-checked only when sign is set. NativeUIntValue is not handled and throws
	/// InvalidOperationException.
	/// </summary>
	private void ConvertToInt32(bool sign)
	{
		ValueAdapter n = mxe();
		int num = n.Code();
		int num2;
		switch (num)
		{
		case 0:
			if (IntPtr.Size == 4)
			{
				if (sign)
				{
					num2 = (int)(n as NativeIntValue).d();
				}
				else
				{
					num2 = (int)(n as NativeIntValue).d();
				}
			}
			else if (sign)
			{
				num2 = checked((int)(long)(n as NativeIntValue).d());
			}
			else
			{
				num2 = (int)(long)(n as NativeIntValue).d();
			}
			break;
		case 1:
			if (sign)
			{
				num2 = (n as Int32Value).d();
			}
			else
			{
				num2 = (n as Int32Value).d();
			}
			break;
		case 8:
			if (sign)
			{
				num2 = checked((int)(n as DoubleValue).d());
			}
			else
			{
				num2 = (int)(n as DoubleValue).d();
			}
			break;
		case 13:
			if (sign)
			{
				num2 = checked((int)(n as Int64Value).Code());
			}
			else
			{
				num2 = (int)(n as Int64Value).Code();
			}
			break;
		case 19:
			if (sign)
			{
				num2 = checked((int)Convert.ToUInt64((n as EnumValue).d()));
			}
			else
			{
				num2 = (int)Convert.ToUInt64((n as EnumValue).d());
			}
			break;
		default:
			throw new InvalidOperationException();
		}
		Int32Value w = new Int32Value();
		w.d(num2);
		c(w);
	}

	private static void OpPushFalseBool(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.ApplyBinaryOp(false, false);
	}

	private static void OpConvertInt32Unchecked(MethodInterpreter interpreter, ValueAdapter operand)
	{
		interpreter.ConvertToInt32(false);
	}

	/// <summary>
	/// Converts to ulong and stores the bits in an Int64Value. Unchecked Int32 -1 becomes
	/// 4294967295 because it goes through uint first. Enum and native unsigned values are never
	/// range-checked. Example: checked double 1e19 fits in ulong and is stored as
	/// -8446744073709551616.
	/// </summary>
	private void ConvertToUInt64(bool sign)
	{
		ValueAdapter n = mxe();
		int num = n.Code();
		ulong num2;
		switch (num)
		{
		case 0:
			if (IntPtr.Size == 4)
			{
				if (sign)
				{
					num2 = checked((uint)(int)(n as NativeIntValue).d());
				}
				else
				{
					num2 = (uint)(int)(n as NativeIntValue).d();
				}
			}
			else if (sign)
			{
				num2 = checked((ulong)(long)(n as NativeIntValue).d());
			}
			else
			{
				num2 = (ulong)(long)(n as NativeIntValue).d();
			}
			break;
		case 1:
			if (sign)
			{
				num2 = checked((uint)(n as Int32Value).d());
			}
			else
			{
				num2 = (uint)(n as Int32Value).d();
			}
			break;
		case 8:
			if (sign)
			{
				num2 = checked((ulong)(n as DoubleValue).d());
			}
			else
			{
				num2 = (ulong)(n as DoubleValue).d();
			}
			break;
		case 13:
			if (sign)
			{
				num2 = checked((ulong)(n as Int64Value).Code());
			}
			else
			{
				num2 = (ulong)(n as Int64Value).Code();
			}
			break;
		case 19:
			num2 = Convert.ToUInt64((n as EnumValue).d());
			break;
		case 20:
			if (UIntPtr.Size == 4)
			{
				num2 = (uint)(n as NativeUIntValue).d();
			}
			else
			{
				num2 = (ulong)(n as NativeUIntValue).d();
			}
			break;
		default:
			throw new InvalidOperationException();
		}
		Int64Value b = new Int64Value((long)num2);
		c(b);
	}
}
