using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace GalnoRas.Signature
{
	internal sealed partial class ILInterpreter
	{
		/// <summary>
		/// Reads a constant of the given encoded kind. Kinds 0/5, 1/11 and 7/12 share a reader.
		/// Kind 2 yields null, and an unknown kind throws.
		/// </summary>
		private Variant CreateStackValue(EncodedBinaryReader reader, int kind)
		{
			int num = kind;
			switch (num)
			{
				case 0:
				case 5:
					{
						ByteVariant byteVariant = new ByteVariant();
						byteVariant.ByteValue(reader.ReadByte());
						return byteVariant;
					}
				case 1:
				case 11:
					{
						UShortValue ushortValue = new UShortValue();
						ushortValue.Value(reader.ReadUInt16());
						return ushortValue;
					}
				case 2:
					break;
				case 3:
					{
						// Count-prefixed list of int32 values. A count of zero gives an empty
						// array, and a negative count makes the array allocation throw
						// OverflowException.
						int num2 = reader.ReadInt32();
						IntegerVariant[] array = new IntegerVariant[num2];
						for (int i = 0; i < num2; i++)
						{
							IntegerVariant item = new IntegerVariant();
							item.Value(reader.ReadInt32());
							array[i] = item;
						}
						ArrayValue arrayValue = new ArrayValue();
						arrayValue.SetElements(array);
						return arrayValue;
					}
				case 4:
					{
						FloatValue floatValue = new FloatValue();
						floatValue.SetValue(reader.ReadSingle());
						return floatValue;
					}
				case 6:
					{
						SByteWrapper sbyteWrapper = new SByteWrapper();
						sbyteWrapper.Value(reader.ReadSByte());
						return sbyteWrapper;
					}
				case 7:
				case 12:
					{
						IntegerVariant integerVariant = new IntegerVariant();
						integerVariant.Value(reader.ReadInt32());
						return integerVariant;
					}
				case 8:
					{
						UIntValue uintValue = new UIntValue();
						uintValue.SetValue(reader.ReadUInt32());
						return uintValue;
					}
				case 9:
					{
						DoubleValue doubleValue = new DoubleValue();
						doubleValue.Value(reader.ReadDouble());
						return doubleValue;
					}
				case 10:
					{
						LongValue longValue = new LongValue();
						longValue.Value(reader.ReadInt64());
						return longValue;
					}
				default:
					throw new Exception(StringDecryptor.GetString(-2029198406));
			}
			return null;
		}

		private void ExecuteStoreLocalZero(Variant operand)
		{
			this.StoreLocalSlot(0);
		}

		private void ExecutePushGlobalTwo(Variant operand)
		{
			// A clone is pushed, so later changes to the stack copy leave the slot untouched.
			this.PushStackValue(this.argumentValues[2].Clone());
		}

		/// <summary>
		/// Pops right, then left, and pushes an int of 1 or 0.
		/// </summary>
		private void ExecuteCompareEqual(Variant operand)
		{
			Variant right = this.PopStack();
			Variant left = this.PopStack();
			IntegerVariant result = new IntegerVariant();
			result.Value(this.ValuesEqual(left, right) ? 1 : 0);
			this.PushStackValue(result);
		}

		/// <summary>
		/// A checked conversion throws OverflowException. An unchecked one keeps the low bits. The
		/// result is stored as a long, so ulong.MaxValue is pushed as -1.
		/// </summary>
		private void ExecuteConvertToUInt64(bool checkOverflow)
		{
			Variant value = this.PopStack();
			int num = value.TypeId();
			ulong num2;
			switch (num)
			{
				case 7:
					if (checkOverflow)
					{
						num2 = checked((ulong)((LongValue)value).Value());
					}
					else
					{
						num2 = (ulong)((LongValue)value).Value();
					}
					break;
				case 8:
					if (checkOverflow)
					{
						num2 = checked((uint)((IntegerVariant)value).Value());
					}
					else
					{
						num2 = (uint)((IntegerVariant)value).Value();
					}
					break;
				case 12:
					if (checkOverflow)
					{
						num2 = checked((ulong)((DoubleValue)value).Value());
					}
					else
					{
						num2 = (ulong)((DoubleValue)value).Value();
					}
					break;
				case 22:
					if (checkOverflow)
					{
						num2 = Convert.ToUInt64(((EnumValueHolder)value).Value3());
					}
					else
					{
						num2 = Convert.ToUInt64(((EnumValueHolder)value).Value3());
					}
					break;
				default:
					throw new InvalidOperationException();
			}
			LongValue longValue = new LongValue();
			longValue.Value((long)num2);
			this.PushStackValue(longValue);
		}

		/// <summary>
		/// A kind 1 state resolves the field straight from the module token. Any other kind looks
		/// the field up by name on a resolved type.
		/// </summary>
		private FieldInfo ResolveFieldInfo(int token, StateHolder state, ref bool cacheable)
		{
			if (state.Kind() == 1)
			{
				cacheable = false;
				return this.module.ResolveField(state.Token());
			}
			ValueHolder holder = (ValueHolder)state.Data();
			Type type = this.ResolveType(holder.Payload().Token(), false);
			// Fields of generic types are reported as not cacheable. Nothing here sets cacheable
			// back to true, so the caller's initial value stands otherwise.
			if (type.IsGenericType)
			{
				cacheable = false;
			}
			BindingFlags bindingFlags = this.GetBindingFlags(holder.Enabled());
			return type.GetField(holder.Label(), bindingFlags);
		}

		/// <summary>
		/// The result keeps the operand's width: an int of 5 gives -6. An enum becomes long when
		/// its underlying type is 64-bit, otherwise int.
		/// </summary>
		private Variant BitwiseNot(Variant value)
		{
			if (value.TypeId() == 8)
			{
				int num = ((IntegerVariant)value).Value();
				IntegerVariant integerVariant = new IntegerVariant();
				integerVariant.Value(~num);
				return integerVariant;
			}
			if (value.TypeId() == 7)
			{
				long num2 = ((LongValue)value).Value();
				LongValue longValue = new LongValue();
				longValue.Value(~num2);
				return longValue;
			}
			if (value.TypeId() == 22)
			{
				Type underlyingType = Enum.GetUnderlyingType(value.ObjectValue().GetType());
				if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
				{
					long num2 = Convert.ToInt64(value.ObjectValue());
					LongValue longValue2 = new LongValue();
					longValue2.Value(~num2);
					return longValue2;
				}
				int num = Convert.ToInt32(value.ObjectValue());
				IntegerVariant integerVariant2 = new IntegerVariant();
				integerVariant2.Value(~num);
				return integerVariant2;
			}
			throw new InvalidOperationException();
		}

		private void ExecuteConvertToDouble(Variant operand)
		{
			Variant value = this.PopStack();
			int num = value.TypeId();
			double num2;
			switch (num)
			{
				case 7:
					num2 = (double)((LongValue)value).Value();
					break;
				case 8:
					num2 = (double)((IntegerVariant)value).Value();
					break;
				case 12:
					num2 = ((DoubleValue)value).Value();
					break;
				case 22:
					num2 = (double)Convert.ToUInt64(((EnumValueHolder)value).Value3());
					break;
				default:
					throw new InvalidOperationException();
			}
			DoubleValue doubleValue = new DoubleValue();
			doubleValue.Value(num2);
			this.PushStackValue(doubleValue);
		}

		/// <summary>
		/// Data is a count followed by that many frame entries.
		/// </summary>
		private PageCounter[] ReadArgumentArray(EncodedBinaryReader reader)
		{
			PageCounter[] array = new PageCounter[reader.ReadCount()];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.CreateFrameInfo(reader);
			}
			return array;
		}

		/// <summary>
		/// Inclusive at both ends: with start 10 and length 5, values 10 through 15 pass.
		/// </summary>
		private bool IsInRange(long value, uint start, uint length)
		{
			return value >= (long)((ulong)start) && value <= (long)((ulong)(start + length));
		}

		private void BranchIfNotInRange(Variant operand)
		{
			Variant right = this.PopStack();
			if (!this.IsLessThan2(this.PopStack(), right))
			{
				uint target = ((UIntValue)operand).GetValue();
				this.SetPendingOffset(target);
			}
		}

		/// <summary>
		/// The unsigned result is pushed as an int: 4294967295 becomes -1. When checked, an int of
		/// -1 throws.
		/// </summary>
		private void ExecuteConvertToUInt32(bool checkOverflow)
		{
			Variant value = this.PopStack();
			int num = value.TypeId();
			uint num2;
			switch (num)
			{
				case 7:
					if (checkOverflow)
					{
						num2 = checked((uint)((LongValue)value).Value());
					}
					else
					{
						num2 = (uint)((LongValue)value).Value();
					}
					break;
				case 8:
					if (checkOverflow)
					{
						num2 = checked((uint)((IntegerVariant)value).Value());
					}
					else
					{
						num2 = (uint)((IntegerVariant)value).Value();
					}
					break;
				case 12:
					if (checkOverflow)
					{
						num2 = checked((uint)((DoubleValue)value).Value());
					}
					else
					{
						num2 = (uint)((DoubleValue)value).Value();
					}
					break;
				case 22:
					if (checkOverflow)
					{
						num2 = checked((uint)Convert.ToUInt64(((EnumValueHolder)value).Value3()));
					}
					else
					{
						num2 = (uint)Convert.ToUInt64(((EnumValueHolder)value).Value3());
					}
					break;
				default:
					throw new InvalidOperationException();
			}
			IntegerVariant integerVariant = new IntegerVariant();
			integerVariant.Value((int)num2);
			this.PushStackValue(integerVariant);
		}

		private void ExecuteBinaryOperation(Variant operand)
		{
			Variant right = this.PopStack();
			Variant left = this.PopStack();
			this.PushStackValue(this.ShiftLeft(left, right));
		}

		private void ExecuteCompareGreater(Variant operand)
		{
			Variant right = this.PopStack();
			Variant left = this.PopStack();
			IntegerVariant result = new IntegerVariant();
			result.Value(this.ValuesNotEqual(left, right) ? 1 : 0);
			this.PushStackValue(result);
		}

		/// <summary>
		/// The dictionary is locked for each lookup. A missing key returns the default value.
		/// </summary>
		private CompiledCall LookupResult(CallSiteKey key)
		{
			Dictionary<CallSiteKey, CompiledCall> dictionary = this.delegateCache;
			lock (dictionary)
			{
				CompiledCall result;
				this.delegateCache.TryGetValue(key, out result);
				return result;
			}
		}

		/// <summary>
		/// Returns a stub from the static cache shared by every interpreter, or builds one that
		/// loads each argument in order and calls the method directly. The key is the method alone,
		/// so the stub built first is returned for every later request whatever useVirtualCall is.
		/// </summary>
		private MethodBase GetDynamicMethod(MethodBase method, bool useVirtualCall)
		{
			Dictionary<MethodBase, DynamicMethod> dictionary = ILInterpreter.dynamicMethodCache;
			// The lookup, the build and the Add all run under one lock, so two threads cannot both
			// miss and then both Add the same key. Add throws on a duplicate key.
			lock (dictionary)
			{
				DynamicMethod dynamicMethod;
				if (ILInterpreter.dynamicMethodCache.TryGetValue(method, out dynamicMethod))
				{
					return dynamicMethod;
				}
				Type type = ILInterpreter.voidType;
				MethodInfo methodInfo = method as MethodInfo;
				if (methodInfo != null)
				{
					type = methodInfo.ReturnType;
				}
				ParameterInfo[] parameters = method.GetParameters();
				Type[] array;
				if (method.IsStatic)
				{
					array = new Type[parameters.Length];
					for (int i = 0; i < parameters.Length; i++)
					{
						array[i] = parameters[i].ParameterType;
					}
				}
				else
				{
					// Instance methods take the receiver as parameter 0, ahead of the declared
					// parameters. A method with two parameters gets a three-entry type array.
					array = new Type[parameters.Length + 1];
					Type type2 = method.DeclaringType;
					// A value-type receiver is passed by reference so the call works on the
					// caller's struct, not on a copy. The stub then uses a plain call.
					if (type2.IsValueType)
					{
						type2 = type2.MakeByRefType();
						useVirtualCall = false;
					}
					array[0] = type2;
					for (int j = 0; j < parameters.Length; j++)
					{
						array[j + 1] = parameters[j].ParameterType;
					}
				}
				if (dynamicMethod == null)
				{
					// The stub is owned by the declaring type of the current frame. The final true
					// skips the JIT's visibility checks, so non-public targets can be called.
					dynamicMethod = new DynamicMethod(string.Empty, type, array, this.ResolveType(this.callFrame.DeclaringTypeToken(), true), true);
				}
				ILGenerator iLGenerator = dynamicMethod.GetILGenerator();
				for (int k = 0; k < array.Length; k++)
				{
					iLGenerator.Emit(OpCodes.Ldarg, k);
				}
				ConstructorInfo constructorInfo = method as ConstructorInfo;
				if (constructorInfo != null)
				{
					iLGenerator.Emit(useVirtualCall ? OpCodes.Callvirt : OpCodes.Call, constructorInfo);
				}
				else
				{
					iLGenerator.Emit(useVirtualCall ? OpCodes.Callvirt : OpCodes.Call, (MethodInfo)method);
				}
				iLGenerator.Emit(OpCodes.Ret);
				// The stub is cached only after its body ends with ret. The lock is still held at
				// this point.
				ILInterpreter.dynamicMethodCache.Add(method, dynamicMethod);
				return dynamicMethod;
			}
		}

		private void ExecuteLoadNullReference(Variant operand)
		{
			this.LoadArrayValue(TypeReflection.ObjectType);
		}

		/// <summary>
		/// Unchecked, 300 becomes 44, which is 300 - 256. Checked, anything outside 0..255 throws.
		/// The byte is pushed widened to an int.
		/// </summary>
		private void ExecuteConvertToByte(bool checkOverflow)
		{
			Variant value = this.PopStack();
			int num = value.TypeId();
			byte b;
			switch (num)
			{
				case 7:
					if (checkOverflow)
					{
						b = checked((byte)((LongValue)value).Value());
					}
					else
					{
						b = (byte)((LongValue)value).Value();
					}
					break;
				case 8:
					if (checkOverflow)
					{
						b = checked((byte)((IntegerVariant)value).Value());
					}
					else
					{
						b = (byte)((IntegerVariant)value).Value();
					}
					break;
				case 12:
					if (checkOverflow)
					{
						b = checked((byte)((DoubleValue)value).Value());
					}
					else
					{
						b = (byte)((DoubleValue)value).Value();
					}
					break;
				case 22:
					if (checkOverflow)
					{
						b = checked((byte)Convert.ToUInt64(((EnumValueHolder)value).Value3()));
					}
					else
					{
						b = (byte)Convert.ToUInt64(((EnumValueHolder)value).Value3());
					}
					break;
				default:
					throw new InvalidOperationException();
			}
			IntegerVariant integerVariant = new IntegerVariant();
			integerVariant.Value((int)b);
			this.PushStackValue(integerVariant);
		}

		private bool TryInterceptCall(MethodBase method, object instance, Variant[] stackArguments, object[] arguments, bool isVirtual, ref object result)
		{
			Type declaringType = method.DeclaringType;
			if (declaringType == null)
			{
				return false;
			}
			// A call is intercepted only when the declaring type, the name, two arguments and the
			// full signature text all match. It is then routed to
			// RuntimeHelpersEmulator.InitializeArray. Every other call returns false and is
			// invoked normally.
			if (declaringType == ILInterpreter.runtimeHelperType && method.Name == StringDecryptor.GetString(-2029199216) && arguments.Length == 2)
			{
				string signatureText = method.ToString();
				if (signatureText == StringDecryptor.GetString(-2029199170))
				{
					RuntimeHelpersEmulator.InitializeArray((Array)arguments[0], (RuntimeFieldHandle)arguments[1]);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Pops the new value first, then the target object.
		/// </summary>
		private void ExecuteStoreField(Variant operand)
		{
			int metadataToken = ((IntegerVariant)operand).Value();
			FieldInfo fieldInfo = this.ResolveField(metadataToken);
			Variant newValue = this.PopStack();
			Variant target = this.PopStack();
			object value;
			if (target.IsReference())
			{
				value = this.ResolveValue(target).ObjectValue();
			}
			else
			{
				value = target.ObjectValue();
			}
			if (value == null)
			{
				throw new NullReferenceException();
			}
			Variant converted = ValueNodeFactory.WrapValue(newValue.ObjectValue(), fieldInfo.FieldType);
			fieldInfo.SetValue(value, converted.ObjectValue());
			// Setting a field on a boxed struct changes only the box, so the box is written back
			// through the reference the target came from.
			if (target.IsReference() && value != null && value.GetType().IsValueType)
			{
				this.AssignValue(target, ValueNodeFactory.WrapValue(value, null));
			}
		}

		private void ExecuteLoadArgumentIndex(Variant operand)
		{
			ByteVariant byteVariant = (ByteVariant)operand;
			ItemValue itemValue = new ItemValue();
			itemValue.Value((int)byteVariant.ByteValue());
			this.PushStackValue(itemValue);
		}

		private void ExecuteRethrow(Variant operand)
		{
			// Needs a pending value to report. Without one this throws InvalidOperationException.
			if (this.PendingValue == null)
			{
				throw new InvalidOperationException();
			}
			this.ReportError(this.PendingValue);
		}

		/// <summary>
		/// Pops an instance and finds the most-derived override of the resolved method. It walks
		/// from the runtime type toward the declaring type and stops before reaching it. A null
		/// instance throws NullReferenceException at GetType.
		/// </summary>
		private void ExecuteLoadMethodToken(Variant operand)
		{
			IntegerVariant token = (IntegerVariant)operand;
			MethodBase methodBase = this.ResolveMethod(token.Value());
			Type declaringType = methodBase.DeclaringType;
			Type type = this.PopStack().ObjectValue().GetType();
			ParameterInfo[] parameters = methodBase.GetParameters();
			Type[] array = new Type[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				array[i] = parameters[i].ParameterType;
			}
			MethodBase methodInfo = null;
			for (Type type2 = type; type2 != null && type2 != declaringType; type2 = type2.BaseType)
			{
				// DeclaredOnly checks each level of the hierarchy on its own. ExactBinding
				// requires the parameter types to match exactly.
				MethodInfo method = type2.GetMethod(methodBase.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.ExactBinding, null, CallingConventions.Any, array, null);
				if (method != null && method.GetBaseDefinition() == methodBase)
				{
					methodInfo = method;
					break;
				}
			}
			// If no override is found, the resolved method itself is used.
			if (methodInfo == null)
			{
				methodInfo = methodBase;
			}
			MethodValue methodValue = new MethodValue();
			methodValue.Method(methodInfo);
			this.PushStackValue(methodValue);
		}

		private void ExecutePushGlobalThree(Variant operand)
		{
			this.PushStackValue(this.argumentValues[3].Clone());
		}

		private void ExecuteNop(Variant operand)
		{
		}

		/// <summary>
		/// Reads an index operand. Native unsigned values above long.MaxValue come out negative,
		/// and any other kind throws.
		/// </summary>
		private long PopInt64()
		{
			Variant value = this.PopStack();
			long result;
			switch (value.TypeId())
			{
				case 8:
					result = ((IntegerVariant)value).Value();
					break;
				case 15:
					result = ((IntPtrVariant)value).Value().ToInt64();
					break;
				case 18:
					result = (long)((NativeUIntValue)value).Value().ToUInt64();
					break;
				case 22:
					result = Convert.ToInt64(((EnumValueHolder)value).Value3());
					break;
				default:
					throw new Exception(StringDecryptor.GetString(-2029198066));
			}
			return result;
		}

		/// <summary>
		/// A reference is stored in the slot itself. Any other value is assigned into the existing
		/// slot object, so wrappers that hold that object see the new value.
		/// </summary>
		private void StoreLocalSlot(int index)
		{
			Variant value = this.PopStack();
			if (value is ValueAccessorBase)
			{
				this.Arguments[index] = value;
				return;
			}
			this.Arguments[index].Assign(value);
		}

		private void ExecuteLoadSByteType(Variant operand)
		{
			this.EmitConvertTo(typeof(sbyte));
		}

		private DocumentState[] ReadParameterArray(EncodedBinaryReader reader)
		{
			DocumentState[] array = new DocumentState[reader.ReadCount()];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.ReadParameter(reader);
			}
			return array;
		}

		private void ExecuteUnsupportedOperation(Variant operand)
		{
			throw new NotSupportedException(StringDecryptor.GetString(-2029198878));
		}

		private void ExecutePushSix(Variant operand)
		{
			IntegerVariant integerVariant = new IntegerVariant();
			integerVariant.Value(6);
			this.PushStackValue(integerVariant);
		}

		private void ExecuteUnsupportedPrefix(Variant operand)
		{
			throw new NotSupportedException(StringDecryptor.GetString(-2029197666));
		}

		private void ExecuteMultiplyOperation(Variant operand)
		{
			Variant right = this.PopStack();
			Variant left = this.PopStack();
			// This always multiplies checked and unsigned.
			this.PushStackValue(this.MultiplyValues(left, right, true, true));
		}

		private static Exception CreateFieldAccessException(string typeName, string fieldName)
		{
			return new FieldAccessException(ILInterpreter.BuildErrorMessage(string.Format(StringDecryptor.GetString(-2029197616), typeName), string.Format(StringDecryptor.GetString(-2029197819), fieldName)));
		}

		private void ExecuteFinalizeBlock(Variant operand)
		{
			this.MarkTailCall();
		}

		private void ExecutePushThree(Variant operand)
		{
			IntegerVariant integerVariant = new IntegerVariant();
			integerVariant.Value(3);
			this.PushStackValue(integerVariant);
		}

		/// <summary>
		/// Integers are read as unsigned before widening. An int of -1 gives 4294967295.0, and a
		/// long of -1 gives about 1.8447E19. A double operand throws.
		/// </summary>
		private void ExecuteConvertToFloat(Variant operand)
		{
			Variant value = this.PopStack();
			int num = value.TypeId();
			double num2;
			switch (num)
			{
				case 7:
					num2 = (double)(ulong)((LongValue)value).Value();
					break;
				case 8:
					num2 = (double)(uint)((IntegerVariant)value).Value();
					break;
				case 22:
					num2 = (double)Convert.ToUInt64(((EnumValueHolder)value).Value3());
					break;
				default:
					throw new InvalidOperationException();
			}
			DoubleValue doubleValue = new DoubleValue();
			doubleValue.Value(num2);
			this.PushStackValue(doubleValue);
		}

		/// <summary>
		/// Runs another encoded body at the given offset in a fresh interpreter. Arguments come off
		/// this interpreter's stack, and the result is pushed back unless the callee returns void.
		/// </summary>
		private void InvokeTargetMethod(int offset, Type[] genericTypeArguments, Type[] genericMethodArguments, bool isVirtual)
		{
			this.bodyReader.BaseStream().Seek((long)offset, 0);
			this.ProcessFrame(this.bodyReader);
			SignatureBuffer signature = this.BuildArgumentNode(this.bodyReader);
			this.CheckAccess(signature);
			int num = signature.Parameters().Length;
			// Virtual dispatch by name: targetType is used for one call only and is cleared
			// whether or not a match is found. If nothing matches, the call falls through to the
			// encoded body.
			if (this.targetType != null & isVirtual)
			{
				// For instance signatures entry 0 is the receiver, so it is left out of the lookup
				// types. With entries (this, a, b) the lookup uses the types of a and b.
				int num2 = signature.IsStatic() ? 0 : 1;
				Type[] array = new Type[num - num2];
				for (int i = num - 1; i >= num2; i--)
				{
					array[i - num2] = this.ResolveType(signature.Parameters()[i].TypeToken(), true);
				}
				MethodInfo method = this.targetType.GetMethod(signature.Name(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.GetProperty | BindingFlags.SetProperty, null, array, null);
				this.targetType = null;
				if (method != null)
				{
					this.InvokeMethod(method, true);
					return;
				}
			}
			object[] array2 = new object[num];
			Variant[] array3 = new Variant[num];
			// Arguments are popped last-first. If a, b, c were pushed, c lands in index 2 and a in
			// index 0.
			for (int j = num - 1; j >= 0; j--)
			{
				Variant value = this.PopStack();
				array3[j] = value;
				// A reference is dereferenced so the callee gets the value. The original reference
				// is kept in array3 for the write-back below.
				if (value.IsReference())
				{
					value = this.ResolveValue(value);
				}
				if (value.GetTypeHint() != null)
				{
					// The value is coerced to its type hint first, then to the declared parameter
					// type.
					value = ValueNodeFactory.WrapValue(null, value.GetTypeHint()).Assign(value);
				}
				Variant converted = ValueNodeFactory.WrapValue(null, this.ResolveType(signature.Parameters()[j].TypeToken(), true)).Assign(value);
				array2[j] = converted.ObjectValue();
				// Only a virtual instance call rejects a null receiver. A non-virtual call passes
				// null through.
				if (j == 0 & isVirtual && !signature.IsStatic() && array2[j] == null)
				{
					throw new NullReferenceException();
				}
			}
			ILInterpreter interpreter = new ILInterpreter(this.context);
			object[] contextArguments = new object[]
			{
				this.module.Assembly
			};
			object obj;
			try
			{
				obj = interpreter.RunStream(this.InputStream, offset, array2, genericTypeArguments, genericMethodArguments, contextArguments);
			}
			finally
			{
				// This runs even if the callee throws. Whatever array2 holds afterwards is written
				// back through each argument that came in as a reference.
				for (int k = 0; k < array3.Length; k++)
				{
					Variant original = array3[k];
					if (original.IsReference())
					{
						object value = array2[k];
						this.AssignValue(original, ValueNodeFactory.WrapValue(value, null));
					}
				}
			}
			// The return type is read from the callee's frame. For void, nothing is pushed.
			Type result = interpreter.ResolveType(interpreter.callFrame.ReturnTypeToken(), true);
			if (result != ILInterpreter.voidType)
			{
				this.PushStackValue(ValueNodeFactory.WrapValue(obj, result));
			}
		}

		/// <summary>
		/// Wraps raw arguments as stack values, using the parameter types recorded in the frame.
		/// </summary>
		private Variant[] ConvertArguments(object[] arguments)
		{
			DocumentState[] array = this.callFrame.Parameters();
			int num = array.Length;
			Variant[] array2 = new Variant[num];
			for (int i = 0; i < num; i++)
			{
				object obj = arguments[i];
				Type type = this.ResolveType(array[i].TypeToken(), false);
				Type type2 = null;
				Type type3 = TypeHelper.GetElementTypeOrSelf(type);
				// For object or Nullable parameters the declared type is kept. Otherwise the
				// argument's runtime type is used, or the declared type when the argument is null.
				if (type3 == TypeReflection.ObjectType || TypeReflection.IsNullableType(type3))
				{
					type2 = type;
				}
				else
				{
					type2 = ((obj != null) ? obj.GetType() : type);
				}
				// This throws only for by-ref parameters that accept neither the runtime type
				// itself nor it as their element type. A non-by-ref mismatch is not rejected here.
				if (obj != null && !type.IsAssignableFrom(type2) && type.IsByRef && !type.GetElementType().IsAssignableFrom(type2))
				{
					throw new ArgumentException(string.Format(StringDecryptor.GetString(-2029197406), type2, type));
				}
				array2[i] = ValueNodeFactory.WrapValue(obj, type2);
			}
			// A value-type receiver is wrapped so that writes to its fields reach the argument
			// slot.
			if (!this.callFrame.IsStatic() && this.ResolveType(this.callFrame.DeclaringTypeToken(), false).IsValueType)
			{
				ObjectWrapper thisWrapper = new ObjectWrapper();
				thisWrapper.WrappedValue(array2[0]);
				array2[0] = thisWrapper;
			}
			// By-ref parameters are wrapped after the receiver step. A by-ref receiver slot can
			// therefore end up wrapped twice.
			for (int j = 0; j < num; j++)
			{
				if (array[j].IsByRef())
				{
					ObjectWrapper wrapper = new ObjectWrapper();
					wrapper.WrappedValue(array2[j]);
					array2[j] = wrapper;
				}
			}
			return array2;
		}

		/// <summary>
		/// Data is an int32 type token followed by a by-ref flag.
		/// </summary>
		private DocumentState ReadParameter(EncodedBinaryReader reader)
		{
			DocumentState parameter = new DocumentState();
			parameter.TypeToken(reader.ReadInt32());
			parameter.IsByRef(reader.ReadBoolean());
			return parameter;
		}

		private void ExecuteEndFinally(Variant operand)
		{
			this.ConvertToInt64(false);
		}

		private void BranchIfNotEqual2(Variant operand)
		{
			Variant right = this.PopStack();
			if (!this.ValuesEqual(this.PopStack(), right))
			{
				uint target = ((UIntValue)operand).GetValue();
				this.SetPendingOffset(target);
			}
		}

		private void ExecuteLoadUIntType(Variant operand)
		{
			this.LoadArrayValue(typeof(uint));
		}

		private void ExecutePushGlobalOne(Variant operand)
		{
			this.PushStackValue(this.argumentValues[1].Clone());
		}

		/// <summary>
		/// Data is an int32 length followed by that many bytes.
		/// </summary>
		private static byte[] ReadAllBytes(EncodedBinaryReader reader)
		{
			int num = reader.ReadInt32();
			byte[] array = new byte[num];
			reader.Read(array, 0, num);
			return array;
		}

		private void ExecuteLoadStaticField(Variant operand)
		{
			int metadataToken = ((IntegerVariant)operand).Value();
			FieldInfo fieldInfo = this.ResolveField(metadataToken);
			this.PushStackValue(ValueNodeFactory.WrapValue(fieldInfo.GetValue(null), fieldInfo.FieldType));
		}

		private void ExecuteLoadField(Variant operand)
		{
			int metadataToken = ((IntegerVariant)operand).Value();
			FieldInfo fieldInfo = this.ResolveField(metadataToken);
			Variant value = this.PopStack();
			if (value.IsReference())
			{
				value = this.ResolveValue(value);
			}
			object obj = value.ObjectValue();
			if (obj == null)
			{
				throw new NullReferenceException();
			}
			this.PushStackValue(ValueNodeFactory.WrapValue(fieldInfo.GetValue(obj), fieldInfo.FieldType));
		}

		/// <summary>
		/// A pending target in alignment is applied and cleared before each step, so a branch takes
		/// effect between instructions.
		/// </summary>
		private void RunLoop()
		{
			long num = this.Frame.BaseStream().Position();
			while (!this.TailCallPending)
			{
				if (this.alignment != null)
				{
					this.Frame.BaseStream().Position((long)((ulong)this.alignment.Value));
					this.alignment = null;
				}
				this.InvokeCatchingExceptions();
				if (this.Frame.BaseStream().Length() >= num && this.alignment == null)
				{
					break;
				}
			}
		}

		private int GetSignature()
		{
			return 1086654589;
		}

		/// <summary>
		/// The pushed wrapper holds the slot object itself, not a clone, so stores through it reach
		/// the slot.
		/// </summary>
		private void ExecuteLoadGlobal(Variant operand)
		{
			UShortValue index = (UShortValue)operand;
			ObjectWrapper wrapper = new ObjectWrapper();
			wrapper.WrappedValue(this.argumentValues[(int)index.Value()]);
			this.PushStackValue(wrapper);
		}

		private void ExecuteCallRaw(Variant operand)
		{
			this.EmitConvToSByte(false);
		}

		/// <summary>
		/// Branches when the value is zero or null. Enums count as zero when Convert.ToBoolean is
		/// false, and any other kind tests ObjectValue for null.
		/// </summary>
		private void ExecuteTestZero(Variant operand)
		{
			Variant value = this.PopStack();
			bool flag = false;
			switch (value.TypeId())
			{
				case 5:
					flag = (((ObjectValue)value).Value() == null);
					break;
				case 7:
					flag = (((LongValue)value).Value() == 0L);
					break;
				case 8:
					flag = (((IntegerVariant)value).Value() == 0);
					break;
				case 15:
					flag = (((IntPtrVariant)value).Value().ToInt64() == 0L);
					break;
				case 18:
					flag = (((NativeUIntValue)value).Value().ToUInt64() == 0UL);
					break;
				case 22:
					flag = !Convert.ToBoolean(((EnumValueHolder)value).Value3());
					break;
				default:
					flag = (value.ObjectValue() == null);
					break;
			}
			if (flag)
			{
				uint target = ((UIntValue)operand).GetValue();
				this.SetPendingOffset(target);
			}
		}

		/// <summary>
		/// Pops the value, then the index, then the array. short, ushort and char arrays are stored
		/// directly after the value is converted to the element type.
		/// </summary>
		private void ExecuteStoreElement(Variant operand)
		{
			object value = this.PopStack().ObjectValue();
			long num = this.PopInt64();
			Array array = (Array)this.PopStack().ObjectValue();
			Type elementType = array.GetType().GetElementType();
			if (elementType != typeof(short))
			{
				if (elementType != typeof(ushort))
				{
					if (elementType != typeof(char))
					{
						if (elementType.IsEnum)
						{
							this.StoreArrayElement(elementType, value, num, array);
							return;
						}
						this.StoreArrayElement(typeof(short), value, num, array);
					}
					else
					{
						char c = (char)ValueNodeFactory.WrapValue(value, typeof(char)).ObjectValue();
						((char[])array)[num] = c;
					}
				}
				else
				{
					ushort num2 = (ushort)ValueNodeFactory.WrapValue(value, typeof(ushort)).ObjectValue();
					((ushort[])array)[num] = num2;
				}
			}
			else
			{
				short num3 = (short)ValueNodeFactory.WrapValue(value, typeof(short)).ObjectValue();
				((short[])array)[num] = num3;
			}
		}

		private void ExecuteStoreLocalThree(Variant operand)
		{
			this.StoreLocalSlot(3);
		}

		private static bool IsNullCheckDisabled()
		{
			return false;
		}

		/// <summary>
		/// Reference kinds: 14 wraps a value, 9 indexes a local slot, 1 is a field on an instance,
		/// and 3 and 16 hold a typed boxed value. Any other kind throws.
		/// </summary>
		private Variant ResolveValue(Variant reference)
		{
			if (!reference.IsReference())
			{
				throw new ArgumentException();
			}
			int num = reference.TypeId();
			switch (num)
			{
				case 14:
					return ((ObjectWrapper)reference).WrappedValue();
				case 9:
					return this.Arguments[((ItemValue)reference).Value4()];
				case 1:
					{
						ObjectValue2 fieldReference = (ObjectValue2)reference;
						return ValueNodeFactory.WrapValue(fieldReference.Field().GetValue(fieldReference.Instance()), null);
					}
				case 3:
				case 16:
					{
						TypedValue typedValue = (TypedValue)reference;
						return ValueNodeFactory.WrapValue(typedValue.GetBoxedValue(), typedValue.GetValueType());
					}
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void RunFromStream(Stream stream, string name)
		{
			this.LoadAssemblyStream(stream, 0L, name);
		}

		/// <summary>
		/// The inverse of ExecuteTestZero: branches when the value is non-zero or non-null.
		/// </summary>
		private void ExecuteTestNonZero(Variant operand)
		{
			Variant value = this.PopStack();
			bool flag = false;
			switch (value.TypeId())
			{
				case 5:
					flag = (((ObjectValue)value).Value() != null);
					break;
				case 7:
					flag = (((LongValue)value).Value() != 0L);
					break;
				case 8:
					flag = (((IntegerVariant)value).Value() != 0);
					break;
				case 15:
					flag = (((IntPtrVariant)value).Value().ToInt64() != 0L);
					break;
				case 18:
					flag = (((NativeUIntValue)value).Value().ToUInt64() != 0UL);
					break;
				case 22:
					flag = Convert.ToBoolean(((EnumValueHolder)value).Value3());
					break;
				default:
					flag = (value.ObjectValue() != null);
					break;
			}
			if (!flag)
			{
				return;
			}
			uint target = ((UIntValue)operand).GetValue();
			this.SetPendingOffset(target);
		}

		private void ExecuteLoadDoubleType(Variant operand)
		{
			this.EmitConvertTo(typeof(double));
		}

		private void ExecuteUnsupportedCall(Variant operand)
		{
			throw new NotSupportedException(StringDecryptor.GetString(-2029199110));
		}

		private void ExecuteStoreGlobal(Variant operand)
		{
			UShortValue index = (UShortValue)operand;
			Variant value = this.PopStack();
			this.argumentValues[(int)index.Value()].Assign(value);
		}

		/// <summary>
		/// Mixed widths are promoted. int with long goes through the long multiply, and an enum is
		/// replaced by its underlying integer and retried. A double multiplies only with a double,
		/// and any other pairing throws.
		/// </summary>
		private Variant MultiplyValues(Variant left, Variant right, bool checkOverflow, bool unsigned)
		{
			if (left.TypeId() == 8)
			{
				if (right.TypeId() == 8)
				{
					// When unsigned, both ints are read as uint. 65536 * 65536 throws when checked
					// and gives 0 when unchecked.
					if (unsigned)
					{
						uint num = (uint)((IntegerVariant)left).Value();
						uint num2 = (uint)((IntegerVariant)right).Value();
						uint num3;
						if (checkOverflow)
						{
							num3 = checked(num * num2);
						}
						else
						{
							num3 = num * num2;
						}
						IntegerVariant integerVariant = new IntegerVariant();
						integerVariant.Value((int)num3);
						return integerVariant;
					}
					int num4 = ((IntegerVariant)left).Value();
					int num5 = ((IntegerVariant)right).Value();
					int num6;
					if (checkOverflow)
					{
						num6 = checked(num4 * num5);
					}
					else
					{
						num6 = num4 * num5;
					}
					IntegerVariant integerVariant2 = new IntegerVariant();
					integerVariant2.Value(num6);
					return integerVariant2;
				}
				else
				{
					if (right.TypeId() == 7)
					{
						LongValue longLeft = new LongValue();
						longLeft.Value((long)((IntegerVariant)left).Value());
						return this.Multiply(longLeft, right, checkOverflow, unsigned);
					}
					if (right.TypeId() == 22)
					{
						Type underlyingType = Enum.GetUnderlyingType(right.ObjectValue().GetType());
						if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
						{
							LongValue longLeft2 = new LongValue();
							longLeft2.Value((long)((IntegerVariant)left).Value());
							LongValue longRight = new LongValue();
							longRight.Value(Convert.ToInt64(right.ObjectValue()));
							return this.Multiply(longLeft2, longRight, checkOverflow, unsigned);
						}
						IntegerVariant intRight = new IntegerVariant();
						intRight.Value(Convert.ToInt32(right.ObjectValue()));
						return this.MultiplyValues(left, intRight, checkOverflow, unsigned);
					}
				}
			}
			if (left.TypeId() == 7)
			{
				if (right.TypeId() == 7)
				{
					return this.Multiply(left, right, checkOverflow, unsigned);
				}
				if (right.TypeId() == 8)
				{
					LongValue longRight2 = new LongValue();
					longRight2.Value((long)((IntegerVariant)right).Value());
					return this.Multiply(left, longRight2, checkOverflow, unsigned);
				}
				if (right.TypeId() == 22)
				{
					Type underlyingType2 = Enum.GetUnderlyingType(right.ObjectValue().GetType());
					if (underlyingType2 == typeof(long) || underlyingType2 == typeof(ulong))
					{
						LongValue longRight3 = new LongValue();
						longRight3.Value(Convert.ToInt64(right.ObjectValue()));
						return this.Multiply(left, longRight3, checkOverflow, unsigned);
					}
					IntegerVariant intRight2 = new IntegerVariant();
					intRight2.Value(Convert.ToInt32(right.ObjectValue()));
					return this.Multiply(left, intRight2, checkOverflow, unsigned);
				}
			}
			else if (left.TypeId() == 12 && right.TypeId() == 12)
			{
				DoubleValue doubleValue = new DoubleValue();
				doubleValue.Value(((DoubleValue)left).Value() * ((DoubleValue)right).Value());
				return doubleValue;
			}
			if (left.TypeId() == 22)
			{
				Type underlyingType3 = Enum.GetUnderlyingType(left.ObjectValue().GetType());
				if (underlyingType3 == typeof(long) || underlyingType3 == typeof(ulong))
				{
					LongValue longLeft3 = new LongValue();
					longLeft3.Value(Convert.ToInt64(left.ObjectValue()));
					return this.MultiplyValues(longLeft3, right, checkOverflow, unsigned);
				}
				IntegerVariant intLeft = new IntegerVariant();
				intLeft.Value(Convert.ToInt32(left.ObjectValue()));
				return this.MultiplyValues(intLeft, right, checkOverflow, unsigned);
			}
			throw new InvalidOperationException();
		}

		private void AssignValue(Variant reference, Variant value)
		{
			int num = reference.TypeId();
			switch (num)
			{
				case 14:
					((ObjectWrapper)reference).WrappedValue().Assign(value);
					return;
				case 9:
					this.Arguments[((ItemValue)reference).Value4()].Assign(value);
					return;
				case 1:
					{
						ObjectValue2 fieldReference = (ObjectValue2)reference;
						FieldInfo fieldInfo = fieldReference.Field();
						// The value is converted to the field type before SetValue.
						Variant converted = ValueNodeFactory.WrapValue(value.ObjectValue(), fieldInfo.FieldType);
						fieldInfo.SetValue(fieldReference.Instance(), converted.ObjectValue());
						return;
					}
				case 3:
				case 16:
					{
						TypedValue typedValue = (TypedValue)reference;
						Variant converted2 = ValueNodeFactory.WrapValue(value.ObjectValue(), typedValue.GetValueType());
						typedValue.SetBoxedValue(converted2.ObjectValue());
						return;
					}
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static bool ShouldSkipVerification()
		{
			return false;
		}
	}
}
