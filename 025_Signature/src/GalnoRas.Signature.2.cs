/*
 * Implements part of a stack-based interpreter for .NET IL. Opcode handlers pop Variant values
 * from valueStack, convert or combine them, and push results with PushStackValue; branch handlers
 * record their target through SetPendingOffset. The arithmetic and bitwise helpers branch on each
 * value's Kind() code and bring int, long and enum operands to a common width before operating.
 * Metadata tokens for types, methods, fields and strings are resolved against the loaded module,
 * and types are cached in TypeCache under a lock. InvokeMethod connects interpreted calls to real
 * methods by popping, converting, invoking and writing back arguments, while ExecuteMethod and
 * ExecuteFromStream load a stream and then run InvokeBody.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Threading;

internal sealed partial class ILInterpreter
{
    /// <summary>
    /// Divides two stack values, widening enums and mixed int/long operands as needed.
    /// </summary>
    private Variant Divide(Variant left, Variant right, bool isUnsigned)
    {
        // Kind 8 values are read as IntegerVariant, kind 7 as LongValue, kind 12 as DoubleValue,
        // and kind 22 through ObjectValue as a boxed enum. Enum operands are turned into an int or
        // long first, choosing long only when the enum's underlying type is long or ulong.
        Type rightUnderlying, leftUnderlying;
        if (left.Kind() == 8)
        {
            if (right.Kind() == 8)
            {
                // Int division uses C# semantics: a zero divisor throws DivideByZeroException, and
                // int.MinValue / -1 throws OverflowException.
                if (!isUnsigned)
                {
                    int dividend = ((IntegerVariant)left).Value();
                    int divisor = ((IntegerVariant)right).Value();
                    IntegerVariant quotient = new IntegerVariant();
                    quotient.Value(dividend / divisor);
                    return quotient;
                }
                // The unsigned path reinterprets the bits. For example, left -1 (0xFFFFFFFF)
                // divided by 2 gives 2147483647 instead of the signed result 0.
                uint unsignedDividend = (uint)((IntegerVariant)left).Value();
                uint unsignedDivisor = (uint)((IntegerVariant)right).Value();
                IntegerVariant unsignedQuotient = new IntegerVariant();
                unsignedQuotient.Value((int)(unsignedDividend / unsignedDivisor));
                return unsignedQuotient;
            }
            if (right.Kind() == 7)
            {
                // An int divided by a long is sign-extended to long and handed to DivideValues,
                // which receives both operands as LongValue.
                LongValue widened = new LongValue();
                widened.Value((long)((IntegerVariant)left).Value());
                return DivideValues(widened, right, isUnsigned);
            }
            if (right.Kind() == 22)
            {
                rightUnderlying = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                if (rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    LongValue widenedLeft = new LongValue();
                    widenedLeft.Value((long)((IntegerVariant)left).Value());
                    LongValue enumRight = new LongValue();
                    enumRight.Value(Convert.ToInt64(right.ObjectValue()));
                    return DivideValues(widenedLeft, enumRight, isUnsigned);
                }
                // A narrow enum becomes an IntegerVariant, and the recursive call then takes the
                // int/int path above.
                IntegerVariant intRight = new IntegerVariant();
                intRight.Value(Convert.ToInt32(right.ObjectValue()));
                return Divide(left, intRight, isUnsigned);
            }
        }
        if (left.Kind() == 7)
        {
            if (right.Kind() == 7)
            {
                return DivideValues(left, right, isUnsigned);
            }
            if (right.Kind() == 8)
            {
                // A long divided by an int widens the right side, so DivideValues again receives
                // two LongValue operands.
                LongValue widenedRight = new LongValue();
                widenedRight.Value((long)((IntegerVariant)right).Value());
                return DivideValues(left, widenedRight, isUnsigned);
            }
            if (right.Kind() == 22)
            {
                rightUnderlying = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                if (rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    LongValue longRight = new LongValue();
                    longRight.Value(Convert.ToInt64(right.ObjectValue()));
                    return DivideValues(left, longRight, isUnsigned);
                }
                // The right operand stays an IntegerVariant here, so DivideValues gets a long on
                // the left and an int on the right.
                IntegerVariant intRight = new IntegerVariant();
                intRight.Value(Convert.ToInt32(right.ObjectValue()));
                return DivideValues(left, intRight, isUnsigned);
            }
        }
        // Only double/double is handled for floating point; dividing a double by zero gives
        // infinity or NaN instead of throwing.
        if (left.Kind() == 12 && right.Kind() == 12)
        {
            DoubleValue doubleQuotient = new DoubleValue();
            doubleQuotient.Value(((DoubleValue)left).Value() / ((DoubleValue)right).Value());
            return doubleQuotient;
        }
        // An enum on the left is turned into an int or long, and Divide is called again so that
        // the right operand goes through the usual dispatch.
        if (left.Kind() == 22)
        {
            leftUnderlying = Enum.GetUnderlyingType(left.ObjectValue().GetType());
            if (leftUnderlying == typeof(long) || leftUnderlying == typeof(ulong))
            {
                LongValue longLeft = new LongValue();
                longLeft.Value(Convert.ToInt64(left.ObjectValue()));
                return Divide(longLeft, right, isUnsigned);
            }
            IntegerVariant intLeft = new IntegerVariant();
            intLeft.Value(Convert.ToInt32(left.ObjectValue()));
            return Divide(intLeft, right, isUnsigned);
        }
        // Any other pairing of kinds, such as int with double, is rejected.
        throw new InvalidOperationException();
    }

    /// <summary>
    /// The operand is ignored; only SwapOperands runs.
    /// </summary>
    private void PopValue2(Variant operand)
    {
        SwapOperands();
    }

    private void PushFieldReference(Variant operand)
    {
        // The operand holds a field token. The resolved FieldInfo itself is wrapped and pushed,
        // not the field's value.
        int token = ((IntegerVariant)operand).Value();
        FieldInfo field = ResolveField(token);
        ObjectValue2 reference = new ObjectValue2();
        reference.Value(field);
        PushStackValue(reference);
    }

    private void EmptyOpcode(Variant operand)
    {
    }

    /// <summary>
    /// Resolves a metadata token to its runtime handle according to the token's table.
    /// </summary>
    private object ResolveMemberHandle(int token)
    {
        // The value ExtractAlpha takes from the token is matched against the metadata table
        // prefixes listed in the cases below.
        int table = ColorBits.ExtractAlpha(token);
        object handle;
        switch (table)
        {
            case 0x01000000: // TypeRef
            case 0x02000000: // TypeDef
            case 0x1B000000: // TypeSpec
                // TypeRef, TypeDef and TypeSpec tokens all resolve through ResolveTypeHandle, so a
                // caller gets a RuntimeTypeHandle for any of the three.
                handle = module.ModuleHandle.ResolveTypeHandle(token);
                break;
            case 0x04000000: // Field
                handle = module.ModuleHandle.ResolveFieldHandle(token);
                break;
            case 0x06000000: // MethodDef
            case 0x2B000000: // MethodSpec
                handle = module.ModuleHandle.ResolveMethodHandle(token);
                break;
            case 0x0A000000: // MemberRef
                // A MemberRef can name either a field or a method. It is tried as a field first
                // and then as a method, and an InvalidOperationException replaces the second
                // failure.
                try
                {
                    handle = module.ModuleHandle.ResolveFieldHandle(token);
                }
                catch
                {
                    try
                    {
                        handle = module.ModuleHandle.ResolveMethodHandle(token);
                    }
                    catch
                    {
                        throw new InvalidOperationException();
                    }
                }
                break;
            // Tokens from any other table, such as string or signature tokens, are not resolvable
            // here.
            default:
                throw new InvalidOperationException();
        }
        return handle;
    }

    private void EnableOverflowCheck(Variant operand)
    {
        // The operand is ignored; the call passes true to ExecuteConvertToByte.
        ExecuteConvertToByte(true);
    }

    /// <summary>
    /// Unsigned (or unordered) less-than comparison.
    /// </summary>
    private static bool IsLessThan2(Variant left, Variant right)
    {
        // If the left operand's kind matches no case, the method returns false.
        bool result = false;
        int kind = left.Kind();
        switch (kind)
        {
            case 8:
                // An enum on the right is turned into an int and compared again through the
                // recursive call.
                if (right.Kind() == 22)
                {
                    IntegerVariant intRight = new IntegerVariant();
                    intRight.Value(Convert.ToInt32((object)((EnumValueHolder)right).Value3()));
                    return IsLessThan2(left, intRight);
                }
                // Reinterpreting both sides as uint makes -1 compare greater than 1, since
                // 0xFFFFFFFF > 1.
                result = (uint)((IntegerVariant)left).Value() < (uint)((IntegerVariant)right).Value();
                break;
            case 7:
                if (right.Kind() == 22)
                {
                    LongValue enumRight = new LongValue();
                    enumRight.Value(Convert.ToInt64((object)((EnumValueHolder)right).Value3()));
                    return IsLessThan2(left, enumRight);
                }
                // An int on the right is sign-extended to long before the unsigned 64-bit compare.
                if (right.Kind() == 8)
                {
                    LongValue widenedRight = new LongValue();
                    widenedRight.Value((long)((IntegerVariant)right).Value());
                    return IsLessThan2(left, widenedRight);
                }
                result = (ulong)((LongValue)left).Value() < (ulong)((LongValue)right).Value();
                break;
            case 22:
                // An enum on the left always becomes a long, whatever its underlying type. The
                // recursive call then widens an int right operand to match.
                LongValue enumLeft = new LongValue();
                enumLeft.Value(Convert.ToInt64((object)((EnumValueHolder)left).Value3()));
                return IsLessThan2(enumLeft, right);
            case 12:
                double leftValue = ((DoubleValue)left).Value();
                double rightValue = ((DoubleValue)right).Value();
                // For doubles, NaN on either side gives true, which is the unordered result an
                // unsigned/unordered less-than needs.
                result = leftValue < rightValue || double.IsNaN(leftValue) || double.IsNaN(rightValue);
                break;
        }
        return result;
    }

    private void DisableOverflowCheck(Variant operand)
    {
        // The operand is ignored; the call passes false to ConvertToUInt16.
        ConvertToUInt16(false);
    }

    /// <summary>
    /// Both operands must already be LongValue, because the casts below throw InvalidCastException
    /// for any other kind, so callers widen first. With checkOverflow a product that does not fit
    /// throws OverflowException; without it the product wraps.
    /// </summary>
    private static Variant Multiply(Variant left, Variant right, bool checkOverflow, bool isUnsigned)
    {
        if (!isUnsigned)
        {
            long leftValue = ((LongValue)left).Value();
            long rightValue = ((LongValue)right).Value();
            long product;
            if (checkOverflow)
            {
                product = checked(leftValue * rightValue);
            }
            else
            {
                product = leftValue * rightValue;
            }
            LongValue result = new LongValue();
            result.Value(product);
            return result;
        }
        // On the unsigned path the long bits are read as ulong. For example, 0x8000000000000000 *
        // 2 throws when checked and wraps to 0 when unchecked, and the result is stored back as a
        // long bit pattern.
        ulong unsignedLeft = (ulong)((LongValue)left).Value();
        ulong unsignedRight = (ulong)((LongValue)right).Value();
        ulong unsignedProduct;
        if (checkOverflow)
        {
            unsignedProduct = checked(unsignedLeft * unsignedRight);
        }
        else
        {
            unsignedProduct = unsignedLeft * unsignedRight;
        }
        LongValue unsignedResult = new LongValue();
        unsignedResult.Value((long)unsignedProduct);
        return unsignedResult;
    }

    private void LoadString(Variant operand)
    {
        // The operand is a user-string token; the string from ResolveUserString is pushed as a
        // TextValueNode.
        int token = ((IntegerVariant)operand).Value();
        string text = ResolveUserString(token);
        TextValueNode node = new TextValueNode();
        node.Text(text);
        PushStackValue(node);
    }

    private void ConvertToUInt16(Variant operand)
    {
        // The whole switch runs as checked conversions. Negative int or long inputs fail at the
        // unsigned cast, and values above 65535 fail at the ushort cast; both throw
        // OverflowException.
        Variant value = PopStack();
        int kind = value.Kind();
        ushort result;
        switch (kind)
        {
            case 8:
                // For example, 65535 converts, 65536 throws, and -1 throws because (uint)-1 is out
                // of range in a checked context.
                result = checked((ushort)(uint)((IntegerVariant)value).Value());
                break;
            case 7:
                result = checked((ushort)(ulong)((LongValue)value).Value());
                break;
            case 22:
                result = checked((ushort)Convert.ToUInt64((object)((EnumValueHolder)value).Value3()));
                break;
            case 12:
                // A double is truncated toward zero, so 65535.9 gives 65535. NaN or a value at or
                // above 65536 throws.
                result = checked((ushort)((DoubleValue)value).Value());
                break;
            default:
                throw new InvalidOperationException();
        }
        // The ushort result is pushed as an int-kind value, zero-extended.
        IntegerVariant converted = new IntegerVariant();
        converted.Value((int)result);
        PushStackValue(converted);
    }

    private void ConvertToNativeUInt(Variant operand)
    {
        // No overflow check is done here: int inputs are zero-extended through uint, so -1 becomes
        // 0xFFFFFFFF instead of a sign-extended all-ones value.
        Variant value = PopStack();
        int kind = value.Kind();
        UIntPtr result;
        switch (kind)
        {
            case 8:
                result = new UIntPtr((uint)((IntegerVariant)value).Value());
                break;
            case 7:
                // The UIntPtr(ulong) constructor throws OverflowException when the value exceeds
                // 32 bits in a 32-bit process.
                result = new UIntPtr((ulong)((LongValue)value).Value());
                break;
            case 22:
                result = new UIntPtr(Convert.ToUInt64((object)((EnumValueHolder)value).Value3()));
                break;
            case 12:
                // The double-to-ulong cast is unchecked, so out-of-range or NaN inputs give an
                // unspecified value instead of an exception.
                result = new UIntPtr((ulong)((DoubleValue)value).Value());
                break;
            default:
                throw new InvalidOperationException();
        }
        NativeUIntValue converted = new NativeUIntValue();
        converted.Value(result);
        PushStackValue(converted);
    }

    private void DiscardTop(Variant operand)
    {
        // The operand is ignored; only SwapOperands runs.
        SwapOperands();
    }

    private void ConvertToInt64(bool checkOverflow)
    {
        Variant value = PopStack();
        int kind = value.Kind();
        long result;
        switch (kind)
        {
            case 8:
                // An int is sign-extended, and a long passes through unchanged in both checked and
                // unchecked mode.
                result = ((IntegerVariant)value).Value();
                break;
            case 7:
                result = ((LongValue)value).Value();
                break;
            case 22:
                if (checkOverflow)
                {
                    // An enum is read as an unsigned 64-bit value. In checked mode a value above
                    // long.MaxValue throws; in unchecked mode the same bits are reinterpreted, so
                    // ulong.MaxValue becomes -1.
                    result = checked((long)Convert.ToUInt64((object)((EnumValueHolder)value).Value3()));
                }
                else
                {
                    result = (long)Convert.ToUInt64((object)((EnumValueHolder)value).Value3());
                }
                break;
            case 12:
                if (checkOverflow)
                {
                    // In checked mode NaN and doubles outside the long range throw
                    // OverflowException; in unchecked mode they are cast without a check.
                    result = checked((long)((DoubleValue)value).Value());
                }
                else
                {
                    result = (long)((DoubleValue)value).Value();
                }
                break;
            default:
                throw new InvalidOperationException();
        }
        LongValue converted = new LongValue();
        converted.Value(result);
        PushStackValue(converted);
    }

    /// <summary>
    /// The result width follows the operands: it is long when either side is a long or an enum with
    /// a 64-bit underlying type, and int otherwise. Pairs not listed, including int with long and
    /// any double, throw InvalidOperationException.
    /// </summary>
    private Variant ExclusiveOr(Variant left, Variant right)
    {
        if (left.Kind() == 8)
        {
            if (right.Kind() == 8)
            {
                int leftValue = ((IntegerVariant)left).Value();
                int rightValue = ((IntegerVariant)right).Value();
                IntegerVariant result = new IntegerVariant();
                result.Value(leftValue ^ rightValue);
                return result;
            }
            if (right.Kind() == 22)
            {
                int intLeft = ((IntegerVariant)left).Value();
                Type rightUnderlying = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                if (rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    // The int operand is sign-extended before the 64-bit XOR. For example, -1 ^
                    // 0x100000000 gives 0xFFFFFFFEFFFFFFFF.
                    long longRight = Convert.ToInt64(right.ObjectValue());
                    LongValue longResult = new LongValue();
                    longResult.Value(intLeft ^ longRight);
                    return longResult;
                }
                int intRight = Convert.ToInt32(right.ObjectValue());
                IntegerVariant intResult = new IntegerVariant();
                intResult.Value(intLeft ^ intRight);
                return intResult;
            }
        }
        if (left.Kind() == 7)
        {
            if (right.Kind() == 7)
            {
                long leftValue = ((LongValue)left).Value();
                long rightValue = ((LongValue)right).Value();
                LongValue result = new LongValue();
                result.Value(leftValue ^ rightValue);
                return result;
            }
            if (right.Kind() == 22)
            {
                long longLeft = ((LongValue)left).Value();
                // With a long on the other side, an enum is always read as a long, whatever its
                // underlying width.
                long enumRight = Convert.ToInt64(right.ObjectValue());
                LongValue result = new LongValue();
                result.Value(longLeft ^ enumRight);
                return result;
            }
        }
        if (left.Kind() == 22)
        {
            if (right.Kind() == 8)
            {
                int intRight = ((IntegerVariant)right).Value();
                Type leftUnderlying = Enum.GetUnderlyingType(left.ObjectValue().GetType());
                if (leftUnderlying == typeof(long) || leftUnderlying == typeof(ulong))
                {
                    long longLeft = Convert.ToInt64(left.ObjectValue());
                    LongValue longResult = new LongValue();
                    longResult.Value(longLeft ^ intRight);
                    return longResult;
                }
                int intLeft = Convert.ToInt32(left.ObjectValue());
                IntegerVariant intResult = new IntegerVariant();
                intResult.Value(intLeft ^ intRight);
                return intResult;
            }
            if (right.Kind() == 7)
            {
                long enumLeft = Convert.ToInt64(left.ObjectValue());
                long longRight = ((LongValue)right).Value();
                LongValue result = new LongValue();
                result.Value(enumLeft ^ longRight);
                return result;
            }
            if (right.Kind() == 22)
            {
                Type leftUnderlying = Enum.GetUnderlyingType(left.ObjectValue().GetType());
                Type rightUnderlying = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                // Two enums are XORed as longs if either one is 64-bit, so the result never loses
                // the high bits of the wider enum.
                if (leftUnderlying == typeof(long) || leftUnderlying == typeof(ulong) || rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    long longLeft = Convert.ToInt64(left.ObjectValue());
                    long longRight = Convert.ToInt64(right.ObjectValue());
                    LongValue longResult = new LongValue();
                    longResult.Value(longLeft ^ longRight);
                    return longResult;
                }
                int intLeft = Convert.ToInt32(left.ObjectValue());
                int intRight = Convert.ToInt32(right.ObjectValue());
                IntegerVariant intResult = new IntegerVariant();
                intResult.Value(intLeft ^ intRight);
                return intResult;
            }
        }
        throw new InvalidOperationException();
    }

    private void BranchIfEqual2(Variant operand)
    {
        // The right operand is on top of the stack, so it is popped before the left. The branch
        // target is set only when ValuesEqual holds.
        Variant right = PopStack();
        if (ValuesEqual(PopStack(), right))
        {
            // The operand carries the target offset as a UIntValue; SetPendingOffset records it
            // for the dispatch loop to act on.
            uint offset = ((UIntValue)operand).GetValue();
            SetPendingOffset(offset);
        }
    }

    private void PushXor(Variant operand)
    {
        // The right operand is popped first because it was pushed last.
        Variant right = PopStack();
        Variant left = PopStack();
        PushStackValue(ExclusiveOr(left, right));
    }

    /// <summary>
    /// Uses the same width rules as ExclusiveOr. For example, an int -1 OR a long-based enum
    /// 0x100000000 sign-extends the int and gives the long -1.
    /// </summary>
    private Variant BitwiseOr(Variant left, Variant right)
    {
        if (left.Kind() == 8)
        {
            if (right.Kind() == 8)
            {
                int leftValue = ((IntegerVariant)left).Value();
                int rightValue = ((IntegerVariant)right).Value();
                IntegerVariant result = new IntegerVariant();
                result.Value(leftValue | rightValue);
                return result;
            }
            if (right.Kind() == 22)
            {
                int intLeft = ((IntegerVariant)left).Value();
                Type rightUnderlying = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                if (rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    long longRight = Convert.ToInt64(right.ObjectValue());
                    LongValue longResult = new LongValue();
                    // Sign extension here means a negative int fills all 64 bits of the result,
                    // whatever the enum holds.
                    longResult.Value(intLeft | longRight);
                    return longResult;
                }
                int intRight = Convert.ToInt32(right.ObjectValue());
                IntegerVariant intResult = new IntegerVariant();
                intResult.Value(intLeft | intRight);
                return intResult;
            }
        }
        if (left.Kind() == 7)
        {
            if (right.Kind() == 7)
            {
                long leftValue = ((LongValue)left).Value();
                long rightValue = ((LongValue)right).Value();
                LongValue result = new LongValue();
                result.Value(leftValue | rightValue);
                return result;
            }
            if (right.Kind() == 22)
            {
                long longLeft = ((LongValue)left).Value();
                long enumRight = Convert.ToInt64(right.ObjectValue());
                LongValue result = new LongValue();
                result.Value(longLeft | enumRight);
                return result;
            }
        }
        if (left.Kind() == 22)
        {
            if (right.Kind() == 8)
            {
                int intRight = ((IntegerVariant)right).Value();
                Type leftUnderlying = Enum.GetUnderlyingType(left.ObjectValue().GetType());
                if (leftUnderlying == typeof(long) || leftUnderlying == typeof(ulong))
                {
                    long longLeft = Convert.ToInt64(left.ObjectValue());
                    LongValue longResult = new LongValue();
                    longResult.Value(longLeft | intRight);
                    return longResult;
                }
                int intLeft = Convert.ToInt32(left.ObjectValue());
                IntegerVariant intResult = new IntegerVariant();
                intResult.Value(intLeft | intRight);
                return intResult;
            }
            if (right.Kind() == 7)
            {
                long enumLeft = Convert.ToInt64(left.ObjectValue());
                long longRight = ((LongValue)right).Value();
                LongValue result = new LongValue();
                result.Value(enumLeft | longRight);
                return result;
            }
            if (right.Kind() == 22)
            {
                Type leftUnderlying = Enum.GetUnderlyingType(left.ObjectValue().GetType());
                Type rightUnderlying = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                // A 64-bit underlying type on either side selects the long path, so a 32-bit enum
                // ORed with a 64-bit one keeps the high bits.
                if (leftUnderlying == typeof(long) || leftUnderlying == typeof(ulong) || rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    long longLeft = Convert.ToInt64(left.ObjectValue());
                    long longRight = Convert.ToInt64(right.ObjectValue());
                    LongValue longResult = new LongValue();
                    longResult.Value(longLeft | longRight);
                    return longResult;
                }
                int intLeft = Convert.ToInt32(left.ObjectValue());
                int intRight = Convert.ToInt32(right.ObjectValue());
                IntegerVariant intResult = new IntegerVariant();
                intResult.Value(intLeft | intRight);
                return intResult;
            }
        }
        throw new InvalidOperationException();
    }

    private void MarkTailCall()
    {
        // The flag only records that a tail prefix was seen; the handlers shown here do not read
        // it.
        TailCallPending = true;
    }

    private void PushNegation(Variant operand)
    {
        Variant value = PopStack();
        // The popped value is passed to BitwiseNot, so this pushes its bitwise complement.
        PushStackValue(BitwiseNot(value));
    }

    public object ExecuteMethod(Stream stream, string methodName, object[] arguments)
    {
        // The convenience overload passes null for the type arguments, method arguments and extra
        // data.
        return ExecuteFromStream(stream, methodName, arguments, null, null, null);
    }

    private void UnsupportedOpcode(Variant operand)
    {
        // The message comes from StringDecryptor at run time.
        throw new NotSupportedException(StringDecryptor.GetString(-2029197843));
    }

    private void BreakIntoDebugger(Variant operand)
    {
        // This breaks into an attached debugger, or may prompt for one when none is attached.
        Debugger.Break();
    }

    private void ConvertToNativeInt(Variant operand)
    {
        // Every branch is a checked conversion, so negative int or long inputs throw
        // OverflowException at the unsigned cast, and enum values above long.MaxValue also throw.
        Variant value = PopStack();
        int kind = value.Kind();
        IntPtr result;
        switch (kind)
        {
            case 8:
                // For example, 5 gives IntPtr 5, while -1 throws, because checked((uint)-1) is out
                // of range.
                result = new IntPtr((long)checked((uint)((IntegerVariant)value).Value()));
                break;
            case 7:
                result = new IntPtr(checked((long)(ulong)((LongValue)value).Value()));
                break;
            case 22:
                result = new IntPtr(checked((long)Convert.ToUInt64((object)((EnumValueHolder)value).Value3())));
                break;
            case 12:
                // A double is truncated toward zero, and NaN or out-of-range values throw. In a
                // 32-bit process, IntPtr(long) also throws for values outside the int range.
                result = new IntPtr(checked((long)((DoubleValue)value).Value()));
                break;
            default:
                throw new InvalidOperationException();
        }
        IntPtrVariant converted = new IntPtrVariant();
        converted.Value(result);
        PushStackValue(converted);
    }

    private void DispatchNoArgs(Variant operand)
    {
        // The operand is ignored; only pending handlers are run.
        RunPendingHandlers();
    }

    private Variant PopStack()
    {
        // Throws InvalidOperationException when the stack is empty, as Stack<T>.Pop does.
        return valueStack.Pop();
    }

    /// <summary>
    /// Follows the same contract as Multiply: both operands must be LongValue. For example,
    /// unsigned 1 - 2 throws OverflowException when checked, and when unchecked wraps to
    /// ulong.MaxValue, which is stored as -1.
    /// </summary>
    private static Variant Subtract(Variant left, Variant right, bool checkOverflow, bool isUnsigned)
    {
        if (!isUnsigned)
        {
            long leftValue = ((LongValue)left).Value();
            long rightValue = ((LongValue)right).Value();
            long difference;
            if (checkOverflow)
            {
                difference = checked(leftValue - rightValue);
            }
            else
            {
                difference = leftValue - rightValue;
            }
            LongValue result = new LongValue();
            result.Value(difference);
            return result;
        }
        ulong unsignedLeft = (ulong)((LongValue)left).Value();
        ulong unsignedRight = (ulong)((LongValue)right).Value();
        ulong unsignedDifference;
        if (checkOverflow)
        {
            unsignedDifference = checked(unsignedLeft - unsignedRight);
        }
        else
        {
            unsignedDifference = unsignedLeft - unsignedRight;
        }
        LongValue unsignedResult = new LongValue();
        unsignedResult.Value((long)unsignedDifference);
        return unsignedResult;
    }

    private void BranchIfLessThan(Variant operand)
    {
        // The right operand is popped first. The branch is taken when IsGreaterThan(left, right)
        // returns true.
        Variant right = PopStack();
        if (IsGreaterThan(PopStack(), right))
        {
            uint offset = ((UIntValue)operand).GetValue();
            SetPendingOffset(offset);
        }
    }

    private void LoadStaticSlot(Variant operand)
    {
        // Argument slot 3 is always used, whatever the operand holds, and a Clone of it is pushed
        // instead of the stored Variant.
        PushStackValue(Arguments[3].Clone());
    }

    private void ConvertToByte(Variant operand)
    {
        // Uses the same checked rules as ConvertToUInt16, but with the byte range. For example,
        // 255 converts, while 256 and -1 throw OverflowException.
        Variant value = PopStack();
        int kind = value.Kind();
        byte result;
        switch (kind)
        {
            case 8:
                result = checked((byte)(uint)((IntegerVariant)value).Value());
                break;
            case 7:
                result = checked((byte)(ulong)((LongValue)value).Value());
                break;
            case 22:
                result = checked((byte)Convert.ToUInt64((object)((EnumValueHolder)value).Value3()));
                break;
            case 12:
                result = checked((byte)((DoubleValue)value).Value());
                break;
            default:
                throw new InvalidOperationException();
        }
        IntegerVariant converted = new IntegerVariant();
        converted.Value((int)result);
        PushStackValue(converted);
    }

    private void CastToType(Variant operand)
    {
        int token = ((IntegerVariant)operand).Value();
        // The token is resolved with the access check on, so security-critical types are rejected
        // before the value is wrapped.
        Type type = ResolveType(token, true);
        // The popped object is rewrapped as the resolved type by WrapValue; this method does no
        // separate type test.
        Variant cast = ValueNodeFactory.WrapValue(PopStack().ObjectValue(), type);
        PushStackValue(cast);
    }

    private void CheckedCompare(Variant operand)
    {
        Variant right = PopStack();
        Variant left = PopStack();
        // The left and right operands are passed to AddOperands with the flags true and false.
        PushStackValue(AddOperands(left, right, true, false));
    }

    private void CheckedAdd(Variant operand)
    {
        Variant right = PopStack();
        Variant left = PopStack();
        // The left and right operands are passed to MultiplyValues with the flags true and false.
        PushStackValue(MultiplyValues(left, right, true, false));
    }

    private static void EmitCastClass(ILGenerator generator, Type type)
    {
        // No castclass is emitted for object, since any reference already satisfies that type.
        if (type == TypeReflection.ObjectType)
        {
            return;
        }
        generator.Emit(OpCodes.Castclass, type);
    }

    private void BranchIfLessThanUnsigned(Variant operand)
    {
        // The operand is ignored; the call passes false to ExecuteConvertToUInt32.
        ExecuteConvertToUInt32(false);
    }

    private void PushDoubleDefault(Variant operand)
    {
        // The operand is ignored; StoreElement is called with the element type double.
        StoreElement(typeof(double));
    }

    private void EmitCheckedCall(Variant operand)
    {
        Variant right = PopStack();
        Variant left = PopStack();
        // The left and right operands are passed to ShiftRight with the flag true.
        PushStackValue(ShiftRight(left, right, true));
    }

    private void NoOpChecked(Variant operand)
    {
        // The operand is ignored; the call passes true to ConvertToUInt16.
        ConvertToUInt16(true);
    }

    private void LeaveBlock(Variant operand)
    {
        // The popped value must be int-kind. When it is nonzero, a FrameInfo holding the current
        // stream position and PendingValue is pushed onto PendingLeaves, and HasPendingLeave is
        // cleared. Pending handlers run in either case.
        if (((IntegerVariant)PopStack()).Value() != 0)
        {
            PendingLeaves.Push(new FrameInfo((uint)Frame.GetBaseStream().GetPosition(), PendingValue));
            HasPendingLeave = false;
        }
        RunPendingHandlers();
    }

    private void PushUInt16Default(Variant operand)
    {
        // The operand is ignored; LoadArrayValue is called with the element type ushort.
        LoadArrayValue(typeof(ushort));
    }

    /// <summary>
    /// Pops the arguments (and target) of a method from the stack, invokes it and pushes the result.
    /// </summary>
    private void InvokeMethod(MethodBase method, bool isVirtualCall)
    {
        // A non-virtual call to a virtual override is swapped for the method returned by
        // GetDynamicMethod. This happens before the parameters are read, so popping and conversion
        // follow that method's signature.
        if (!isVirtualCall && IsVirtualOverride(method))
        {
            method = GetDynamicMethod(method, isVirtualCall);
        }
        ParameterInfo[] parameters = method.GetParameters();
        int parameterCount = parameters.Length;
        // originalArguments keeps the Variants as popped, so reference arguments can later be
        // updated with the values left in the arguments array after the call.
        Variant[] originalArguments = new Variant[parameterCount];
        object[] arguments = new object[parameterCount];
        FlagHolder guard = default(FlagHolder);
        try
        {
            BeginMethodGuard(ref guard, method, isVirtualCall);
            // Arguments are popped in reverse because the last argument was pushed last. This loop
            // must finish before the target is popped, since the target sits beneath them.
            for (int i = parameterCount - 1; i >= 0; i--)
            {
                Variant argument = PopStack();
                originalArguments[i] = argument;
                if (argument.IsReference())
                {
                    // A reference argument is replaced by the value it points to, so the parameter
                    // receives a value and not the reference Variant.
                    argument = ResolveValue(argument);
                }
                if (argument.DeclaredType() != null)
                {
                    argument = ValueNodeFactory.WrapValue(null, argument.DeclaredType()).Assign(argument);
                }
                // Each argument is converted into the declared parameter type. The converted
                // object, not the Variant, is what the invoked method receives.
                Variant converted = ValueNodeFactory.WrapValue(null, parameters[i].ParameterType).Assign(argument);
                arguments[i] = converted.ObjectValue();
            }

            Variant target = null;
            if (!method.IsStatic)
            {
                // The instance target is popped only for instance methods. It is rewrapped as its
                // declared type so the later invocation sees that type's value.
                target = PopStack();
                if (target != null && target.DeclaredType() != null)
                {
                    target = ValueNodeFactory.WrapValue(null, target.DeclaredType()).Assign(target);
                }
            }

            object result = null;
            try
            {
                if (method.IsConstructor)
                {
                    // Constructors are run through Activator.CreateInstance, including non-public
                    // ones. The new object is written back through the target, which must be a
                    // reference or null.
                    result = Activator.CreateInstance(method.DeclaringType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments, null);
                    if (target != null && !target.IsReference())
                    {
                        throw new InvalidOperationException();
                    }
                    AssignValue(target, ValueNodeFactory.WrapValue(result, method.DeclaringType));
                }
                else
                {
                    object instance = null;
                    if (target != null)
                    {
                        Variant resolvedTarget = target;
                        if (target.IsReference())
                        {
                            resolvedTarget = ResolveValue(target);
                        }
                        instance = resolvedTarget.ObjectValue();
                    }
                    try
                    {
                        // The call path is tried in order: TryEmulateMethod first, then
                        // TryInterceptCall, then InvokeWithCache. A virtual call on a null
                        // instance throws NullReferenceException only when emulation did not
                        // handle the call.
                        if (!TryEmulateMethod(method, instance, ref result, arguments))
                        {
                            if (isVirtualCall && !method.IsStatic && instance == null)
                            {
                                throw new NullReferenceException();
                            }
                            if (!TryInterceptCall(method, instance, originalArguments, arguments, isVirtualCall, ref result))
                            {
                                result = InvokeWithCache(method, instance, arguments, isVirtualCall);
                            }
                        }
                        // A reference target gets the instance assigned back after the call, so
                        // changes the method made to a boxed value-type instance reach the
                        // caller's storage.
                        if (target != null && target.IsReference())
                        {
                            AssignValue(target, ValueNodeFactory.WrapValue(instance, method.DeclaringType));
                        }
                    }
                    catch (TargetInvocationException invocationException)
                    {
                        // The inner exception, when present, is handed to ReportError instead of
                        // the reflection wrapper, so the interpreted code sees the exception the
                        // method threw.
                        Exception error = invocationException.InnerException ?? invocationException;
                        ReportError(error);
                    }
                }
            }
            finally
            {
                // This runs even when the call throws. Each reference argument receives whatever
                // arguments[i] holds after the call, which carries out by-ref and out results.
                for (int i = 0; i < originalArguments.Length; i++)
                {
                    Variant original = originalArguments[i];
                    if (original.IsReference())
                    {
                        object updated = arguments[i];
                        AssignValue(original, ValueNodeFactory.WrapValue(updated, (Type)null));
                    }
                }
            }

            MethodInfo methodInfo = method as MethodInfo;
            if (methodInfo != null)
            {
                Type returnType = methodInfo.ReturnType;
                // Constructors and void methods push nothing. Any other MethodInfo has its result
                // wrapped as the declared return type and pushed.
                if (returnType != voidType)
                {
                    PushStackValue(ValueNodeFactory.WrapValue(result, returnType));
                }
            }
        }
        finally
        {
            // Releases any lock that BeginMethodGuard took, including when argument conversion or
            // the call throws.
            ReleaseMonitor(ref guard);
        }
    }

    private PositionKey FindHandlerByToken(int token)
    {
        // This is a linear scan that returns the first entry whose CurrentValue equals the token,
        // or null when none matches.
        foreach (PositionKey entry in context.AllEntries())
        {
            if (entry.CurrentValue() == token)
            {
                return entry;
            }
        }
        return null;
    }

    private void UnsupportedInstruction(Variant operand)
    {
        throw new NotSupportedException(StringDecryptor.GetString(-2029197957));
    }

    private static bool HasByRefParameter(MethodBase method)
    {
        // Returns true as soon as one parameter type is by-ref; a method with no parameters
        // returns false.
        foreach (ParameterInfo parameter in method.GetParameters())
        {
            if (parameter.ParameterType.IsByRef)
            {
                return true;
            }
        }
        return false;
    }

    private void SwallowPrefix(Variant operand)
    {
        // The operand is ignored; only SwapOperands runs.
        SwapOperands();
    }

    private void ConvertToFloat32(Variant operand)
    {
        Variant value = PopStack();
        int kind = value.Kind();
        float result;
        switch (kind)
        {
            case 8:
                // The value is rounded to float precision and then stored as a double, so the
                // pushed value is exactly a float. For example, the int 16777217 becomes 16777216.
                result = ((IntegerVariant)value).Value();
                break;
            case 7:
                result = ((LongValue)value).Value();
                break;
            case 22:
                // An enum is read as unsigned 64-bit before rounding to float.
                result = (float)Convert.ToUInt64((object)((EnumValueHolder)value).Value3());
                break;
            case 12:
                result = (float)((DoubleValue)value).Value();
                break;
            default:
                throw new InvalidOperationException();
        }
        DoubleValue converted = new DoubleValue();
        converted.Value((double)result);
        PushStackValue(converted);
    }

    private void ResetState()
    {
    }

    /// <summary>
    /// Resolves a type token, caching the result when possible.
    /// </summary>
    private Type ResolveType(int token, bool checkAccess)
    {
        Type type;
        // The lock covers both the lookup and the insert, so two threads cannot both add the same
        // token, which would make Dictionary.Add throw.
        lock (TypeCache)
        {
            // ResolveTypeRef can clear cacheable, and then the type is returned without being
            // stored, so that token is resolved again on every call.
            bool cacheable = true;
            object cached;
            if (TypeCache.TryGetValue(token, out cached))
            {
                type = (Type)cached;
            }
            else
            {
                StateHolder record = ReadTypeRecord(token);
                type = ResolveTypeRef(token, record, ref cacheable, checkAccess);
                if (cacheable)
                {
                    TypeCache.Add(token, type);
                }
            }
        }
        // The access check runs outside the lock and on every call, cache hits included, so a
        // cached type is still checked when checkAccess is true.
        if (checkAccess)
        {
            ThrowIfSecurityCritical(type);
        }
        return type;
    }

    private void DispatchToken(Variant operand)
    {
        ByteVariant slot = (ByteVariant)operand;
        // The byte operand is the local slot index passed to StoreLocalSlot.
        StoreLocalSlot((int)slot.ByteValue());
    }

    private void BeginMethodGuard(ref FlagHolder guard, MethodBase method, bool isVirtualCall)
    {
        bool isInterlockedCall = false;
        // Only static methods of Interlocked whose names match one of six strings from
        // StringDecryptor take the lock; every other method leaves the guard unset.
        if (method.DeclaringType == typeof(Interlocked) && method.IsStatic)
        {
            string name = method.Name;
            if (name == StringDecryptor.GetString(-2029197754) || name == StringDecryptor.GetString(-2029197704) || name == StringDecryptor.GetString(-2029197722) || name == StringDecryptor.GetString(-2029197418) || name == StringDecryptor.GetString(-2029197433) || name == StringDecryptor.GetString(-2029197385))
            {
                isInterlockedCall = true;
            }
        }
        if (isInterlockedCall)
        {
            // Monitor.Enter and the flag assignment sit in a finally block, so a thread abort
            // cannot land between taking the lock and recording it. ReleaseMonitor relies on isSet
            // to know whether it must exit.
            try
            {
            }
            finally
            {
                // Matching Interlocked calls run while holding SyncRoot, so they are serialized
                // against each other on this shared object.
                Monitor.Enter(SyncRoot);
                guard.isSet = true;
            }
        }
    }

    private void DisableCheckedFlag(Variant operand)
    {
        // The operand is ignored; the call passes false to ExecuteConvertToByte.
        ExecuteConvertToByte(false);
    }

    private bool IsCompatibleType(Type type, StateHolder record)
    {
        TextSignatureLayout constraint = (TextSignatureLayout)record.GetConstraint();
        // A generic parameter matches unless the record has a constraint that is not marked
        // required.
        if (TypeHelper.GetUnderlyingType(type).IsGenericParameter)
        {
            if (constraint != null && !constraint.GetIsRequired())
            {
                return false;
            }
            return true;
        }
        // The expected type is resolved without the access check, so this comparison does not
        // throw for security-critical types.
        Type expected = ResolveType(record.GetToken(), false);
        if (!TypeMatcher.AreTypesEquivalent(type, expected))
        {
            return false;
        }
        return true;
    }

    private void PushNullValue(Variant operand)
    {
        // The operand is ignored; StoreElement is called with the element type object.
        StoreElement(TypeReflection.ObjectType);
    }

    private void PushFloatDefault(Variant operand)
    {
        // The operand is ignored; EmitConvertTo is called with float.
        EmitConvertTo(typeof(float));
    }

    private void CallResolvedMethod(Variant operand)
    {
        IntegerVariant token = (IntegerVariant)operand;
        // The method is resolved from the token, and InvokeMethod is called with isVirtualCall
        // false, so a virtual override can be redirected as described there.
        MethodBase method = ResolveMethod(token.Value());
        InvokeMethod(method, false);
    }

    private void PushByteDefault(Variant operand)
    {
        // The operand is ignored; LoadArrayValue is called with the element type byte.
        LoadArrayValue(typeof(byte));
    }

    private void LoadArgumentValue(Variant operand)
    {
        ByteVariant index = (ByteVariant)operand;
        // The byte operand selects the argument slot, and a Clone of that argument is pushed.
        PushStackValue(Arguments[(int)index.ByteValue()].Clone());
    }

    [DebuggerNonUserCode]
    private MethodBase ResolveMethod(int token)
    {
        // The record is read first because the two-argument overload needs it. The security check
        // runs on every call, since nothing here caches methods.
        StateHolder record = ReadTypeRecord(token);
        MethodBase method = ResolveMethod(token, record);
        ThrowIfSecurityCritical(method);
        return method;
    }

    private void PushSizeOf(Variant operand)
    {
        int token = ((IntegerVariant)operand).Value();
        // The type is resolved with the access check, so security-critical types are rejected
        // before their size is measured.
        Type type = ResolveType(token, true);
        IntegerVariant size = new IntegerVariant();
        // The size pushed is the managed size of the type, as the sizeof instruction reports it.
        size.Value(GetManagedSize(type));
        PushStackValue(size);
    }

    private static int GetManagedSize(Type type)
    {
        // The dynamic method belongs to the type's own module and skips visibility checks, so the
        // emitted sizeof can name non-public types.
        DynamicMethod method = new DynamicMethod("sizeOf", typeof(int), Type.EmptyTypes, type.Module, true);
        ILGenerator il = method.GetILGenerator();
        // The sizeof opcode gives the value-type size for structs, for example 4 for int, and the
        // pointer size for reference types.
        il.Emit(OpCodes.Sizeof, type);
        il.Emit(OpCodes.Ret);
        // A new DynamicMethod is built and invoked on every call; nothing caches the result.
        return (int)method.Invoke(null, null);
    }

    private object RunStream(Stream stream, int offset, object[] arguments, Type[] typeArguments, Type[] methodArguments, object[] extra)
    {
        // InputStream is set before loading so the loaded state refers to the same stream. Loading
        // starts at the given offset instead of by method name.
        InputStream = stream;
        LoadAssemblyStream(stream, (long)offset, null);
        return InvokeBody(arguments, typeArguments, methodArguments, extra);
    }

    /// <summary>
    /// Keeps the original stack trace of an exception before it is rethrown.
    /// </summary>
    private static void PreserveStackTrace(Exception exception)
    {
        try
        {
            // A non-public, parameterless instance method of Exception is looked up by a name from
            // StringDecryptor. When it exists it is invoked and the fallback is skipped.
            MethodInfo preserve = typeof(Exception).GetMethod(StringDecryptor.GetString(-2029198581), BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (preserve != null)
            {
                preserve.Invoke(exception, null);
                return;
            }
        }
        catch
        {
        }
        try
        {
            Type exceptionType = exception.GetType();
            // Fallback for serializable exceptions: the exception's own serialized data is
            // registered against the same instance, and DoFixups replays it through the
            // deserialization constructor.
            if (exceptionType.IsSerializable)
            {
                StreamingContext streamingContext = new StreamingContext(StreamingContextStates.CrossAppDomain);
                ObjectManager objectManager = new ObjectManager(null, streamingContext);
                SerializationInfo info = new SerializationInfo(exceptionType, new FormatterConverter());
                exception.GetObjectData(info, streamingContext);
                objectManager.RegisterObject(exception, 1L, info);
                // Every failure in either path is swallowed, so this method never throws, and at
                // worst leaves the exception's trace unchanged.
                objectManager.DoFixups();
            }
        }
        catch
        {
        }
    }

    public object ExecuteFromStream(Stream stream, string methodName, object[] arguments, Type[] typeArguments, Type[] methodArguments, object[] extra)
    {
        // InputStream is set before RunFromStream, which locates the named method. InvokeBody then
        // runs it with the given arguments.
        InputStream = stream;
        RunFromStream(stream, methodName);
        return InvokeBody(arguments, typeArguments, methodArguments, extra);
    }

    private void StoreArrayElement(Type elementType, object value, long index, Array array)
    {
        // The value is wrapped as the element type before SetValue, so for example an int-kind
        // value stored into a byte[] is first turned into a byte, which Array.SetValue requires.
        Variant wrapped = ValueNodeFactory.WrapValue(value, elementType);
        array.SetValue(wrapped.ObjectValue(), index);
    }
}
