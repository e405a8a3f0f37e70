using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Diagnostics;

internal sealed partial class ILInterpreter
{
    /// <summary>
    /// An int on one side and a long on the other is sign-extended to long before calling Subtract.
    /// Enums become long when their underlying type is long or ulong, and int otherwise; then the
    /// call is retried. Doubles pair only with doubles. Every other pairing throws
    /// InvalidOperationException.
    /// </summary>
    private Variant SubtractValues(Variant left, Variant right, bool overflowCheck, bool isUnsigned)
    {
        if (left.TypeId() == 8)
        {
            if (right.TypeId() == 8)
            {
                if (!isUnsigned)
                {
                    int leftValue = ((IntegerVariant)(left)).Value(), rightValue = ((IntegerVariant)(right)).Value(), result;
                    if (overflowCheck)
                    {
                        result = checked(leftValue - rightValue);
                    }
                    else
                    {
                        result = unchecked(leftValue - rightValue);
                    }
                    IntegerVariant difference = new IntegerVariant();
                    difference.Value(result);
                    return difference;
                }
                else
                {
                    uint leftValue = (uint)((IntegerVariant)(left)).Value(), rightValue = (uint)((IntegerVariant)(right)).Value(), result;
                    if (overflowCheck)
                    {
                        result = checked(leftValue - rightValue);
                    }
                    else
                    {
                        result = unchecked(leftValue - rightValue);
                    }
                    IntegerVariant difference = new IntegerVariant();
                    difference.Value((int)result);
                    return difference;
                }
            }
            if (right.TypeId() == 7)
            {
                LongValue widened = new LongValue();
                widened.Value((long)((IntegerVariant)(left)).Value());
                return Subtract((Variant)widened, right, overflowCheck, isUnsigned);
            }
            if (right.TypeId() == 22)
            {
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (underlyingType == (typeof(long)) || underlyingType == (typeof(ulong)))
                {
                    LongValue widenedLeft = new LongValue();
                    widenedLeft.Value((long)((IntegerVariant)(left)).Value());
                    LongValue enumValue = new LongValue();
                    enumValue.Value(Convert.ToInt64(right.ToObject()));
                    return Subtract((Variant)widenedLeft, (Variant)enumValue, overflowCheck, isUnsigned);
                }
                else
                {
                    Variant leftOperand = left;
                    IntegerVariant enumValue = new IntegerVariant();
                    // Convert.ToInt32 throws OverflowException for a uint-backed enum above
                    // int.MaxValue.
                    enumValue.Value(Convert.ToInt32(right.ToObject()));
                    return this.SubtractValues(leftOperand, (Variant)enumValue, overflowCheck, isUnsigned);
                }
            }
        }
        if (left.TypeId() == 7)
        {
            if (right.TypeId() == 7)
            {
                return Subtract(left, right, overflowCheck, isUnsigned);
            }
            if (right.TypeId() == 8)
            {
                Variant leftOperand = left;
                LongValue widenedRight = new LongValue();
                widenedRight.Value((long)((IntegerVariant)(right)).Value());
                return Subtract(leftOperand, (Variant)widenedRight, overflowCheck, isUnsigned);
            }
            if (right.TypeId() == 22)
            {
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (underlyingType == (typeof(long)) || underlyingType == (typeof(ulong)))
                {
                    Variant leftOperand = left;
                    LongValue enumValue = new LongValue();
                    enumValue.Value(Convert.ToInt64(right.ToObject()));
                    return Subtract(leftOperand, (Variant)enumValue, overflowCheck, isUnsigned);
                }
                else
                {
                    Variant leftOperand = left;
                    IntegerVariant enumValue = new IntegerVariant();
                    enumValue.Value(Convert.ToInt32(right.ToObject()));
                    return Subtract(leftOperand, (Variant)enumValue, overflowCheck, isUnsigned);
                }
            }
        }
        if (left.TypeId() == 12 && right.TypeId() == 12)
        {
            DoubleValue difference = new DoubleValue();
            difference.Value(((DoubleValue)(left)).Value() - ((DoubleValue)(right)).Value());
            return difference;
        }
        if (left.TypeId() == 22)
        {
            Type underlyingType = Enum.GetUnderlyingType(left.ToObject().GetType());
            if (underlyingType == (typeof(long)) || underlyingType == (typeof(ulong)))
            {
                LongValue enumValue = new LongValue();
                enumValue.Value(Convert.ToInt64(left.ToObject()));
                return this.SubtractValues((Variant)enumValue, right, overflowCheck, isUnsigned);
            }
            else
            {
                IntegerVariant enumValue = new IntegerVariant();
                enumValue.Value(Convert.ToInt32(left.ToObject()));
                return this.SubtractValues((Variant)enumValue, right, overflowCheck, isUnsigned);
            }
        }
        throw new InvalidOperationException();
    }

    private void CallMethodToken(Variant operand)
    {
        int token = ((IntegerVariant)(operand)).Value();
        Type type = this.ResolveType(token, true);
        this.LoadArrayValue(type);
    }

    private void CallWithFlag(Variant operand)
    {
        this.PushUIntPtr(true);
    }

    /// <summary>
    /// Each parameter is formatted from its type and name, and the parts are joined. A method with
    /// no parameters yields an empty list.
    /// </summary>
    private static string DescribeMethod(MethodBase method)
    {
        Type declaringType = method.DeclaringType;
        ParameterInfo[] parameters = method.GetParameters();
        string[] parts = new string[parameters.Length];
        int index;
        for (index = 0; index < parameters.Length; index++)
        {
            ParameterInfo parameter = parameters[index];
            parts[index] = string.Format(StringDecryptor.GetString(-2029197634), parameter.ParameterType, parameter.Name);
        }
        string parameterList = string.Join(StringDecryptor.GetString(-2029197652), parts);
        return string.Format(StringDecryptor.GetString(-2029197657), declaringType.FullName, method.Name, parameterList);
    }

    private void CompareSigned(Variant operand)
    {
        ConvertToInt32(false);
    }

    private void PassThroughValue(Variant operand)
    {
        PushStackValue(operand);
    }

    /// <summary>
    /// For int and long operands this is an unsigned greater-than: -1 counts as 4294967295 and so
    /// compares above 1. For doubles it is also true when either side is NaN.
    /// </summary>
    private static bool ValuesNotEqual(Variant left, Variant right)
    {
        bool result = false;
        int typeId = left.TypeId();
        switch (typeId)
        {
            case 8:
                result = (uint)((IntegerVariant)(left)).Value() > (uint)((IntegerVariant)(right)).Value();
                break;

            case 7:
                result = (ulong)((LongValue)(left)).Value() > (ulong)((LongValue)(right)).Value();
                break;

            case 12:
                double leftNumber = ((DoubleValue)(left)).Value(), rightNumber = ((DoubleValue)(right)).Value();
                result = leftNumber > rightNumber || double.IsNaN(leftNumber) || double.IsNaN(rightNumber);
                break;

            // A null ObjectValue on the right is handled first, so a pointer can be tested against
            // null without casting the right side to IntPtrVariant.
            case 15:
                if (right.TypeId() == 5 && right.ToObject() == (null))
                {
                    result = ((IntPtrVariant)(left)).Value() != IntPtr.Zero;
                }
                else
                {
                    result = (IntPtr)(((IntPtrVariant)(left)).Value()) != ((IntPtrVariant)(right)).Value();
                }
                break;

            case 18:
                if (right.TypeId() == 5 && right.ToObject() == (null))
                {
                    result = ((NativeUIntValue)(left)).Value() != UIntPtr.Zero;
                }
                else
                {
                    result = (UIntPtr)(((NativeUIntValue)(left)).Value()) != ((NativeUIntValue)(right)).Value();
                }
                break;

            case 5:
                result = !(((ObjectValue)(left)).Value() == ((ObjectValue)(right)).Value());
                break;

            // A ValueWrapper compared with a null ObjectValue is always unequal.
            case 0:
                if (right.TypeId() == 5 && right.ToObject() == (null))
                {
                    result = true;
                }
                else
                {
                    result = !(((ValueWrapper)(left)).GetBoxedValue() == ((ValueWrapper)(right)).GetBoxedValue());
                }
                break;

            // The left enum and the right value are both widened to Int64. A right operand that is
            // neither int nor an enum holder fails in the cast.
            case 22: // enum
                long leftValue = System.Convert.ToInt64((Enum)((EnumValueHolder)(left)).Value3()), rightValue;
                if (right.TypeId() == 8)
                {
                    rightValue = ((IntegerVariant)(right)).Value();
                }
                else
                {
                    rightValue = System.Convert.ToInt64((Enum)((EnumValueHolder)(right)).Value3());
                }
                result = !(leftValue == rightValue);
                break;

            // Any other kind only compares type ids, so two values of the same unlisted kind never
            // count as unequal.
            default:
                result = !(left.TypeId() == right.TypeId());
                break;
        }
        return result;
    }

    private void BranchIfNotEqual(Variant operand)
    {
        Variant right = this.PopStack(), left = this.PopStack();
        bool jump;
        // Doubles go through IsGreaterThan. Every other kind negates ValuesNotEqual, so for those
        // kinds the branch is taken exactly when that method returns false.
        if (left.TypeId() == 12)
        {
            jump = !IsGreaterThan(left, right);
        }
        else
        {
            jump = !ILInterpreter.ValuesNotEqual(left, right);
        }
        if (jump)
        {
            uint target = ((UIntValue)(operand)).GetValue();
            this.SetPendingOffset(target);
        }
    }

    private void PushLocalByIndex(Variant operand)
    {
        UShortValue index = (UShortValue)(operand);
        this.PushStackValue(Arguments[(int)index.Value()].Clone());
    }

    /// <summary>
    /// Both operands must already be LongValue. A zero divisor throws DivideByZeroException. The
    /// unsigned path reinterprets the bits: -1 % 10 becomes 18446744073709551615 % 10 = 5.
    /// </summary>
    private static Variant RemainderValues(Variant left, Variant right, bool isUnsigned)
    {
        if (!isUnsigned)
        {
            long dividend = ((LongValue)(left)).Value(), divisor = ((LongValue)(right)).Value();
            LongValue remainder = new LongValue();
            remainder.Value(dividend % divisor);
            return remainder;
        }
        else
        {
            ulong dividend = (ulong)((LongValue)(left)).Value(), divisor = (ulong)((LongValue)(right)).Value();
            LongValue remainder = new LongValue();
            remainder.Value((long)(dividend % divisor));
            return remainder;
        }
    }

    /// <summary>
    /// Negative ints or longs, and negative enums through Convert.ToUInt64, throw
    /// OverflowException; so do NaN and out-of-range doubles. The result keeps the ulong bits, so
    /// 1e19 is stored as -8446744073709551616.
    /// </summary>
    private void ConvertToUnsigned64(Variant operand)
    {
        Variant value = this.PopStack();
        int typeId = value.TypeId();
        ulong converted;
        switch (typeId)
        {
            case 8:
                converted = checked((uint)((IntegerVariant)(value)).Value());
                break;

            case 7:
                converted = checked((ulong)((LongValue)(value)).Value());
                break;

            case 22: // enum
                converted = System.Convert.ToUInt64((Enum)((EnumValueHolder)(value)).Value3());
                break;

            case 12:
                converted = checked((ulong)(((DoubleValue)(value)).Value()));
                break;

            default:
                throw new InvalidOperationException();
        }
        LongValue result = new LongValue();
        result.Value((long)converted);
        this.PushStackValue(result);
    }

    /// <summary>
    /// Fields are read in fixed encoded order: a flags value, one Int32, then four UInt32 values.
    /// Reordering these calls misreads every later field.
    /// </summary>
    private static LayoutMetrics ReadExceptionClause(EncodedBinaryReader reader)
    {
        LayoutMetrics clause = new LayoutMetrics();
        clause.OffsetY((int)reader.ReadFlags());
        clause.OffsetX(reader.ReadInt32Value());
        clause.Height(reader.ReadUInt32Value());
        clause.PaddingY(reader.ReadUInt32Value());
        clause.Width(reader.ReadUInt32Value());
        clause.PaddingX(reader.ReadUInt32Value());
        return clause;
    }

    /// <summary>
    /// With overflowCheck, ints and longs are read as unsigned first, so any negative input throws.
    /// Without it the low 16 bits are kept: 70000 gives 4464 and -1 gives 65535. The result is
    /// zero-extended into an int.
    /// </summary>
    private void ConvertToUInt16(bool overflowCheck)
    {
        Variant value = this.PopStack();
        int typeId = value.TypeId();
        ushort converted;
        switch (typeId)
        {
            case 8:
                if (overflowCheck)
                {
                    converted = checked((ushort)((uint)((IntegerVariant)(value)).Value()));
                }
                else
                {
                    converted = (ushort)((IntegerVariant)(value)).Value();
                }
                break;

            case 7:
                if (overflowCheck)
                {
                    converted = checked((ushort)((ulong)((LongValue)(value)).Value()));
                }
                else
                {
                    converted = (ushort)((LongValue)(value)).Value();
                }
                break;

            case 22: // enum
                if (overflowCheck)
                {
                    converted = checked((ushort)System.Convert.ToUInt64((Enum)((EnumValueHolder)(value)).Value3()));
                }
                else
                {
                    converted = (ushort)System.Convert.ToUInt64((Enum)((EnumValueHolder)(value)).Value3());
                }
                break;

            case 12:
                if (overflowCheck)
                {
                    converted = checked((ushort)(((DoubleValue)(value)).Value()));
                }
                else
                {
                    converted = (ushort)(((DoubleValue)(value)).Value());
                }
                break;

            default:
                throw new InvalidOperationException();
        }
        IntegerVariant result = new IntegerVariant();
        result.Value((int)converted);
        this.PushStackValue(result);
    }

    private void PushMethodBase(Variant operand)
    {
        IntegerVariant token = (IntegerVariant)(operand);
        MethodBase method = this.ResolveMethod(token.Value());
        MethodValue methodValue = new MethodValue();
        methodValue.Method(method);
        this.PushStackValue(methodValue);
    }

    private void InvokeMethodBase(Variant operand)
    {
        MethodBase method = ((MethodValue)(this.PopStack())).Method();
        this.InvokeMethod(method, false);
    }

    private void SubtractSignedValues(Variant operand)
    {
        Variant right = this.PopStack();
        Variant left = this.PopStack();
        this.PushStackValue(this.Divide(left, right, true));
    }

    private void CallWithoutFlag(Variant operand)
    {
        this.PushUIntPtr(false);
    }

    private void PushReturnType(Variant operand)
    {
        this.LoadArrayValue(objectType);
    }

    /// <summary>
    /// The selector is read as unsigned, so a negative selector becomes a huge index and falls
    /// through. Any index at or past the table length just continues with the next instruction, and
    /// no pending offset is set.
    /// </summary>
    private void SwitchJump(Variant operand)
    {
        Variant value = this.PopStack();
        int typeId = value.TypeId();
        uint index;
        switch (typeId)
        {
            case 8:
                index = (uint)((IntegerVariant)(value)).Value();
                break;

            case 7:
                index = (uint)((LongValue)(value)).Value();
                break;

            case 22: // enum
                index = (uint)System.Convert.ToInt64(value.ToObject());
                break;

            default:
                throw new InvalidOperationException();
        }
        IntegerVariant[] targets = (IntegerVariant[])(((ArrayValue)(operand)).Elements());
        // The comparison is widened to long so it stays correct for indices above int.MaxValue.
        if ((long)(ulong)(index) >= targets.Length)
        {
            return;
        }
        uint target = (uint)targets[(int)index].Value();
        this.SetPendingOffset(target);
    }

    /// <summary>
    /// The index is popped before the array. The element is wrapped as the given element type, not
    /// its runtime type.
    /// </summary>
    private void LoadArrayValue(Type elementType)
    {
        long index = this.PopInt64();
        Array array = (Array)this.PopStack().ToObject();
        this.PushStackValue(ValueNodeFactory.WrapValue(array.GetValue(index), elementType));
    }

    /// <summary>
    /// IsSubclassOf is false for the type itself, so a virtual method declared on the current
    /// frame's own type does not count.
    /// </summary>
    private bool IsVirtualOverride(MethodBase method)
    {
        if (!method.IsVirtual)
        {
            return false;
        }
        if (this.ResolveType(this.callFrame.DeclaringTypeToken(), true).IsSubclassOf(method.DeclaringType))
        {
            return true;
        }
        return false;
    }

    private void BranchIfGreater(Variant operand)
    {
        Variant right = this.PopStack();
        if (IsLessThan(this.PopStack(), right))
        {
            uint target = ((UIntValue)(operand)).GetValue();
            this.SetPendingOffset(target);
        }
    }

    /// <summary>
    /// Unbox_Any handles both value types and generic parameters, whose kind is unknown until
    /// instantiation. Plain reference types use castclass.
    /// </summary>
    private static void EmitUnboxOrCastTo(ILGenerator il, Type type)
    {
        if (type.IsValueType || TypeHelper.GetUnderlyingType(type).IsGenericParameter)
        {
            il.Emit(OpCodes.Unbox_Any, type);
        }
        else
        {
            EmitCastClass(il, type);
        }
    }

    /// <summary>
    /// An object that is not an Exception fails the cast with InvalidCastException instead of being
    /// thrown.
    /// </summary>
    private static void ThrowException(object exception)
    {
        throw (Exception)exception;
    }

    private void ThrowAt(Variant operand)
    {
        uint target = ((UIntValue)(operand)).GetValue();
        this.NotifyHandlers((object)null, target);
    }

    private void BranchIfEqual(Variant operand)
    {
        Variant right = this.PopStack();
        Variant left = this.PopStack();
        bool jump;
        // Doubles negate ValuesNotEqual, which is true whenever either side is NaN. So a NaN
        // operand never takes this branch.
        if (left.TypeId() == 12)
        {
            jump = !ILInterpreter.ValuesNotEqual(left, right);
        }
        else
        {
            jump = !IsGreaterThan(left, right);
        }
        if (jump)
        {
            uint target = ((UIntValue)(operand)).GetValue();
            this.SetPendingOffset(target);
        }
    }

    /// <summary>
    /// Each local starts as WrapValue(null, type) for its resolved type, giving one slot per
    /// declared local. An empty local list gives an empty array.
    /// </summary>
    private Variant[] CreateLocsytaFenbles()
    {
        PageCounter[] locals = this.callFrame.LocalTypes();
        int count = locals.Length;
        Variant[] variables = new Variant[count];
        for (int index = 0; index < count; index++)
        {
            variables[index] = ValueNodeFactory.WrapValue(null, this.ResolveType(locals[index].TypeToken(), false));
        }
        return variables;
    }

    /// <summary>
    /// Bit 31 selects a direct call and bit 30 is a flag passed along; the low 30 bits are the
    /// token. For example, 0xC0000005 gives direct = true, flag = true, token = 5.
    /// </summary>
    private void CallFunctionPointer(Variant operand)
    {
        int token = ((IntegerVariant)(operand)).Value();
        bool direct = (token & int.MinValue) != 0;
        bool flag = (token & (1 << 30)) != 0;
        token = token & 1073741823;
        if (direct)
        {
            this.InvokeTargetMethod(token, null, null, flag);
            return;
        }
        RangeRecord record = (RangeRecord)(this.ReadTypeRecord(token).Data());
        this.EmitCallMethod(record);
    }

    /// <summary>
    /// The stream is read through an XorStream keyed by GetSignature. When a name is given, the
    /// offset stored under that name replaces the offset argument.
    /// </summary>
    private void LoadAssemblyStream(Stream stream, long offset, string name)
    {
        int key = GetSignature();
        XorStream decoded = new XorStream(stream, key);
        this.bodyReader = new EncodedBinaryReader(decoded);
        if (name != null)
        {
            offset = this.ReadInt64FromBlob(name);
        }
        StreamBase baseStream = this.bodyReader.GetBaseStream();
        StreamBase lockObject = baseStream;
        // The seek and the reads that follow depend on one stream position, so they run under a
        // lock on the base stream. Another reader moving the position in between would break the
        // reads.
        Monitor.Enter(lockObject);
        try
        {
            baseStream.Seek2(offset, 0);
            // These reads consume the body in sequence (frame, argument node, exception clauses,
            // byte code), so their order must match the encoded layout.
            this.ProcessFrame(this.bodyReader);
            this.callFrame = BuildArgumentNode(this.bodyReader);
            this.exceptionClauses = ReadExceptionClauses(this.bodyReader);
            this.byteCode = ReadAllBytes(this.bodyReader);
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
        // Handlers are sorted only after every clause has been read and the lock is released.
        this.SortHandlers();
    }

    private void ConvertToInt16Checked(Variant operand)
    {
        EmitConvToSByte(true);
    }

    private static LayoutMetrics[] ReadExceptionClauses(EncodedBinaryReader reader)
    {
        // A count of zero yields an empty clause array.
        int count = reader.ReadCount();
        LayoutMetrics[] clauses = new LayoutMetrics[count];
        for (int index = 0; index < count; index++)
        {
            clauses[index] = ReadExceptionClause(reader);
        }
        return clauses;
    }

    /// <summary>
    /// This pushes a reference that pairs the field with its instance, not the field's value. A
    /// reference operand is first resolved to the object it points at.
    /// </summary>
    private void LoadFieldValue(Variant operand)
    {
        int token = ((IntegerVariant)(operand)).Value();
        FieldInfo field = this.ResolveField(token);
        Variant target = this.PopStack();
        object instance;
        if (target.IsReference())
        {
            instance = this.ResolveValue(target).ToObject();
        }
        else
        {
            instance = target.ToObject();
        }
        ObjectValue2 fieldReference = new ObjectValue2();
        fieldReference.Field(field);
        fieldReference.Instance(instance);
        this.PushStackValue(fieldReference);
    }

    private void PopValue(Variant operand)
    {
        this.PopStack();
    }

    private void DivideValues(Variant operand)
    {
        Variant right = this.PopStack();
        Variant left = this.PopStack();
        this.PushStackValue(this.AddOperands(left, right, false, false));
    }

    private void ConvertToInt32Checked(Variant operand)
    {
        this.ExecuteConvertToUInt64(true);
    }

    private void InitializeUInt16(Variant operand)
    {
        this.EmitConvertTo(typeof(ushort));
    }

    /// <summary>
    /// This applies to an instance method whose name matches the stored name, that returns by-ref,
    /// and whose first argument is an int. Instead of a call it produces an ArrayElementReference
    /// over the target array. Every argument is cast to int, so a later non-int argument throws
    /// InvalidCastException. A false return leaves the call to the caller.
    /// </summary>
    private bool TryInvokeByRefArray(MethodBase method, object target, ref object result, object[] arguments)
    {
        if (!method.IsStatic && method.Name == (StringDecryptor.GetString(-2029197340)))
        {
            MethodInfo methodInfo = method as MethodInfo;
            if (methodInfo != null)
            {
                Type elementType = methodInfo.ReturnType;
                if (elementType.IsByRef)
                {
                    elementType = elementType.GetElementType();
                    int count = arguments.Length, index;
                    if (count >= 1 && arguments[0] is int)
                    {
                        int[] indices = new int[count];
                        for (index = 0; index < count; index++)
                        {
                            indices[index] = (int)arguments[index];
                        }
                        ArrayElementReference reference = new ArrayElementReference();
                        reference.SetArray((Array)target);
                        reference.SetIndices(indices);
                        reference.SetValueType(elementType);
                        result = reference;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private Variant NegateValue(Variant value)
    {
        if (value.TypeId() == 8)
        {
            int number = ((IntegerVariant)(value)).Value();
            IntegerVariant negated = new IntegerVariant();
            negated.Value(-number);
            return negated;
        }
        if (value.TypeId() == 7)
        {
            long number = ((LongValue)(value)).Value();
            LongValue negated = new LongValue();
            negated.Value(-number);
            return negated;
        }
        if (value.TypeId() == 12)
        {
            DoubleValue negated = new DoubleValue();
            negated.Value(-((DoubleValue)(value)).Value());
            return negated;
        }
        // Enums are converted to int or long by their underlying type and then negated as that
        // kind.
        if (value.TypeId() == 22)
        {
            Type underlyingType = Enum.GetUnderlyingType(value.ToObject().GetType());
            if (underlyingType == (typeof(long)) || underlyingType == (typeof(ulong)))
            {
                LongValue enumValue = new LongValue();
                enumValue.Value(Convert.ToInt64(value.ToObject()));
                return this.NegateValue((Variant)enumValue);
            }
            else
            {
                IntegerVariant enumValue = new IntegerVariant();
                enumValue.Value(Convert.ToInt32(value.ToObject()));
                return this.NegateValue((Variant)enumValue);
            }
        }
        throw new InvalidOperationException();
    }

    private void InitializeInt16(Variant operand)
    {
        this.LoadArrayValue(typeof(short));
    }

    private void MultiplyCheckedValues(Variant operand)
    {
        Variant right = this.PopStack();
        Variant left = this.PopStack();

        this.PushStackValue(this.AddOperands(left, right, true, true));
    }

    /// <summary>
    /// Always checked, and integer inputs are read as unsigned first: -1 becomes 4294967295 and
    /// throws, while 100 gives 100. The short is then sign-extended into an int.
    /// </summary>
    private void ConvertToInt16(Variant operand)
    {
        Variant value = this.PopStack();
        int typeId = value.TypeId();
        short converted;
        switch (typeId)
        {
            case 8:
                converted = checked((short)((uint)((IntegerVariant)(value)).Value()));
                break;

            case 7:
                converted = checked((short)((ulong)((LongValue)(value)).Value()));
                break;

            case 22: // enum
                converted = checked((short)System.Convert.ToUInt64((Enum)((EnumValueHolder)(value)).Value3()));
                break;

            case 12:
                converted = checked((short)(((DoubleValue)(value)).Value()));
                break;

            default:
                throw new InvalidOperationException();
        }
        IntegerVariant result = new IntegerVariant();
        result.Value((int)converted);
        this.PushStackValue(result);
    }

    private void BranchIfLessOrEqual(Variant operand)
    {
        Variant right = this.PopStack();
        if (IsLessThan2(this.PopStack(), right))
        {
            uint target = ((UIntValue)(operand)).GetValue();
            this.SetPendingOffset(target);
        }
    }

    [DebuggerNonUserCode]
    private MethodBase ResolveMethod(int token, StateHolder record)
    {
        // The whole resolution runs under the TypeCache lock, so a cache hit returns before the
        // record is examined.
        lock (TypeCache)
        {
            bool cacheable = true;
            if (cacheable && TypeCache.TryGetValue(token, out var cached))
            {
                return (MethodBase)cached;
            }
            // Kind 1 records carry a module token that the module resolves directly.
            if (record.Kind() == 1)
            {
                var resolved = this.module.ResolveMethod(record.Token());
                if (cacheable)
                {
                    TypeCache.Add(token, resolved);
                }
                return resolved;
            }
            RecordEntry entry = (RecordEntry)(record.Data());
            // Entries with IsEncrypted set are resolved by ResolveGenericMethod and are never
            // added to the cache here.
            if (entry.IsEncrypted())
            {
                return this.ResolveGenericMethod(entry);
            }
            Type declaringType = this.ResolveType(entry.Header().Token(), false);
            Type returnType = this.ResolveType(entry.Trailer().Token(), true);
            Type[] parameterTypes = new Type[entry.Items().Length];
            for (int index = 0; index < parameterTypes.Length; index++)
            {
                parameterTypes[index] = this.ResolveType(entry.Items()[index].Token(), true);
            }
            // Methods on generic declaring types are resolved again each time and never cached.
            if (declaringType.IsGenericType)
            {
                cacheable = false;
            }
            // A record carrying this name is resolved as an instance constructor, public or not. A
            // missing constructor throws.
            if (entry.Name() == (StringDecryptor.GetString(-2029198043)))
            {
                var constructor = declaringType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, (Binder)null, CallingConventions.Any, (Type[])parameterTypes, (ParameterModifier[])null);
                if (constructor == null)
                {
                    throw new Exception();
                }
                if (cacheable)
                {
                    TypeCache.Add(token, constructor);
                }
                return constructor;
            }
            BindingFlags flags = GetBindingFlags(entry.IsCompressed());
            MethodBase method = (MethodInfo)null;
            try
            {
                method = declaringType.GetMethod(entry.Name(), flags, (Binder)null, CallingConventions.Any, (Type[])parameterTypes, (ParameterModifier[])null);
            }
            catch (AmbiguousMatchException)
            {
                foreach (MethodInfo candidate in declaringType.GetMethods(flags))
                {
                    if (!(candidate.Name != entry.Name()) && candidate.ReturnType == returnType)
                    {
                        ParameterInfo[] parameters = candidate.GetParameters();
                        if (parameters.Length == parameterTypes.Length)
                        {
                            bool mismatch = false;
                            for (int position = 0; position < parameterTypes.Length; position++)
                            {
                                if (parameters[position].ParameterType != parameterTypes[position])
                                {
                                    mismatch = true;
                                    break;
                                }
                            }
                            if (!mismatch)
                            {
                                method = candidate;
                                break;
                            }
                        }
                    }
                }
            }
            // A null result, whether from GetMethod or from a fallback with no match, throws with
            // the type name and the method name.
            if (method == null)
            {
                throw new Exception(string.Format(StringDecryptor.GetString(-2029197991), declaringType.Name, entry.Name()));
            }
            if (cacheable)
            {
                TypeCache.Add(token, method);
            }
            return method;
        }
    }

    private void PushFirstArgument(Variant operand)
    {
        this.PushStackValue(this.argumentValues[0].Clone());
    }

    /// <summary>
    /// Only values with no Owner are normalised: small integer kinds, bool and char widen to
    /// IntegerVariant and float widens to DoubleValue, so arithmetic handlers only ever see the
    /// int, long and double kinds. For example, a UIntValue of 4294967295 is pushed as int -1 and
    /// true is pushed as 1. Values that have an Owner are pushed as they are.
    /// </summary>
    private void PushStackValue(Variant value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecryptor.GetString(-2029197400));
        }
        Variant result;
        if (value.Owner() != null)
        {
            result = value;
        }
        else
        {
            int typeId = value.TypeId();
            switch (typeId)
            {
                case 21:
                    DoubleValue fromFloat = new DoubleValue();
                    fromFloat.Value((double)((FloatValue)(value)).GetValue());
                    fromFloat.Owner(value.Owner());
                    result = fromFloat;
                    break;

                case 10:
                    IntegerVariant fromByte = new IntegerVariant();
                    fromByte.Value(unchecked((int)((ByteVariant)(value)).ByteValue()));
                    fromByte.Owner(value.Owner());
                    result = fromByte;
                    break;

                case 13:
                    IntegerVariant fromShort = new IntegerVariant();
                    fromShort.Value(unchecked((int)((ShortValue)(value)).Value()));
                    fromShort.Owner(value.Owner());
                    result = fromShort;
                    break;

                case 4:
                    IntegerVariant fromSByte = new IntegerVariant();
                    fromSByte.Value(unchecked((int)((SByteWrapper)(value)).Value()));
                    fromSByte.Owner(value.Owner());
                    result = fromSByte;
                    break;

                case 20:
                    IntegerVariant fromUShort = new IntegerVariant();
                    fromUShort.Value(unchecked((int)((UShortValue)(value)).Value()));
                    fromUShort.Owner(value.Owner());
                    result = fromUShort;
                    break;

                case 2:
                    IntegerVariant fromUInt = new IntegerVariant();
                    fromUInt.Value(unchecked((int)((UIntValue)(value)).GetValue()));
                    fromUInt.Owner(value.Owner());
                    result = fromUInt;
                    break;

                // A ulong becomes a LongValue with the same bits, so 18446744073709551615 is
                // pushed as -1.
                case 11:
                    LongValue fromULong = new LongValue();
                    fromULong.Value((long)((UInt64Value)(value)).Value());
                    fromULong.Owner(value.Owner());
                    result = fromULong;
                    break;

                case 19:
                    IntegerVariant fromBoolean = new IntegerVariant();
                    fromBoolean.Value((((BooleanVariant)(value)).Value() == true) ? 1 : 0);
                    fromBoolean.Owner(value.Owner());
                    result = fromBoolean;
                    break;

                case 24:
                    IntegerVariant fromChar = new IntegerVariant();
                    fromChar.Value(unchecked((int)((CharValue)(value)).Value()));
                    fromChar.Owner(value.Owner());
                    result = fromChar;
                    break;

                // A null object stays an ObjectValue. A boxed value type or enum is unwrapped
                // through WrapValue into its typed variant. Reference types other than enums stay
                // boxed. For element-bearing non-array types, the element type is used.
                case 5:
                    object boxed = value.ToObject();
                    if (boxed == null)
                    {
                        result = value;
                        break;
                    }
                    Type boxedType = boxed.GetType();
                    if (boxedType.HasElementType && !boxedType.IsArray)
                    {
                        boxedType = boxedType.GetElementType();
                    }
                    if (boxedType != null && !boxedType.IsValueType && !(boxedType.IsEnum))
                    {
                        result = value;
                        break;
                    }
                    result = ValueNodeFactory.WrapValue(boxed, boxedType);
                    break;

                case 3:
                case 12:
                case 22: // enum
                case 23:
                default:
                    result = value;
                    break;
            }

        }
        this.valueStack.Push(result);
    }

    private void CompareOperands(Variant operand)
    {
        Variant right = this.PopStack();
        Variant left = this.PopStack();

        this.PushStackValue(BitwiseOr(left, right));
    }

    /// <summary>
    /// Checked throughout: a negative int, or a long above 4294967295, throws. The uint bits are
    /// stored as an int, so 4000000000 is pushed as -294967296.
    /// </summary>
    private void ConvertToUInt32(Variant operand)
    {
        Variant value = this.PopStack();
        int typeId = value.TypeId();
        uint converted;
        switch (typeId)
        {
            case 8:
                converted = checked((uint)((IntegerVariant)(value)).Value());
                break;

            case 7:
                converted = checked((uint)((ulong)((LongValue)(value)).Value()));
                break;

            case 22: // enum
                converted = checked((uint)System.Convert.ToUInt64((Enum)((EnumValueHolder)(value)).Value3()));
                break;

            case 12:
                converted = checked((uint)(((DoubleValue)(value)).Value()));
                break;

            default:
                throw new InvalidOperationException();
        }
        IntegerVariant result = new IntegerVariant();
        result.Value((int)converted);
        this.PushStackValue(result);
    }

    private void NegateOperand(Variant operand)
    {
        // neg
        Variant value = this.PopStack();

        this.PushStackValue(this.NegateValue(value));
    }

    /// <summary>
    /// The result is a LongValue whenever either side is long or long-backed, and an IntegerVariant
    /// otherwise.
    /// </summary>
    private Variant BitwiseAndValues(Variant left, Variant right)
    {
        if (left.TypeId() == 8)
        {
            if (right.TypeId() == 8)
            {
                int leftValue = ((IntegerVariant)(left)).Value(), rightValue = ((IntegerVariant)(right)).Value();
                IntegerVariant result = new IntegerVariant();
                result.Value(leftValue & rightValue);
                return result;
            }
            if (right.TypeId() == 22) // enum
            {
                int leftValue = ((IntegerVariant)(left)).Value();
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                long wideEnumValue;
                if (underlyingType == (typeof(long)) || underlyingType == (typeof(ulong)))
                {
                    wideEnumValue = Convert.ToInt64(right.ToObject());
                    LongValue result = new LongValue();
                    // The int is sign-extended before masking, so -1 & 0x100000000 gives
                    // 0x100000000.
                    result.Value((long)leftValue & wideEnumValue);
                    return result;
                }
                else
                {
                    int enumValue = Convert.ToInt32(right.ToObject());
                    IntegerVariant result = new IntegerVariant();
                    result.Value(leftValue & enumValue);
                    return result;
                }
            }
        }

        if (left.TypeId() == 7)
        {
            if (right.TypeId() == 7)
            {
                long leftValue = ((LongValue)(left)).Value(), rightValue = ((LongValue)(right)).Value();
                LongValue result = new LongValue();
                result.Value(leftValue & rightValue);
                return result;
            }
            if (right.TypeId() == 22) // enum
            {
                long leftValue = ((LongValue)(left)).Value();
                long enumValue = Convert.ToInt64(right.ToObject());
                LongValue result = new LongValue();
                result.Value(leftValue & enumValue);
                return result;
            }
        }

        if (left.TypeId() == 22) // enum
        {
            if (right.TypeId() == 8)
            {
                int rightValue = ((IntegerVariant)(right)).Value();
                Type underlyingType = Enum.GetUnderlyingType(left.ToObject().GetType());
                long wideEnumValue;
                if (underlyingType == (typeof(long)) || underlyingType == (typeof(ulong)))
                {
                    wideEnumValue = (long)Convert.ToInt64(left.ToObject());
                    LongValue wideResult = new LongValue();
                    wideResult.Value(wideEnumValue & rightValue);
                    return wideResult;
                }
                else
                {
                    int enumValue = Convert.ToInt32(left.ToObject());
                    IntegerVariant narrowResult = new IntegerVariant();
                    narrowResult.Value(enumValue & rightValue);
                    return narrowResult;
                }
            }
            if (right.TypeId() == 7)
            {
                long enumValue = Convert.ToInt64(left.ToObject());
                long rightValue = ((LongValue)(right)).Value();
                LongValue longResult = new LongValue();
                longResult.Value(enumValue & rightValue);
                return longResult;
            }
            if (right.TypeId() == 22) // enum
            {
                Type leftUnderlying = Enum.GetUnderlyingType(left.ToObject().GetType());
                Type rightUnderlying = Enum.GetUnderlyingType(right.ToObject().GetType());
                long leftWide, rightWide;
                if (leftUnderlying == (typeof(long)) || leftUnderlying == (typeof(ulong)) || rightUnderlying == (typeof(long)) || rightUnderlying == (typeof(ulong)))
                {
                    leftWide = Convert.ToInt64(left.ToObject());
                    rightWide = Convert.ToInt64(right.ToObject());
                    LongValue wideResult = new LongValue();
                    wideResult.Value(leftWide & rightWide);
                    return wideResult;
                }
                else
                {
                    int leftNarrow = Convert.ToInt32(left.ToObject());
                    int rightNarrow = Convert.ToInt32(right.ToObject());
                    IntegerVariant narrowResult = new IntegerVariant();
                    narrowResult.Value(leftNarrow & rightNarrow);
                    return narrowResult;
                }
            }
        }
        throw new InvalidOperationException();
    }

    private void ThrowNotSupported2(Variant operand)
    {
        throw new NotSupportedException(StringDecryptor.GetString(-2029198852));
    }

    private void CompareEqualityToInt32(Variant operand)
    {
        Variant right = this.PopStack();
        Variant left = this.PopStack();

        IntegerVariant result = new IntegerVariant();
        result.Value(IsGreaterThan(left, right) ? 1 : 0);
        this.PushStackValue(result);
    }

    private void RestoreFrame(Variant operand)
    {
        this.SwapOperands();
    }

    private void ForwardValue(Variant operand)
    {
        this.PushStackValue(operand);
    }

    /// <summary>
    /// Exit runs only when isSet records that the monitor was entered, so a skipped or failed Enter
    /// never leads to an Exit on a monitor this thread does not hold.
    /// </summary>
    private void ReleaseMonitor(ref ILInterpreter.FlagHolder holder)
    {
        if (holder.isSet)
        {
            Monitor.Exit(ILInterpreter.SyncRoot);
        }
    }

    /// <summary>
    /// Right is popped first so that left and right keep their push order.
    /// </summary>
    private void BitwiseOrValues(Variant operand)
    {
        Variant right = this.PopStack(), left = this.PopStack();

        this.PushStackValue(this.SubtractValues(left, right, true, true));
    }

    /// <param name="operand">The instruction object.</param>
    private void NoOperation(Variant operand)
    {
        // nop
    }

    private void PushNewInstance(Variant operand)
    {
        this.PushStackValue(new ObjectValue());
    }

    private void PushFirstLocal(Variant operand)
    {
        // ldloc_0
        this.PushStackValue(this.Arguments[0].Clone());
    }

    /// <summary>
    /// Operands come off the stack in reverse of push order: value, then index, then array.
    /// </summary>
    private void StoreElement(Type elementType)
    {
        // stelem
        object element = this.PopStack().ToObject();
        long index = this.PopInt64();
        // An array reference
        Array array = (Array)this.PopStack().ToObject();

        this.StoreArrayElement(elementType, element, index, array);
    }

    private void CompareUnsigned(Variant operand)
    {
        this.ConvertToInt32(true);
    }

    /// <summary>
    /// The byte index limits this to argument slots 0 to 255. The popped value is assigned into the
    /// existing slot object.
    /// </summary>
    private void StoreArgumentValue(Variant operand)
    {
        ByteVariant index = (ByteVariant)(operand);
        this.argumentValues[(int)index.ByteValue()].Assign(this.PopStack());
    }

    /// <summary>
    /// Every argument is pushed in declaration order before the call, so the callee receives them
    /// in the same order.
    /// </summary>
    private void InvokeWithArguments(Variant operand)
    {
        IntegerVariant token = (IntegerVariant)(operand);
        MethodBase method = this.ResolveMethod(token.Value());
        int count = this.argumentValues.Length;
        int index;
        for (index = 0; index < count; index++)
        {
            this.PushStackValue(this.argumentValues[index]);
        }
        this.InvokeMethod(method, false);
    }

    /// <summary>
    /// The length may come from an int, IntPtr or UIntPtr. Any other kind, a long included, throws.
    /// A negative length makes Array.CreateInstance throw ArgumentOutOfRangeException.
    /// </summary>
    private void CreateArrayInstance(Variant operand)
    {
        // newarr
        int token = ((IntegerVariant)(operand)).Value();
        Type elementType = this.ResolveType(token, true);
        Variant lengthValue = this.PopStack();
        int length;
        if (lengthValue is IntegerVariant integerLength)
        {
            length = integerLength.Value();
        }
        else if (lengthValue is IntPtrVariant pointerLength)
        {
            length = ((IntPtr)(pointerLength.Value())).ToInt32();
        }
        else if (lengthValue is NativeUIntValue unsignedPointerLength)
        {
            length = (int)((UIntPtr)(unsignedPointerLength.Value())).ToUInt32();
        }
        else
        {
            throw new Exception();
        }
        Array array = Array.CreateInstance(elementType, length);
        ArrayValue arrayValue = new ArrayValue();
        arrayValue.Elements(array);
        this.PushStackValue(arrayValue);
    }

    [Conditional("DEBUG")]
    public static void TraceDebug(string message)
    {
    }
}
