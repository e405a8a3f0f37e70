/*
 * Wraps an ILGenerator to write IL, picking the shortest opcode forms for argument loads and
 * integer constants and the type-specific forms for array element loads and stores. Constants go
 * through EmitValue, which dispatches on the type code to helpers. Each helper pushes an int32,
 * int64 or floating constant and narrows it with a conversion opcode, or builds a decimal through
 * one of three cached constructors. When the type has no constant form, EmitValue falls back to
 * EmitDefault, which pushes the zero value and borrows a temporary local for structs. Every method
 * appends to the same generator, so callers must emit in the order the evaluation stack needs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

[LabelAttribute2("Do not need this class on Java.")]
internal sealed partial class ILEmitter
{
	private readonly ILGenerator generator;

	private Dictionary<Type, Queue<LocalBuilder>> localCache;

	internal ILEmitter(ILGenerator ilg)
	{
		ArgumentGuard.NotNull(ilg, "ilg");
		generator = ilg;
	}

	/// <summary>
	/// Looked up once for the class. EmitDecimal uses the int form for whole values in int range,
	/// the long form for whole values in long range, and the five-argument bits form for everything
	/// else.
	/// </summary>
	private static readonly ConstructorInfo DecimalCtorInt = typeof(decimal).GetConstructor(new Type[] { typeof(int) });

	private static readonly ConstructorInfo DecimalCtorLong = typeof(decimal).GetConstructor(new Type[] { typeof(long) });

	private static readonly ConstructorInfo DecimalCtorBits = typeof(decimal).GetConstructor(new Type[] { typeof(int), typeof(int), typeof(int), typeof(bool), typeof(byte) });

	internal LocalBuilder DeclareLocal(Type type) => generator.DeclareLocal(type);

	internal Label DefineLabel() => generator.DefineLabel();

	internal void MarkLabel(Label label)
	{
		generator.MarkLabel(label);
	}

	internal void EmitOpCode(OpCode opCode)
	{
		generator.Emit(opCode);
	}

	internal void EmitOpCodeByte(OpCode opCode, byte value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeConstructor(OpCode opCode, ConstructorInfo constructor)
	{
		generator.Emit(opCode, constructor);
	}

	internal void EmitOpCodeDouble(OpCode opCode, double value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeField(OpCode opCode, FieldInfo field)
	{
		generator.Emit(opCode, field);
	}

	internal void EmitOpCodeFloat(OpCode opCode, float value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeInt(OpCode opCode, int value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeLabel(OpCode opCode, Label label)
	{
		generator.Emit(opCode, label);
	}

	internal void EmitOpCodeLabels(OpCode opCode, Label[] labels)
	{
		generator.Emit(opCode, labels);
	}

	internal void EmitOpCodeLocal(OpCode opCode, LocalBuilder local)
	{
		generator.Emit(opCode, local);
	}

	internal void EmitOpCodeLong(OpCode opCode, long value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeMethod(OpCode opCode, MethodInfo method)
	{
		generator.Emit(opCode, method);
	}

	internal void EmitOpCodeSByte(OpCode opCode, sbyte value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeShort(OpCode opCode, short value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeString(OpCode opCode, string value)
	{
		generator.Emit(opCode, value);
	}

	internal void EmitOpCodeType(OpCode opCode, Type type)
	{
		generator.Emit(opCode, type);
	}

	/// <summary>
	/// Picks the shortest load: indexes 0 to 3 have dedicated opcodes, up to 255 fit the one-byte
	/// ldarg.s operand, and larger ones use ldarg. For example, 7 gives ldarg.s 7 and 300 gives
	/// ldarg 300.
	/// </summary>
	internal void EmitLdarg(int index)
	{
		switch (index)
		{
		case 0:
			EmitOpCode(OpCodes.Ldarg_0);
			return;
		case 1:
			EmitOpCode(OpCodes.Ldarg_1);
			return;
		case 2:
			EmitOpCode(OpCodes.Ldarg_2);
			return;
		case 3:
			EmitOpCode(OpCodes.Ldarg_3);
			return;
		default:
			if (index <= 255)
			{
				EmitOpCodeByte(OpCodes.Ldarg_S, (byte)index);
				break;
			}
			EmitOpCodeInt(OpCodes.Ldarg, index);
			break;
		}
	}

	/// <summary>
	/// Reference types share ldelem.ref. Enums are sent to typed ldelem before the type-code
	/// switch, because GetTypeCode of an enum reports its underlying type. Bool shares the signed
	/// byte load, char the unsigned short load, and both 64-bit types ldelem.i8. Other structs such
	/// as decimal or DateTime fall to typed ldelem.
	/// </summary>
	internal void EmitLdelem(Type type)
	{
		ArgumentGuard.NotNull(type, "type");
		if (!type.IsValueType)
		{
			EmitOpCode(OpCodes.Ldelem_Ref);
			return;
		}
		if (type.IsEnum)
		{
			EmitOpCodeType(OpCodes.Ldelem, type);
			return;
		}
		switch (Type.GetTypeCode(type))
		{
		case TypeCode.Boolean:
		case TypeCode.SByte:
			EmitOpCode(OpCodes.Ldelem_I1);
			return;
		case TypeCode.Byte:
			EmitOpCode(OpCodes.Ldelem_U1);
			return;
		case TypeCode.Int16:
			EmitOpCode(OpCodes.Ldelem_I2);
			return;
		case TypeCode.Char:
		case TypeCode.UInt16:
			EmitOpCode(OpCodes.Ldelem_U2);
			return;
		case TypeCode.Int32:
			EmitOpCode(OpCodes.Ldelem_I4);
			return;
		case TypeCode.UInt32:
			EmitOpCode(OpCodes.Ldelem_U4);
			return;
		case TypeCode.Int64:
		case TypeCode.UInt64:
			EmitOpCode(OpCodes.Ldelem_I8);
			return;
		case TypeCode.Single:
			EmitOpCode(OpCodes.Ldelem_R4);
			return;
		case TypeCode.Double:
			EmitOpCode(OpCodes.Ldelem_R8);
			return;
		default:
			EmitOpCodeType(OpCodes.Ldelem, type);
			break;
		}
	}

	/// <summary>
	/// Stores group by width only, since signedness does not matter when writing: bool, sbyte and
	/// byte share stelem.i1, and so on. Unmatched codes, including String and Object, fall to the
	/// value-type test, where structs use typed stelem and references use stelem.ref.
	/// </summary>
	internal void EmitStelem(Type type)
	{
		ArgumentGuard.NotNull(type, "type");
		if (type.IsEnum)
		{
			EmitOpCodeType(OpCodes.Stelem, type);
			return;
		}
		switch (Type.GetTypeCode(type))
		{
		case TypeCode.Boolean:
		case TypeCode.SByte:
		case TypeCode.Byte:
			EmitOpCode(OpCodes.Stelem_I1);
			return;
		case TypeCode.Char:
		case TypeCode.Int16:
		case TypeCode.UInt16:
			EmitOpCode(OpCodes.Stelem_I2);
			return;
		case TypeCode.Int32:
		case TypeCode.UInt32:
			EmitOpCode(OpCodes.Stelem_I4);
			return;
		case TypeCode.Int64:
		case TypeCode.UInt64:
			EmitOpCode(OpCodes.Stelem_I8);
			return;
		case TypeCode.Single:
			EmitOpCode(OpCodes.Stelem_R4);
			return;
		case TypeCode.Double:
			EmitOpCode(OpCodes.Stelem_R8);
			return;
		}
		if (type.IsValueType)
		{
			EmitOpCodeType(OpCodes.Stelem, type);
		}
		else
		{
			EmitOpCode(OpCodes.Stelem_Ref);
		}
	}

	private void EmitString(string value)
	{
		ArgumentGuard.NotNull(value, "value");
		EmitOpCodeString(OpCodes.Ldstr, value);
	}

	private void EmitBool(bool value)
	{
		if (value)
		{
			EmitOpCode(OpCodes.Ldc_I4_1);
		}
		else
		{
			EmitOpCode(OpCodes.Ldc_I4_0);
		}
	}

	/// <summary>
	/// The small-integer helpers push the value as an int32 through EmitInt, then narrow it to the
	/// target width with the matching conversion.
	/// </summary>
	private void EmitChar(char value)
	{
		EmitInt(value);
		EmitOpCode(OpCodes.Conv_U2);
	}

	private void EmitByte(byte value)
	{
		EmitInt(value);
		EmitOpCode(OpCodes.Conv_U1);
	}

	private void EmitSByte(sbyte value)
	{
		EmitInt(value);
		EmitOpCode(OpCodes.Conv_I1);
	}

	private void EmitShort(short value)
	{
		EmitInt(value);
		EmitOpCode(OpCodes.Conv_I2);
	}

	private void EmitUShort(ushort value)
	{
		EmitInt(value);
		EmitOpCode(OpCodes.Conv_U2);
	}

	/// <summary>
	/// -1 to 8 have single-byte opcodes, -128 to 127 use ldc.i4.s with a one-byte operand, and the
	/// rest use ldc.i4. For example, 100 gives ldc.i4.s 100 and 1000 gives ldc.i4 1000. The default
	/// branch emits on its own and returns, skipping the shared emit at the end.
	/// </summary>
	internal void EmitInt(int value)
	{
		OpCode opCode;
		switch (value)
		{
		case -1:
			opCode = OpCodes.Ldc_I4_M1;
			break;
		case 0:
			opCode = OpCodes.Ldc_I4_0;
			break;
		case 1:
			opCode = OpCodes.Ldc_I4_1;
			break;
		case 2:
			opCode = OpCodes.Ldc_I4_2;
			break;
		case 3:
			opCode = OpCodes.Ldc_I4_3;
			break;
		case 4:
			opCode = OpCodes.Ldc_I4_4;
			break;
		case 5:
			opCode = OpCodes.Ldc_I4_5;
			break;
		case 6:
			opCode = OpCodes.Ldc_I4_6;
			break;
		case 7:
			opCode = OpCodes.Ldc_I4_7;
			break;
		case 8:
			opCode = OpCodes.Ldc_I4_8;
			break;
		default:
			if (value >= -128 && value <= 127)
			{
				EmitOpCodeSByte(OpCodes.Ldc_I4_S, (sbyte)value);
			}
			else
			{
				EmitOpCodeInt(OpCodes.Ldc_I4, value);
			}
			return;
		}
		EmitOpCode(opCode);
	}

	/// <summary>
	/// Reinterprets the bits as int, so uint.MaxValue is pushed as ldc.i4.m1 before conv.u4.
	/// </summary>
	private void EmitUInt(uint value)
	{
		EmitInt((int)value);
		EmitOpCode(OpCodes.Conv_U4);
	}

	private void EmitLong(long value)
	{
		EmitOpCodeLong(OpCodes.Ldc_I8, value);
		EmitOpCode(OpCodes.Conv_I8);
	}

	/// <summary>
	/// Same bit reinterpretation as EmitUInt: ulong values above long.MaxValue reach ldc.i8 as
	/// negative longs.
	/// </summary>
	private void EmitULong(ulong value)
	{
		EmitOpCodeLong(OpCodes.Ldc_I8, (long)value);
		EmitOpCode(OpCodes.Conv_U8);
	}

	private void EmitDouble(double value)
	{
		EmitOpCodeDouble(OpCodes.Ldc_R8, value);
	}

	private void EmitFloat(float value)
	{
		EmitOpCodeFloat(OpCodes.Ldc_R4, value);
	}

	/// <summary>
	/// For types with no constant form, such as DateTime and Object, the given value is dropped and
	/// the type's default is pushed instead.
	/// </summary>
	internal void EmitValue(object value, Type type)
	{
		if (!TryEmitValue(value, type))
		{
			EmitDefault(type);
		}
	}

	/// <summary>
	/// value is unboxed with the type's own cast, so it must be boxed as exactly that type, for
	/// example a boxed int for Int32; otherwise the cast throws. Enum types dispatch on their
	/// underlying type code.
	/// </summary>
	private bool TryEmitValue(object value, Type type)
	{
		switch (Type.GetTypeCode(type))
		{
		case TypeCode.Boolean:
			EmitBool((bool)value);
			return true;
		case TypeCode.SByte:
			EmitSByte((sbyte)value);
			return true;
		case TypeCode.Int16:
			EmitShort((short)value);
			return true;
		case TypeCode.Int32:
			EmitInt((int)value);
			return true;
		case TypeCode.Int64:
			EmitLong((long)value);
			return true;
		case TypeCode.Single:
			EmitFloat((float)value);
			return true;
		case TypeCode.Double:
			EmitDouble((double)value);
			return true;
		case TypeCode.Char:
			EmitChar((char)value);
			return true;
		case TypeCode.Byte:
			EmitByte((byte)value);
			return true;
		case TypeCode.UInt16:
			EmitUShort((ushort)value);
			return true;
		case TypeCode.UInt32:
			EmitUInt((uint)value);
			return true;
		case TypeCode.UInt64:
			EmitULong((ulong)value);
			return true;
		case TypeCode.Decimal:
			EmitDecimal((decimal)value);
			return true;
		case TypeCode.String:
			EmitString((string)value);
			return true;
		case TypeCode.DateTime:
		default:
			return false;
		}
	}

	/// <summary>
	/// Leaves the new array on the stack. Each pass duplicates the array reference, pushes the
	/// index, and lets emit push one element value, which stelem stores while consuming the
	/// duplicate. A count of 0 emits only the empty array; a negative count throws before anything
	/// is emitted.
	/// </summary>
	internal void EmitNewArray(Type elementType, int count, Action<int> emit)
	{
		ArgumentGuard.NotNull(elementType, "elementType");
		ArgumentGuard.NotNull(emit, "emit");
		if (count < 0)
		{
			throw new InvalidOperationException();
		}
		EmitInt(count);
		EmitOpCodeType(OpCodes.Newarr, elementType);
		for (int num = 0; num < count; num++)
		{
			EmitOpCode(OpCodes.Dup);
			EmitInt(num);
			emit(num);
			EmitStelem(elementType);
		}
	}

	/// <summary>
	/// Whole values in int range become new decimal(int), so 5m emits ldc.i4.5 then newobj. Whole
	/// values in long range use new decimal(long). Fractional or larger values are rebuilt from
	/// their bits.
	/// </summary>
	private void EmitDecimal(decimal value)
	{
		if (decimal.Truncate(value) == value)
		{
			if (new decimal(int.MinValue) <= value && value <= new decimal(int.MaxValue))
			{
				int intValue = decimal.ToInt32(value);
				EmitInt(intValue);
				EmitOpCodeConstructor(OpCodes.Newobj, DecimalCtorInt);
			}
			else if (new decimal(long.MinValue) <= value && value <= new decimal(long.MaxValue))
			{
				long num = decimal.ToInt64(value);
				EmitLong(num);
				EmitOpCodeConstructor(OpCodes.Newobj, DecimalCtorLong);
			}
			else
			{
				EmitDecimalBits(value);
			}
		}
		else
		{
			EmitDecimalBits(value);
		}
	}

	/// <summary>
	/// GetBits returns the 96-bit integer in three ints, then a flags int with the sign in bit 31
	/// and the scale in bits 16 to 23. For 1.5m that is 15, 0, 0 with scale 1, so this emits new
	/// decimal(15, 0, 0, false, 1).
	/// </summary>
	private void EmitDecimalBits(decimal value)
	{
		int[] bits = decimal.GetBits(value);
		EmitInt(bits[0]);
		EmitInt(bits[1]);
		EmitInt(bits[2]);
		EmitBool((bits[3] & 0x80000000u) != 0);
		EmitByte((byte)(bits[3] >> 16));
		EmitOpCodeConstructor(OpCodes.Newobj, DecimalCtorBits);
	}

	/// <summary>
	/// Pushes the zero value of type. Empty, which GetTypeCode returns for null, pushes null, as do
	/// DBNull and String.
	/// </summary>
	internal void EmitDefault(Type type)
	{
		switch (Type.GetTypeCode(type))
		{
		case TypeCode.DateTime:
		case TypeCode.Object:
			// Structs, DateTime among them, have no constant form. A temporary local from GetLocal
			// is zeroed by initobj through its address, loaded, then handed back through
			// FreeLocal.
			if (type.IsValueType)
			{
				LocalBuilder local = GetLocal(type);
				EmitOpCodeLocal(OpCodes.Ldloca, local);
				EmitOpCodeType(OpCodes.Initobj, type);
				EmitOpCodeLocal(OpCodes.Ldloc, local);
				FreeLocal(local);
			}
			else
			{
				EmitOpCode(OpCodes.Ldnull);
			}
			break;
		case TypeCode.DBNull:
		case TypeCode.Empty:
		case TypeCode.String:
			EmitOpCode(OpCodes.Ldnull);
			break;
		case TypeCode.Boolean:
		case TypeCode.Byte:
		case TypeCode.Char:
		case TypeCode.Int16:
		case TypeCode.Int32:
		case TypeCode.SByte:
		case TypeCode.UInt16:
		case TypeCode.UInt32:
			EmitOpCode(OpCodes.Ldc_I4_0);
			break;
		case TypeCode.Int64:
		case TypeCode.UInt64:
			// ldc.i4.0 followed by conv.i8 gives a 64-bit zero, which also serves for ulong.
			EmitOpCode(OpCodes.Ldc_I4_0);
			EmitOpCode(OpCodes.Conv_I8);
			break;
		case TypeCode.Single:
			EmitOpCodeFloat(OpCodes.Ldc_R4, 0f);
			break;
		case TypeCode.Double:
			EmitOpCodeDouble(OpCodes.Ldc_R8, 0.0);
			break;
		case TypeCode.Decimal:
			EmitOpCode(OpCodes.Ldc_I4_0);
			EmitOpCodeConstructor(OpCodes.Newobj, DecimalCtorInt);
			break;
		default:
			throw new InvalidOperationException();
		}
	}
}
