using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;

internal sealed partial class ILInterpreter
{
    private void EmitConvToIntPtr(bool isChecked)
    {
        Variant operand = PopStack();
        IntPtr pointer;
        switch (operand.TypeId())
        {
            case 8:
                pointer = ((!isChecked) ? new IntPtr(((IntegerVariant)operand).Value()) : new IntPtr(((IntegerVariant)operand).Value()));
                break;
            case 7:
                pointer = ((!isChecked) ? new IntPtr(((LongValue)operand).Value()) : new IntPtr(((LongValue)operand).Value()));
                break;
            case 22:
                pointer = ((!isChecked) ? new IntPtr((long)Convert.ToUInt64(((EnumValueHolder)operand).Value3())) : new IntPtr(checked((long)Convert.ToUInt64(((EnumValueHolder)operand).Value3()))));
                break;
            case 12:
                // Casting a double to long truncates toward zero, so 3.9 gives 3. The checked form
                // throws OverflowException when the value is out of the long range.
                pointer = ((!isChecked) ? new IntPtr((long)((DoubleValue)operand).Value()) : new IntPtr(checked((long)((DoubleValue)operand).Value())));
                break;
            default:
                throw new InvalidOperationException();
        }
        IntPtrVariant result = new IntPtrVariant();
        result.Value(pointer);
        PushStackValue(result);
    }

    private void EmitConvToFloat(Variant operand)
    {
        LoadArrayValue(typeof(float));
    }

    private void EmitConvToInt16(bool isChecked)
    {
        Variant operand = PopStack();
        short num;
        switch (operand.TypeId())
        {
            case 8:
                // Unchecked narrowing keeps the low 16 bits, so 40000 becomes -25536. The checked
                // form throws OverflowException instead.
                num = (short)((!isChecked) ? ((IntegerVariant)operand).Value() : checked((short)((IntegerVariant)operand).Value()));
                break;
            case 7:
                num = (short)((!isChecked) ? ((LongValue)operand).Value() : checked((short)((LongValue)operand).Value()));
                break;
            case 22:
                num = ((!isChecked) ? (short)Convert.ToUInt64(((EnumValueHolder)operand).Value3()) : checked((short)Convert.ToUInt64(((EnumValueHolder)operand).Value3())));
                break;
            case 12:
                num = (short)((!isChecked) ? ((DoubleValue)operand).Value() : checked((short)((DoubleValue)operand).Value()));
                break;
            default:
                throw new InvalidOperationException();
        }
        IntegerVariant result = new IntegerVariant();
        result.Value(num);
        PushStackValue(result);
    }

    private void EmitEnsureTable(Variant operand)
    {
        ExecuteConvertToUInt32(true);
    }

    private void EmitStoreArrayElement(Variant operand)
    {
        // Operands are popped in reverse push order: value, then index, then array.
        object value = PopStack().ObjectValue();
        long index = PopInt64();
        Array array = (Array)PopStack().ObjectValue();
        Type elementType = array.GetType().GetElementType();
        // Byte, sbyte and bool arrays share this store. Enum arrays convert to their own element
        // type, and any other array converts the value as sbyte.
        if (elementType == typeof(sbyte))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(sbyte));
            ((sbyte[])array)[index] = (sbyte)wrapped.ObjectValue();
        }
        else if (elementType == typeof(byte))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(byte));
            ((byte[])array)[index] = (byte)wrapped.ObjectValue();
        }
        else if (elementType == typeof(bool))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(bool));
            ((bool[])array)[index] = (bool)wrapped.ObjectValue();
        }
        else if (elementType.IsEnum)
        {
            StoreArrayElement(elementType, value, index, array);
        }
        else
        {
            StoreArrayElement(typeof(sbyte), value, index, array);
        }
    }

    private void ThrowIfSecurityCritical(MemberInfo member)
    {
        // The check runs only when ShouldSkipVerification returns true and callFrame.ddp() returns
        // false. In every other case the member is allowed without inspecting attributes.
        if (!ShouldSkipVerification() || callFrame.ddp())
        {
            return;
        }
        bool flag = false;
        bool stop = false;
        // The walk goes from the member outward through its declaring types. It stops at the first
        // level holding one of the two recognised attributes, so the innermost marking wins.
        for (MemberInfo memberInfo = member; memberInfo != null && !stop; memberInfo = memberInfo.DeclaringType)
        {
            object[] customAttributes = memberInfo.GetCustomAttributes(false);
            foreach (object attribute in customAttributes)
            {
                Type type = attribute.GetType();
                // Only attributes from the assembly that defines SecurityCriticalAttribute are
                // considered. Same-named attributes from other assemblies are ignored.
                if (!(type.Assembly == typeof(SecurityCriticalAttribute).Assembly))
                {
                    continue;
                }
                string fullName = type.FullName;
                if (StringDecryptor.GetString(-2029199298).Equals(fullName, StringComparison.Ordinal))
                {
                    flag = true;
                    stop = true;
                    break;
                }
                // The second recognised attribute ends the walk without setting flag, so the
                // member is allowed.
                if (StringDecryptor.GetString(-2029199282).Equals(fullName, StringComparison.Ordinal))
                {
                    stop = true;
                    break;
                }
            }
        }
        if (!flag)
        {
            return;
        }
        // The exception kind follows the member kind: methods, fields and types each have their
        // own factory. Any other member kind gets a SecurityException.
        if (member is MethodBase)
        {
            string message = DescribeMethod((MethodBase)member);
            throw CreateAccessException(DescribeMethod(callFrame), message);
        }
        if (member is FieldInfo)
        {
            Type declaringType = member.DeclaringType;
            string message2 = string.Format(StringDecryptor.GetString(-2029198950), declaringType.FullName, member.Name);
            throw CreateFieldAccessException(DescribeMethod(callFrame), message2);
        }
        if (member is Type)
        {
            string message3 = ((Type)member).FullName;
            throw CreateTypeLoadError(DescribeMethod(callFrame), message3);
        }
        throw new SecurityException(StringDecryptor.GetString(-2029198968));
    }

    private void EmitLoadInt32Indirect(Variant operand)
    {
        EmitConvertTo(typeof(int));
    }

    private void EmitBranchIfEqual(Variant operand)
    {
        Variant right = PopStack();
        if (!IsLessThan(PopStack(), right))
        {
            uint offset = ((UIntValue)operand).GetValue();
            SetPendingOffset(offset);
        }
    }

    private void EmitCompare(Variant operand)
    {
        Variant right = PopStack();
        Variant left = PopStack();
        PushStackValue(BitwiseAndValues(left, right));
    }

    private void EnsureTableInitialized()
    {
        // This is double-checked locking on context. Only the first instance to reach it builds
        // the map, resets state and sets the flag. Instances arriving after the flag is set skip
        // the block, so the null check below gives them their own map.
        if (!context.IsLocked())
        {
            lock (context)
            {
                if (!context.IsLocked())
                {
                    blockMap = BuildOpcodeHandlers();
                    ResetState();
                    context.SetLocked(true);
                }
            }
        }
        if (blockMap == null)
        {
            blockMap = BuildOpcodeHandlers();
        }
    }

    private void EmitCastClass(Variant operand)
    {
        int token = ((IntegerVariant)operand).Value();
        Type type = ResolveType(token, true);
        Variant value = PopStack();
        if (IsCompatibleType(value, type))
        {
            PushStackValue(value);
            return;
        }
        // Values that are not compatible with the resolved type throw InvalidCastException.
        // Compatible values go back on the stack unchanged.
        throw new InvalidCastException();
    }

    private void EmitDuplicate(Variant operand)
    {
        Variant value = PopStack();
        // The copy is a separate clone, so later changes through one stack slot do not show up in
        // the other.
        Variant copy = value.Clone();
        PushStackValue(value);
        PushStackValue(copy);
    }

    private void EmitConvToSByte(bool isChecked)
    {
        Variant operand = PopStack();
        sbyte num;
        switch (operand.TypeId())
        {
            case 8:
                // Unchecked narrowing keeps the low 8 bits, so 200 becomes -56. The checked form
                // throws OverflowException instead.
                num = (sbyte)((!isChecked) ? ((IntegerVariant)operand).Value() : checked((sbyte)((IntegerVariant)operand).Value()));
                break;
            case 7:
                num = (sbyte)((!isChecked) ? ((LongValue)operand).Value() : checked((sbyte)((LongValue)operand).Value()));
                break;
            case 22:
                num = ((!isChecked) ? (sbyte)Convert.ToUInt64(((EnumValueHolder)operand).Value3()) : checked((sbyte)Convert.ToUInt64(((EnumValueHolder)operand).Value3())));
                break;
            case 12:
                num = (sbyte)((!isChecked) ? ((DoubleValue)operand).Value() : checked((sbyte)((DoubleValue)operand).Value()));
                break;
            default:
                throw new InvalidOperationException();
        }
        IntegerVariant result = new IntegerVariant();
        result.Value(num);
        PushStackValue(result);
    }

    private long ReadInt64FromBlob(string encoded)
    {
        // The blob is Ascii85 text. It is decoded to bytes and then read through an XOR stream
        // keyed by the opcode seed.
        MemoryStream memoryStream = new MemoryStream(Ascii85Decoder.Decode(encoded));
        EncodedBinaryReader reader = new EncodedBinaryReader(new XorStream(memoryStream, GetOpcodeSeed()));
        long result = reader.dhv();
        memoryStream.Dispose();
        return result;
    }

    private void InvokeCallback()
    {
        long position = Frame.bif().__n4f445c062023e7636648c3b2();
        int opcode = Frame.bij();
        // An opcode with no entry in blockMap stops execution with InvalidOperationException.
        if (!blockMap.TryGetValue(opcode, out var block))
        {
            throw new InvalidOperationException(StringDecryptor.GetString(-2029197791));
        }
        // lastValue must be set before the callback runs. NotifyHandlers matches clause ranges
        // against it if the callback throws.
        lastValue = position;
        block.callback(CreateStackValue(Frame, block.handler.bth()));
    }

    private void EmitLoadByteIndirect(Variant operand)
    {
        EmitConvertTo(typeof(byte));
    }

    private void InvokeCatchingExceptions()
    {
        try
        {
            InvokeCallback();
        }
        catch (Exception ex)
        {
            // Any exception thrown by an instruction goes into the handler search with offset 0.
            NotifyHandlers(ex, 0u);
        }
    }

    private string DescribeMethod(SignatureBuffer buffer)
    {
        Type type = ResolveType(buffer.ddm(), false);
        DocumentState[] parameters = buffer.ddk();
        string[] parameterNames = new string[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            // A type that cannot be resolved leaves a null entry, which string.Join writes as an
            // empty string.
            parameterNames[i] = ResolveType(parameters[i].bla(), false)?.FullName;
        }
        string arg = string.Join(StringDecryptor.GetString(-2029197652), parameterNames);
        return string.Format(StringDecryptor.GetString(-2029197657), type.FullName, buffer.ddl(), arg);
    }

    private void EmitLoadOperandTwo(Variant operand)
    {
        StoreLocalSlot(2);
    }

    private bool TryEmulateMethod(MethodBase method, object instance, ref object result, object[] args)
    {
        Type declaringType = method.DeclaringType;
        if (declaringType == null)
        {
            return false;
        }
        if (TypeReflection.IsNullableType(declaringType))
        {
            // A null instance here stands for a nullable with no value. The members handled below
            // mirror that state without calling into the value.
            if (string.Equals(method.Name, StringDecryptor.GetString(-2029197542), StringComparison.Ordinal))
            {
                result = instance != null;
            }
            else if (string.Equals(method.Name, StringDecryptor.GetString(-2029197561), StringComparison.Ordinal))
            {
                if (instance == null)
                {
                    // Reading Value on a null bool? throws InvalidOperationException, so a null
                    // instance raises that exception here instead of returning.
                    bool? missing = null;
                    return missing.Value;
                }
                result = instance;
            }
            else if (method.Name.Equals(StringDecryptor.GetString(-2029197513), StringComparison.Ordinal))
            {
                if (instance == null)
                {
                    // With a null instance, this member yields a default instance of the
                    // underlying type, created through Activator.
                    result = Activator.CreateInstance(Nullable.GetUnderlyingType(method.DeclaringType));
                }
                else
                {
                    result = instance;
                }
            }
            else
            {
                // Other nullable members fall back to normal invocation when there is an instance
                // or the method is static. A non-static call on a null instance returns null and
                // counts as handled.
                if (instance != null || method.IsStatic)
                {
                    return false;
                }
                result = null;
            }
            return true;
        }
        if (declaringType == assemblyType)
        {
            if (method.Name.Equals(StringDecryptor.GetString(-2029197473), StringComparison.Ordinal))
            {
                result = TypeReflection.DeclaringAssembly;
                return true;
            }
            // The first Assembly found in arguments is returned. When there is none, the call
            // falls through and returns false.
            if (arguments != null && method.Name == StringDecryptor.GetString(-2029197504))
            {
                object[] array = arguments;
                foreach (object argument in array)
                {
                    if (argument is Assembly assembly)
                    {
                        result = assembly;
                        return true;
                    }
                }
            }
        }
        else if (declaringType == methodBaseType)
        {
            if (method.Name == StringDecryptor.GetString(-2029197461))
            {
                if (arguments != null)
                {
                    object[] array2 = arguments;
                    foreach (object argument in array2)
                    {
                        if (argument is MethodBase methodBase)
                        {
                            result = methodBase;
                            return true;
                        }
                    }
                }
                // When no MethodBase is found in arguments, the answer is the method running this
                // code.
                result = MethodBase.GetCurrentMethod();
                return true;
            }
        }
        else if (declaringType.IsArray && declaringType.GetArrayRank() >= 2)
        {
            return TryInvokeByRefArray(method, instance, ref result, args);
        }
        return false;
    }

    private void EmitLoadToken(Variant operand)
    {
        int token = ((IntegerVariant)operand).Value();
        StateHolder state = ReadTypeRecord(token);
        object value;
        // When sn() returns 1, the handle comes from the module token. Otherwise the record type
        // picks type (2), method (4) or field (1), and any other record type throws.
        if (state.sn() == 1)
        {
            value = ResolveMemberHandle(state.dai());
        }
        else
        {
            switch (state.daj().RecordType())
            {
                case 2:
                    value = ResolveType(token, true).TypeHandle;
                    break;
                case 4:
                    value = ResolveMethod(token).MethodHandle;
                    break;
                case 1:
                    value = ResolveField(token).FieldHandle;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
        ObjectValue result = new ObjectValue();
        result.Value(value);
        PushStackValue(result);
    }

    private void EmitPassThrough(Variant operand)
    {
        PushStackValue(operand);
    }

    private void EmitConvToInt32(Variant operand)
    {
        LoadArrayValue(typeof(int));
    }

    private void EmitPushFive(Variant operand)
    {
        IntegerVariant result = new IntegerVariant();
        result.Value(5);
        PushStackValue(result);
    }

    private void EmitConvToSByteValue(Variant operand)
    {
        LoadArrayValue(typeof(sbyte));
    }

    private void RunPendingHandlers()
    {
        // With no frames left, a still-set HasPendingLeave means no clause handled the exception,
        // so it is raised again through ReportError.
        if (PendingLeaves.Count == 0)
        {
            if (HasPendingLeave)
            {
                ReportError(PendingValue);
            }
            return;
        }
        FrameInfo frame = PendingLeaves.vu();
        // A frame carrying an object puts that object on the stack before control moves to the
        // handler offset.
        if (frame.dgo() != null)
        {
            ObjectValue value = new ObjectValue();
            value.SetValue2(frame.dgo());
            PushStackValue(value);
        }
        else
        {
            valueStack.vq();
        }
        SetPendingOffset(frame.atn());
    }

    private void EmitConvToDouble(Variant operand)
    {
        LoadArrayValue(typeof(double));
    }

    private void ProcessFrame(EncodedBinaryReader reader)
    {
    }

    private void EmitLoadIntValue(Variant operand)
    {
        UShortValue source = (UShortValue)operand;
        ItemValue item = new ItemValue();
        item.Value((int)source.Value());
        PushStackValue(item);
    }

    private void EmitArrayLength(Variant operand)
    {
        Array array = (Array)PopStack().ObjectValue();
        IntegerVariant result = new IntegerVariant();
        result.Value(array.Length);
        PushStackValue(result);
    }

    private void EmitShiftRight(Variant operand)
    {
        Variant shift = PopStack();
        Variant value = PopStack();
        PushStackValue(ShiftRight(value, shift, false));
    }

    private void EmitConvToIntPtrUnchecked(Variant operand)
    {
        EmitConvToIntPtr(false);
    }

    private PageCounter CreateFrameInfo(EncodedBinaryReader reader)
    {
        PageCounter counter = new PageCounter();
        counter.ys(reader.bij());
        return counter;
    }

    private void EmitCompareOp(Variant operand)
    {
        Variant right = PopStack();
        Variant left = PopStack();
        PushStackValue(MultiplyValues(left, right, false, false));
    }

    private void EmitUnsupported(Variant operand)
    {
        throw new NotSupportedException(StringDecryptor.GetString(-2029198550));
    }

    /// <summary>
    /// Type ids come from the casts below: 8 is IntegerVariant, 7 is LongValue, 22 is an enum
    /// holder, and 12 is DoubleValue. Other combinations throw InvalidOperationException.
    /// </summary>
    private Variant ShiftRight(Variant value, Variant shift, bool isUnsigned)
    {
        if (value.TypeId() == 8)
        {
            if (shift.TypeId() == 8)
            {
                if (!isUnsigned)
                {
                    int number = ((IntegerVariant)value).Value();
                    int count = ((IntegerVariant)shift).Value();
                    IntegerVariant result = new IntegerVariant();
                    // C# masks an int shift count to its low 5 bits, so 8 >> 33 gives 4, not 0.
                    result.Value(number >> count);
                    return result;
                }
                int unsignedNumber = ((IntegerVariant)value).Value();
                int unsignedCount = ((IntegerVariant)shift).Value();
                IntegerVariant unsignedResult = new IntegerVariant();
                // The unsigned path shifts in zeros. For example, -8 >> 1 gives 0x7FFFFFFC, while
                // the signed path gives -4.
                unsignedResult.Value((int)((uint)unsignedNumber >> unsignedCount));
                return unsignedResult;
            }
            if (shift.TypeId() == 22)
            {
                Variant left = value;
                IntegerVariant count = new IntegerVariant();
                count.Value(Convert.ToInt32(shift.ObjectValue()));
                return ShiftRight(left, count, isUnsigned);
            }
        }
        if (value.TypeId() == 7)
        {
            if (shift.TypeId() == 8)
            {
                if (!isUnsigned)
                {
                    long number = ((LongValue)value).Value();
                    int count = ((IntegerVariant)shift).Value();
                    LongValue result = new LongValue();
                    // Long shift counts are masked to their low 6 bits.
                    result.Value(number >> count);
                    return result;
                }
                long unsignedNumber = ((LongValue)value).Value();
                int unsignedCount = ((IntegerVariant)shift).Value();
                LongValue unsignedResult = new LongValue();
                unsignedResult.Value((long)((ulong)unsignedNumber >> unsignedCount));
                return unsignedResult;
            }
            if (shift.TypeId() == 22)
            {
                Variant left = value;
                IntegerVariant count = new IntegerVariant();
                count.Value(Convert.ToInt32(shift.ObjectValue()));
                return ShiftRight(left, count, isUnsigned);
            }
        }
        // Enum values are widened to long when the underlying type is 64-bit and to int otherwise,
        // then shifted as that type.
        if (value.TypeId() == 22)
        {
            Type underlyingType = Enum.GetUnderlyingType(value.ObjectValue().GetType());
            if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
            {
                LongValue longValue = new LongValue();
                longValue.Value(Convert.ToInt64(value.ObjectValue()));
                return ShiftRight(longValue, shift, isUnsigned);
            }
            IntegerVariant intValue = new IntegerVariant();
            intValue.Value(Convert.ToInt32(value.ObjectValue()));
            return ShiftRight(intValue, shift, isUnsigned);
        }
        throw new InvalidOperationException();
    }

    private Variant ShiftLeft(Variant value, Variant shift)
    {
        if (value.TypeId() == 8)
        {
            if (shift.TypeId() == 8)
            {
                int number = ((IntegerVariant)value).Value();
                int count = ((IntegerVariant)shift).Value();
                // Bits shifted past the top are lost. For example, 0x40000000 << 1 gives
                // int.MinValue.
                int shifted = number << count;
                IntegerVariant result = new IntegerVariant();
                result.Value(shifted);
                return result;
            }
            if (shift.TypeId() == 22)
            {
                Variant left = value;
                IntegerVariant count = new IntegerVariant();
                count.Value(Convert.ToInt32(shift.ObjectValue()));
                return ShiftLeft(left, count);
            }
        }
        if (value.TypeId() == 7)
        {
            if (shift.TypeId() == 8)
            {
                long number = ((LongValue)value).Value();
                int count = ((IntegerVariant)shift).Value();
                long shifted = number << count;
                LongValue result = new LongValue();
                result.Value(shifted);
                return result;
            }
            if (shift.TypeId() == 22)
            {
                Variant left = value;
                IntegerVariant count = new IntegerVariant();
                count.Value(Convert.ToInt32(shift.ObjectValue()));
                return ShiftLeft(left, count);
            }
        }
        if (value.TypeId() == 22)
        {
            Type underlyingType = Enum.GetUnderlyingType(value.ObjectValue().GetType());
            if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
            {
                LongValue longValue = new LongValue();
                longValue.Value(Convert.ToInt64(value.ObjectValue()));
                return ShiftLeft(longValue, shift);
            }
            IntegerVariant intValue = new IntegerVariant();
            intValue.Value(Convert.ToInt32(value.ObjectValue()));
            return ShiftLeft(intValue, shift);
        }
        throw new InvalidOperationException();
    }

    private void EmitNoOp(Variant operand)
    {
        SwapOperands();
    }

    private void EmitCallMethod(RangeRecord record)
    {
        StateHolder state = ReadTypeRecord(record.GetEndIndex());
        _ = (RecordEntry)(object)state.daj();
        MethodBase methodBase = ResolveMethod(record.GetEndIndex(), state);
        methodBase.GetParameters();
        int num = record.GetStartIndex();
        bool flag = (num & 0x40000000) != 0;
        // Bit 30 of the start index is a flag, and clearing it leaves the plain index. For
        // example, 0x40000005 gives flag true and num 5. A start index without bit 30 passes
        // through unchanged.
        num &= -1073741825;
        // The generic context is saved here and restored in the finally block. This keeps a nested
        // call, or an exception thrown from it, from leaving its type arguments behind for the
        // caller.
        Type[] savedMethodArguments = methodTypeArguments;
        Type[] savedTypeArguments = genericArgTypes;
        try
        {
            // ConstructorInfo.GetGenericArguments throws NotSupportedException, so constructors
            // get Type.EmptyTypes instead.
            methodTypeArguments = ((!(methodBase is ConstructorInfo)) ? methodBase.GetGenericArguments() : Type.EmptyTypes);
            genericArgTypes = methodBase.DeclaringType.GetGenericArguments();
            InvokeTargetMethod(num, methodTypeArguments, genericArgTypes, flag);
        }
        finally
        {
            methodTypeArguments = savedMethodArguments;
            genericArgTypes = savedTypeArguments;
        }
    }

    private void EmitStoreLongElement(Variant operand)
    {
        object value = PopStack().ObjectValue();
        long index = PopInt64();
        Array array = (Array)PopStack().ObjectValue();
        Type elementType = array.GetType().GetElementType();
        // Long and ulong arrays share this store. Enum arrays use their own element type, and any
        // other array converts the value as long.
        if (elementType == typeof(long))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(long));
            ((long[])array)[index] = (long)wrapped.ObjectValue();
        }
        else if (elementType == typeof(ulong))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(ulong));
            ((ulong[])array)[index] = (ulong)wrapped.ObjectValue();
        }
        else if (elementType.IsEnum)
        {
            StoreArrayElement(elementType, value, index, array);
        }
        else
        {
            StoreArrayElement(typeof(long), value, index, array);
        }
    }

    private void EmitLoadRuntimeType(Variant operand)
    {
        StoreElement(objectType);
    }

    private void EmitLoadStaticSlot(Variant operand)
    {
        UShortValue slot = (UShortValue)operand;
        // The argument is cloned so that changes to the pushed value do not write back into
        // argumentValues.
        PushStackValue(argumentValues[(int)slot.Value()].Clone());
    }

    private string ResolveUserString(int token)
    {
        Dictionary<int, object> cache = TypeCache;
        string result;
        lock (cache)
        {
            if (TypeCache.TryGetValue(token, out var value))
            {
                result = (string)value;
            }
            else
            {
                StateHolder state = ReadTypeRecord(token);
                if (state.sn() == 1)
                {
                    result = module.ResolveString(state.dai());
                }
                else
                {
                    string text = ((TextValueHolder)(object)state.daj()).Text();
                    TypeCache.Add(token, text);
                    result = text;
                }
            }
        }
        return result;
    }

    private void EmitPushOne(Variant operand)
    {
        IntegerVariant result = new IntegerVariant();
        result.Value(1);
        PushStackValue(result);
    }

    private void EmitConvertTo(Type type)
    {
        Variant operand = PopStack();
        Variant value = ResolveValue(operand);
        PushStackValue(ValueNodeFactory.WrapValue(value.ObjectValue(), type));
    }

    private void NotifyHandlers(object exception, uint offset)
    {
        // A null exception means a plain leave to offset. A non-null one means an exception is
        // unwinding. Every clause decision below depends on this flag.
        bool flag = exception != null;
        PendingValue = exception;
        if (flag)
        {
            PendingLeaves.vq();
        }
        HasPendingLeave = flag;
        if (!flag)
        {
            PendingLeaves.vv(new FrameInfo(offset));
        }
        LayoutMetrics[] array = exceptionClauses;
        foreach (LayoutMetrics clause in array)
        {
            // Only clauses whose range, starting at PaddingX and spanning Height, covers lastValue
            // take part. lastValue is the position InvokeCallback recorded before running the
            // faulting or leaving instruction.
            if (!IsInRange(lastValue, clause.PaddingX(), clause.Height()))
            {
                continue;
            }
            switch (clause.OffsetY())
            {
                case 1:
                    // Kind 1 clauses take part whenever an exception is unwinding. On a plain
                    // leave they take part only when the target offset lies outside the clause's
                    // range, so jumps that stay inside it skip the clause.
                    if (flag || !IsInRange(offset, clause.PaddingX(), clause.Height()))
                    {
                        PendingLeaves.vv(new FrameInfo(clause.PaddingY()));
                    }
                    continue;
                case 4:
                    // Kind 4 clauses take part only while an exception is unwinding.
                    if (!flag)
                    {
                        continue;
                    }
                    PendingLeaves.vv(new FrameInfo(clause.PaddingY()));
                    continue;
                case 2:
                    // Kind 2 clauses keep the exception together with their Width offset, and only
                    // when an exception is unwinding.
                    if (flag)
                    {
                        PendingLeaves.vv(new FrameInfo(clause.Width(), exception));
                    }
                    continue;
                case 0:
                    break;
                default:
                    continue;
            }
            if (flag)
            {
                Type type = exception.GetType();
                Type catchType = ResolveType(clause.OffsetX(), true);
                // A kind 0 clause matches when the exception's runtime type equals the resolved
                // type or derives from it. Interface types never match this test.
                if (!(type == catchType) && !type.IsSubclassOf(catchType))
                {
                    continue;
                }
                PendingLeaves.vv(new FrameInfo(clause.PaddingY(), exception));
                // Once a kind 0 clause matches, HasPendingLeave is cleared. RunPendingHandlers
                // then does not rethrow the exception when the frames run out.
                HasPendingLeave = false;
            }
        }
        RunPendingHandlers();
    }

    /// <summary>
    /// Both operands must already be LongValue. The unsigned path reinterprets the bits as ulong,
    /// adds, and stores the bits back as long.
    /// </summary>
    private static Variant AddValues(Variant left, Variant right, bool isChecked, bool isUnsigned)
    {
        if (!isUnsigned)
        {
            long num = ((LongValue)left).Value();
            long num2 = ((LongValue)right).Value();
            long value = ((!isChecked) ? (num + num2) : checked(num + num2));
            LongValue result = new LongValue();
            result.Value(value);
            return result;
        }
        ulong num3 = (ulong)((LongValue)left).Value();
        ulong num4 = (ulong)((LongValue)right).Value();
        ulong value2 = ((!isChecked) ? (num3 + num4) : checked(num3 + num4));
        LongValue unsignedResult = new LongValue();
        unsignedResult.Value((long)value2);
        return unsignedResult;
    }

    private void EmitIdentity(Variant operand)
    {
        PushStackValue(operand);
    }

    private void EmitLoadInt64Indirect(Variant operand)
    {
        EmitConvertTo(typeof(long));
    }

    private void EmitBranchIfCompare(Variant operand)
    {
        Variant right = PopStack();
        if (ValuesNotEqual(PopStack(), right))
        {
            uint offset = ((UIntValue)operand).GetValue();
            SetPendingOffset(offset);
        }
    }

    private void EmitPushFour(Variant operand)
    {
        IntegerVariant result = new IntegerVariant();
        result.Value(4);
        PushStackValue(result);
    }

    /// <summary>
    /// Mixed int and long operands are widened to long. Enums become long or int by their
    /// underlying size, and two doubles add as double. Any other pair throws
    /// InvalidOperationException.
    /// </summary>
    private Variant AddOperands(Variant left, Variant right, bool isChecked, bool isUnsigned)
    {
        if (left.TypeId() == 8)
        {
            if (right.TypeId() == 8)
            {
                if (!isUnsigned)
                {
                    int num = ((IntegerVariant)left).Value();
                    int num2 = ((IntegerVariant)right).Value();
                    // Unchecked addition wraps, so int.MaxValue + 1 gives int.MinValue. Checked
                    // addition throws OverflowException instead.
                    int value = ((!isChecked) ? (num + num2) : checked(num + num2));
                    IntegerVariant result = new IntegerVariant();
                    result.Value(value);
                    return result;
                }
                uint num3 = (uint)((IntegerVariant)left).Value();
                uint num4 = (uint)((IntegerVariant)right).Value();
                // Operands are reinterpreted as uint. With isChecked, -1 + 1 throws
                // OverflowException because 0xFFFFFFFF + 1 overflows, while the signed path gives
                // 0.
                uint value2 = ((!isChecked) ? (num3 + num4) : checked(num3 + num4));
                IntegerVariant unsignedResult = new IntegerVariant();
                unsignedResult.Value((int)value2);
                return unsignedResult;
            }
            if (right.TypeId() == 7)
            {
                LongValue widened = new LongValue();
                widened.Value((long)((IntegerVariant)left).Value());
                return AddValues(widened, right, isChecked, isUnsigned);
            }
            if (right.TypeId() == 22)
            {
                Type underlyingType = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
                {
                    LongValue widenedLeft = new LongValue();
                    widenedLeft.Value((long)((IntegerVariant)left).Value());
                    LongValue widenedRight = new LongValue();
                    widenedRight.Value(Convert.ToInt64(right.ObjectValue()));
                    return AddValues(widenedLeft, widenedRight, isChecked, isUnsigned);
                }
                Variant first = left;
                IntegerVariant enumValue = new IntegerVariant();
                enumValue.Value(Convert.ToInt32(right.ObjectValue()));
                return AddOperands(first, enumValue, isChecked, isUnsigned);
            }
        }
        if (left.TypeId() == 7)
        {
            if (right.TypeId() == 7)
            {
                return AddValues(left, right, isChecked, isUnsigned);
            }
            if (right.TypeId() == 8)
            {
                Variant first = left;
                LongValue widened = new LongValue();
                widened.Value((long)((IntegerVariant)right).Value());
                return AddValues(first, widened, isChecked, isUnsigned);
            }
            if (right.TypeId() == 22)
            {
                Type underlyingType2 = Enum.GetUnderlyingType(right.ObjectValue().GetType());
                if (underlyingType2 == typeof(long) || underlyingType2 == typeof(ulong))
                {
                    Variant first = left;
                    LongValue enumLong = new LongValue();
                    enumLong.Value(Convert.ToInt64(right.ObjectValue()));
                    return AddValues(first, enumLong, isChecked, isUnsigned);
                }
                Variant second = left;
                IntegerVariant enumInt = new IntegerVariant();
                enumInt.Value(Convert.ToInt32(right.ObjectValue()));
                return AddOperands(second, enumInt, isChecked, isUnsigned);
            }
        }
        if (left.TypeId() == 12 && right.TypeId() == 12)
        {
            DoubleValue sum = new DoubleValue();
            sum.Value(((DoubleValue)left).Value() + ((DoubleValue)right).Value());
            return sum;
        }
        if (left.TypeId() == 22)
        {
            Type underlyingType3 = Enum.GetUnderlyingType(left.ObjectValue().GetType());
            if (underlyingType3 == typeof(long) || underlyingType3 == typeof(ulong))
            {
                LongValue enumLong = new LongValue();
                enumLong.Value(Convert.ToInt64(left.ObjectValue()));
                return AddOperands(enumLong, right, isChecked, isUnsigned);
            }
            IntegerVariant enumInt = new IntegerVariant();
            enumInt.Value(Convert.ToInt32(left.ObjectValue()));
            return AddOperands(enumInt, right, isChecked, isUnsigned);
        }
        throw new InvalidOperationException();
    }

    private void SortHandlers()
    {
        StableSort(exceptionClauses, ComparisonCache.SortComparison ?? (ComparisonCache.SortComparison = new Comparison<LayoutMetrics>(ComparisonCache.Instance.atf)));
    }

    /// <summary>
    /// Each item is paired with its original position. Array.Sort then reorders items in place, in
    /// step with the key array, so positions stay available to the comparer.
    /// </summary>
    public static void StableSort<T>(T[] items, Comparison<T> comparison)
    {
        KeyValuePair<int, T>[] array = new KeyValuePair<int, T>[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            array[i] = new KeyValuePair<int, T>(i, items[i]);
        }
        Array.Sort(array, items, new ComparisonComparer<T>(comparison));
    }

    private void EmitRaiseException(Variant operand)
    {
        Variant value = PopStack();
        ReportError(value.ObjectValue());
    }

    private void EmitPassThroughValue(Variant operand)
    {
        PushStackValue(operand);
    }

    private void EmitInvokeMethod(Variant operand)
    {
        Variant argument = null;
        int token = ((IntegerVariant)operand).Value();
        MethodBase methodBase = ResolveMethod(token);
        Type declaringType = methodBase.DeclaringType;
        ParameterInfo[] parameters = methodBase.GetParameters();
        int num = parameters.Length;
        object[] array = new object[num];
        Dictionary<int, Variant> dictionary = new Dictionary<int, Variant>();
        // Arguments are popped last to first, because the last argument sits on top of the stack.
        for (int num2 = num - 1; num2 >= 0; num2--)
        {
            argument = PopStack();
            // Reference arguments keep their original variant under the parameter index. After the
            // call, the possibly updated array slot is written back through that variant.
            if (argument.IsReference())
            {
                dictionary.Add(num2, argument);
                argument = ResolveValue(argument);
            }
            if (argument.awa() != null)
            {
                argument = ValueNodeFactory.WrapValue(null, argument.awa()).Assign(argument);
            }
            array[num2] = ValueNodeFactory.WrapValue(null, parameters[num2].ParameterType).Assign(argument).ObjectValue();
        }
        object value;
        try
        {
            value = InvokeWithCache(methodBase, null, array, false);
        }
        catch (TargetInvocationException ex)
        {
            Exception inner = ex.InnerException ?? ex;
            ReportError(inner);
            return;
        }
        foreach (KeyValuePair<int, Variant> item in dictionary)
        {
            AssignValue(item.Value, ValueNodeFactory.WrapValue(array[item.Key], null));
        }
        PushStackValue(ValueNodeFactory.WrapValue(value, declaringType));
    }

    private void SetCurrentType(Variant operand)
    {
        int token = ((IntegerVariant)operand).Value();
        targetType = ResolveType(token, true);
    }

    private void EmitLoadObjectType(Variant operand)
    {
        EmitConvertTo(TypeReflection.ObjectType);
    }

    private void EmitStoreInt32Element(Variant operand)
    {
        object value = PopStack().ObjectValue();
        long index = PopInt64();
        Array array = (Array)PopStack().ObjectValue();
        Type elementType = array.GetType().GetElementType();
        // Int and uint arrays share this store. Enum arrays use their own element type, and any
        // other array converts the value as int.
        if (elementType == typeof(int))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(int));
            ((int[])array)[index] = (int)wrapped.ObjectValue();
        }
        else if (elementType == typeof(uint))
        {
            Variant wrapped = ValueNodeFactory.WrapValue(value, typeof(uint));
            ((uint[])array)[index] = (uint)wrapped.ObjectValue();
        }
        else if (elementType.IsEnum)
        {
            StoreArrayElement(elementType, value, index, array);
        }
        else
        {
            StoreArrayElement(typeof(int), value, index, array);
        }
    }

    private void SetPendingOffset(uint offset)
    {
        alignment = new uint?(offset);
    }

    /// <summary>
    /// The type ids match ShiftRight. Enum operands are compared as long, and unrecognised left
    /// types return false.
    /// </summary>
    private static bool IsGreaterThan(Variant left, Variant right)
    {
        bool result = false;
        switch (left.TypeId())
        {
            case 8:
                if (right.TypeId() == 22)
                {
                    LongValue widened = new LongValue();
                    widened.Value((long)((IntegerVariant)left).Value());
                    return IsGreaterThan(widened, right);
                }
                result = ((IntegerVariant)left).Value() > ((IntegerVariant)right).Value();
                break;
            case 7:
                if (right.TypeId() == 22)
                {
                    Variant first = left;
                    LongValue enumValue = new LongValue();
                    enumValue.Value(Convert.ToInt64(((EnumValueHolder)right).Value3()));
                    return IsGreaterThan(first, enumValue);
                }
                if (right.TypeId() == 8)
                {
                    Variant first = left;
                    LongValue widened = new LongValue();
                    widened.Value((long)((IntegerVariant)right).Value());
                    return IsGreaterThan(first, widened);
                }
                result = ((LongValue)left).Value() > ((LongValue)right).Value();
                break;
            case 22:
            {
                LongValue enumValue = new LongValue();
                enumValue.Value(Convert.ToInt64(((EnumValueHolder)left).Value3()));
                return IsGreaterThan(enumValue, right);
            }
            case 12:
                {
                    double num = ((DoubleValue)left).Value();
                    double num2 = ((DoubleValue)right).Value();
                    // Any comparison involving NaN is false.
                    result = ((!double.IsNaN(num) && !double.IsNaN(num2)) ? (num > num2) : false);
                    break;
                }
        }
        return result;
    }
}
