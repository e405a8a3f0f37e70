/*
 * Wraps an ILGenerator and picks compact opcodes for argument loads, integer constants and typed
 * array element loads and stores. It also emits constants of the primitive types, decimal and
 * string, emits default values, and builds filled arrays. The plain Emit overloads forward
 * unchanged. The helpers build on EmitLoadInt and those overloads, so the stack effect of each
 * helper is one pushed value, except the element load and store, which consume the array and
 * index. Decimal constants and defaults are built with newobj on three constructors cached once in
 * static fields.
 */
#pragma warning disable CS0109

/// <summary>Wraps an ILGenerator with helper methods for emitting instructions and constants.</summary>
internal sealed partial class ILWriter
{
    /// <summary>Initializes a new instance of the <see cref="ILWriter" /> class.</summary>
    /// <param name="ilGenerator">The IL generator.</param>
    internal ILWriter(System.Reflection.Emit.ILGenerator ilGenerator)
    {
        ArgumentGuard.Require(ilGenerator, StringTable2.Lookup(-2076730424));
        this.generator = ilGenerator;
    }

    /// <summary>
    /// Locals declared here belong to the method whose IL this generator writes.
    /// </summary>
    internal System.Reflection.Emit.LocalBuilder DeclareLocal(System.Type type)
    {
        return this.generator.DeclareLocal(type);
    }

    internal System.Reflection.Emit.Label DefineLabel()
    {
        return this.generator.DefineLabel();
    }

    /// <summary>
    /// The label must come from DefineLabel on this same generator. Marking it fixes the branch
    /// target at the current IL offset.
    /// </summary>
    internal void MarkLabel(System.Reflection.Emit.Label label) => this.generator.MarkLabel(label);

    /// <summary>
    /// The argument's static type selects the ILGenerator.Emit overload, and so the operand size.
    /// It must match the opcode, for example a byte for Ldarg_S or an sbyte for Ldc_I4_S.
    /// </summary>
    internal void Emit(System.Reflection.Emit.OpCode opcode) => this.generator.Emit(opcode);

    internal void Emit(System.Reflection.Emit.OpCode opcode, byte argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Reflection.ConstructorInfo argument)
        => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, double argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Reflection.FieldInfo argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, float argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, int argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Reflection.Emit.Label argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Reflection.Emit.Label[] argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Reflection.Emit.LocalBuilder argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, long argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Reflection.MethodInfo argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, sbyte argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, short argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, string argument) => this.generator.Emit(opcode, argument);

    internal void Emit(System.Reflection.Emit.OpCode opcode, System.Type argument) => this.generator.Emit(opcode, argument);

    /// <summary>
    /// Picks the shortest encoding: indexes 0 to 3 have dedicated opcodes, up to 255 fit the
    /// one-byte short form, and anything larger needs the two-byte Ldarg form.
    /// </summary>
    internal void EmitLoadArg(int index)
    {
        switch (index)
        {
            case 0:
                this.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                break;
            case 1:
                this.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                break;
            case 2:
                this.Emit(System.Reflection.Emit.OpCodes.Ldarg_2);
                break;
            case 3:
                this.Emit(System.Reflection.Emit.OpCodes.Ldarg_3);
                break;
            default:
                // Index 2 gives Ldarg_2, index 10 gives Ldarg_S 10, and index 300 gives Ldarg with
                // 300 as a two-byte operand.
                if (index <= 0xFF)
                    this.Emit(System.Reflection.Emit.OpCodes.Ldarg_S, unchecked((byte)index));
                else
                    this.Emit(System.Reflection.Emit.OpCodes.Ldarg, unchecked((short)index));
                break;
        }
    }

    /// <summary>
    /// Reference types load with Ldelem_Ref. Enums and non-primitive structs load with the
    /// token-based Ldelem. Primitives use their typed opcode, so the signedness of the value pushed
    /// follows the element type.
    /// </summary>
    internal void EmitLdelem(System.Type type)
    {
        ArgumentGuard.Require(type, StringTable2.Lookup(-2076907344));

        if (!type.IsValueType)
        {
            this.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
        }
        else if (type.IsEnum)
        {
            this.Emit(System.Reflection.Emit.OpCodes.Ldelem, type);
        }
        else
        {
            switch (System.Type.GetTypeCode(type))
            {
                // Booleans are read as signed bytes. Char is unsigned 16-bit, so it shares
                // Ldelem_U2 with UInt16.
                case System.TypeCode.Boolean:
                case System.TypeCode.SByte:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_I1);
                    break;
                case System.TypeCode.Byte:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_U1);
                    break;
                case System.TypeCode.Int16:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_I2);
                    break;
                case System.TypeCode.Char:
                case System.TypeCode.UInt16:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_U2);
                    break;
                case System.TypeCode.Int32:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_I4);
                    break;
                case System.TypeCode.UInt32:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_U4);
                    break;
                // Int64 and UInt64 share one opcode because a 64-bit load needs no widening.
                case System.TypeCode.Int64:
                case System.TypeCode.UInt64:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_I8);
                    break;
                case System.TypeCode.Single:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_R4);
                    break;
                case System.TypeCode.Double:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem_R8);
                    break;
                default:
                    this.Emit(System.Reflection.Emit.OpCodes.Ldelem, type);
                    break;
            }
        }
    }

    /// <summary>
    /// Stores only truncate, so signed and unsigned types of the same width share one opcode. Enums
    /// go first through the token form, since the switch would otherwise see their underlying type
    /// code.
    /// </summary>
    internal void EmitStelem(System.Type type)
    {
        ArgumentGuard.Require(type, StringTable2.Lookup(-2076907344));

        if (type.IsEnum)
        {
            this.Emit(System.Reflection.Emit.OpCodes.Stelem, type);
        }
        else
        {
            switch (System.Type.GetTypeCode(type))
            {
                case System.TypeCode.Boolean:
                case System.TypeCode.SByte:
                case System.TypeCode.Byte:
                    this.Emit(System.Reflection.Emit.OpCodes.Stelem_I1);
                    break;
                case System.TypeCode.Char:
                case System.TypeCode.Int16:
                case System.TypeCode.UInt16:
                    this.Emit(System.Reflection.Emit.OpCodes.Stelem_I2);
                    break;
                case System.TypeCode.Int32:
                case System.TypeCode.UInt32:
                    this.Emit(System.Reflection.Emit.OpCodes.Stelem_I4);
                    break;
                case System.TypeCode.Int64:
                case System.TypeCode.UInt64:
                    this.Emit(System.Reflection.Emit.OpCodes.Stelem_I8);
                    break;
                case System.TypeCode.Single:
                    this.Emit(System.Reflection.Emit.OpCodes.Stelem_R4);
                    break;
                case System.TypeCode.Double:
                    this.Emit(System.Reflection.Emit.OpCodes.Stelem_R8);
                    break;
                // The remaining codes include String, Object, DateTime and DBNull. Value types
                // among them use Stelem with a token; the rest use Stelem_Ref.
                default:
                    if (type.IsValueType)
                        this.Emit(System.Reflection.Emit.OpCodes.Stelem, type);
                    else
                        this.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
                    break;
            }
        }
    }

    /// <summary>Emits the string constant.</summary>
    private void EmitConstant(string value)
    {
        ArgumentGuard.Require((object)value, StringTable2.Lookup(-2076847359));
        this.Emit(System.Reflection.Emit.OpCodes.Ldstr, value);
    }

    /// <summary>Emits the boolean constant.</summary>
    private void EmitConstant(bool value)
    {
        if (value)
            this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_1);
        else
            this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_0);
    }

    /// <summary>Emits the char constant.</summary>
    private void EmitConstant(char value)
    {
        // The value is pushed as an int32, then Conv_U2 narrows it to unsigned 16 bits. For
        // example, 'A' becomes Ldc_I4_S 65 followed by conv.u2.
        this.EmitLoadInt(value);
        this.Emit(System.Reflection.Emit.OpCodes.Conv_U2);
    }

    /// <summary>Emits the byte constant.</summary>
    private void EmitConstant(byte value)
    {
        this.EmitLoadInt(value);
        this.Emit(System.Reflection.Emit.OpCodes.Conv_U1);
    }

    /// <summary>Emits the sbyte constant.</summary>
    private void EmitConstant(sbyte value)
    {
        // Conv_I1 keeps the sign, so -5 stays -5 after the int32 load.
        this.EmitLoadInt(value);
        this.Emit(System.Reflection.Emit.OpCodes.Conv_I1);
    }

    /// <summary>Emits the short constant.</summary>
    private void EmitConstant(short value)
    {
        this.EmitLoadInt(value);
        this.Emit(System.Reflection.Emit.OpCodes.Conv_I2);
    }

    /// <summary>Emits the ushort constant.</summary>
    private void EmitConstant(ushort value)
    {
        this.EmitLoadInt(value);
        this.Emit(System.Reflection.Emit.OpCodes.Conv_U2);
    }

    /// <summary>Emits the int constant.</summary>
    internal void EmitLoadInt(int value)
    {
        // Values -1 through 8 have one-byte opcodes. Other values from -128 to 127 use the short
        // form, and everything else uses the four-byte Ldc_I4. For example, 5 gives Ldc_I4_5, 100
        // gives Ldc_I4_S 100, and 1000 gives Ldc_I4 1000.
        System.Reflection.Emit.OpCode opc;

        switch (value)
        {
            case -1:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_M1;
                break;
            case 0:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_0;
                break;
            case 1:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_1;
                break;
            case 2:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_2;
                break;
            case 3:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_3;
                break;
            case 4:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_4;
                break;
            case 5:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_5;
                break;
            case 6:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_6;
                break;
            case 7:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_7;
                break;
            case 8:
                opc = System.Reflection.Emit.OpCodes.Ldc_I4_8;
                break;

            default:
                if (value >= -128 && value <= 127)
                    this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_S, unchecked((sbyte)value));
                else
                    this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4, value);
                // Returns early because opc is left unassigned on this path, so the shared Emit
                // below must be skipped.
                return;
        }

        this.Emit(opc);
    }

    /// <summary>Emits the uint constant.</summary>
    private void EmitConstant(uint value)
    {
        // The bits are reinterpreted as an int. For example, uint.MaxValue becomes -1, is loaded
        // as Ldc_I4_M1, and Conv_U4 restores the unsigned meaning.
        this.EmitLoadInt(unchecked((int)value));
        this.Emit(System.Reflection.Emit.OpCodes.Conv_U4);
    }

    /// <summary>Emits the long constant.</summary>
    private void EmitConstant(long value)
    {
        this.Emit(System.Reflection.Emit.OpCodes.Ldc_I8, value);
        this.Emit(System.Reflection.Emit.OpCodes.Conv_I8);
    }

    /// <summary>Emits the ulong constant.</summary>
    private void EmitConstant(ulong value)
    {
        // The ulong bits are passed unchanged as a long operand, since Ldc_I8 takes only a signed
        // 64-bit value.
        this.Emit(System.Reflection.Emit.OpCodes.Ldc_I8, unchecked((long)value));
        this.Emit(System.Reflection.Emit.OpCodes.Conv_U8);
    }

    /// <summary>Emits the double constant.</summary>
    private void EmitConstant(double value)
    {
        this.Emit(System.Reflection.Emit.OpCodes.Ldc_R8, value);
    }

    /// <summary>Emits the float constant.</summary>
    private void EmitConstant(float value)
    {
        this.Emit(System.Reflection.Emit.OpCodes.Ldc_R4, value);
    }

    /// <summary>Emits the simple value.</summary>
    internal void EmitConstantOrDefault(object value, System.Type type)
    {
        // When the type's code is not handled, the value is ignored and the type's default is
        // emitted.
        if (this.TryEmitConstant(value, type))
            return;

        this.EmitDefaultValue(type);
    }

    private bool TryEmitConstant(object value, System.Type type)
    {
        // Each case unboxes value as exactly the matching primitive type, so value must be boxed
        // as that type and not null for value types.
        switch (System.Type.GetTypeCode(type))
        {
            case System.TypeCode.Boolean:
                this.EmitConstant((bool)value);
                return true;

            case System.TypeCode.SByte:
                this.EmitConstant((sbyte)value);
                return true;

            case System.TypeCode.Int16:
                this.EmitConstant((short)value);
                return true;

            case System.TypeCode.Int32:
                this.EmitLoadInt((int)value);
                return true;

            case System.TypeCode.Int64:
                this.EmitConstant((long)value);
                return true;

            case System.TypeCode.Single:
                this.EmitConstant((float)value);
                return true;

            case System.TypeCode.Double:
                this.EmitConstant((double)value);
                return true;

            case System.TypeCode.Char:
                this.EmitConstant((char)value);
                return true;

            case System.TypeCode.Byte:
                this.EmitConstant((byte)value);
                return true;

            case System.TypeCode.UInt16:
                this.EmitConstant((ushort)value);
                return true;

            case System.TypeCode.UInt32:
                this.EmitConstant((uint)value);
                return true;

            case System.TypeCode.UInt64:
                this.EmitConstant((ulong)value);
                return true;

            case System.TypeCode.Decimal:
                this.EmitConstant((decimal)value);
                return true;

            case System.TypeCode.String:
                this.EmitConstant((string)value);
                return true;
        }

        return false;
    }

    /// <summary>Emits the array constructor.</summary>
    internal void EmitNewArray(System.Type elementType, int length, System.Action<int> emitElement)
    {
        // Pushes the length and Newarr. Then, for each index, it duplicates the array, pushes the
        // index, lets the callback push one element value and stores it, leaving the array on the
        // stack. For length 2: ldc.i4.2, newarr, then dup, ldc.i4.0, element, stelem, followed by
        // dup, ldc.i4.1, element, stelem.
        ArgumentGuard.Require(elementType, StringTable2.Lookup(-2076730426));
        ArgumentGuard.Require(emitElement, StringTable2.Lookup(-2076730380));

        // A negative length is rejected before any IL is written.
        if (length < 0)
            throw new System.InvalidOperationException();

        this.EmitLoadInt(length);
        this.Emit(System.Reflection.Emit.OpCodes.Newarr, elementType);

        for (int index = 0; index < length; index++)
        {
            this.Emit(System.Reflection.Emit.OpCodes.Dup);
            this.EmitLoadInt(index);
            emitElement.Invoke(index);
            this.EmitStelem(elementType);
        }
    }

    /// <summary>Emits the decimal constant.</summary>
    private void EmitConstant(decimal value)
    {
        // Whole numbers within int range use the decimal(int) constructor, and those within long
        // range use decimal(long). Fractions and larger values fall through to the raw-bits form.
        // For example, 42m gives Ldc_I4_S 42 and newobj, while 1.5m takes the bits path.
        if (decimal.Truncate(value) == value)
        {
            if (new decimal(int.MinValue) <= value && value <= new decimal(int.MaxValue))
            {
                int i32 = decimal.ToInt32(value);
                this.EmitLoadInt(i32);
                this.Emit(System.Reflection.Emit.OpCodes.Newobj, decimalFromInt32);
                return;
            }

            if (new decimal(long.MinValue) <= value && value <= new decimal(long.MaxValue))
            {
                long i64 = decimal.ToInt64(value);
                this.EmitConstant(i64);
                this.Emit(System.Reflection.Emit.OpCodes.Newobj, decimalFromInt64);
                return;
            }
        }

        this.EmitDecimalBits(value);
    }

    /// <summary>Emits the decimal constant.</summary>
    private void EmitDecimalBits(decimal value)
    {
        // Elements 0 to 2 hold the 96-bit integer, and element 3 holds the sign in bit 31 and the
        // scale in bits 16 to 23. For 1.5m the bits are 15, 0, 0, 0x00010000, which gives sign
        // false and scale 1.
        int[] bits = decimal.GetBits(value);

        this.EmitLoadInt(bits[0]);
        this.EmitLoadInt(bits[1]);
        this.EmitLoadInt(bits[2]);
        this.EmitConstant((bits[3] & 0x80000000) != 0);
        this.EmitConstant(unchecked((byte)(bits[3] >> 16)));
        this.Emit(System.Reflection.Emit.OpCodes.Newobj, decimalFromBits);
    }

    /// <summary>Emits the default value.</summary>
    internal void EmitDefaultValue(System.Type type)
    {
        // Pushes the zero value for the type's code. Enums get the zero of their underlying type.
        // Bool, char and the 32-bit-or-narrower integers share Ldc_I4_0, and 64-bit zero is
        // widened with Conv_I8.
        switch (System.Type.GetTypeCode(type))
        {
            case System.TypeCode.Object:
            case System.TypeCode.DateTime:
                if (type.IsValueType)
                {
                    // Initobj zeroes the temporary through its address, and Ldloc pushes a copy.
                    // The local is released right after, because only the copy on the stack is
                    // still needed.
                    System.Reflection.Emit.LocalBuilder tmpLoc = this.GetTempLocal(type);
                    this.Emit(System.Reflection.Emit.OpCodes.Ldloca, tmpLoc);
                    this.Emit(System.Reflection.Emit.OpCodes.Initobj, type);
                    this.Emit(System.Reflection.Emit.OpCodes.Ldloc, tmpLoc);
                    this.ReleaseTempLocal(tmpLoc);
                }
                else
                {
                    this.Emit(System.Reflection.Emit.OpCodes.Ldnull);
                }

                return;

            case System.TypeCode.Empty:
            case System.TypeCode.DBNull:
            case System.TypeCode.String:
                this.Emit(System.Reflection.Emit.OpCodes.Ldnull);
                return;

            case System.TypeCode.Boolean:
            case System.TypeCode.Char:
            case System.TypeCode.SByte:
            case System.TypeCode.Byte:
            case System.TypeCode.Int16:
            case System.TypeCode.UInt16:
            case System.TypeCode.Int32:
            case System.TypeCode.UInt32:
                this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_0);
                return;

            case System.TypeCode.Int64:
            case System.TypeCode.UInt64:
                this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_0);
                this.Emit(System.Reflection.Emit.OpCodes.Conv_I8);
                return;

            case System.TypeCode.Single:
                this.Emit(System.Reflection.Emit.OpCodes.Ldc_R4, 0.0F);
                return;

            case System.TypeCode.Double:
                this.Emit(System.Reflection.Emit.OpCodes.Ldc_R8, 0.0D);
                return;

            case System.TypeCode.Decimal:
                this.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_0);
                this.Emit(System.Reflection.Emit.OpCodes.Newobj, decimalFromInt32);
                return;
        }

        throw new System.InvalidOperationException();
    }

    private readonly System.Reflection.Emit.ILGenerator generator;
    private System.Collections.Generic.Dictionary<System.Type, System.Collections.Generic.Queue<System.Reflection.Emit.LocalBuilder>> tempLocals;
    /// <summary>
    /// Looked up once through reflection and used as newobj targets. The parameter list of
    /// decimalFromBits matches the order EmitDecimalBits pushes its values.
    /// </summary>
    private static readonly System.Reflection.ConstructorInfo decimalFromInt32 = typeof(decimal).GetConstructor(new System.Type[] { typeof(int) });
    private static readonly System.Reflection.ConstructorInfo decimalFromInt64 = typeof(decimal).GetConstructor(new System.Type[] { typeof(long) });
    private static readonly System.Reflection.ConstructorInfo decimalFromBits = typeof(decimal).GetConstructor(new System.Type[] { typeof(int), typeof(int), typeof(int), typeof(bool), typeof(byte) });
}
