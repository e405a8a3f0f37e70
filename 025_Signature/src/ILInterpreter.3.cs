using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

internal sealed partial class ILInterpreter
{
    /// <summary>
    /// Finds the generic method definition on the entry's declaring type that matches the entry,
    /// then closes it over the entry's type arguments. A candidate must match on parameter count,
    /// generic arity, return type and every parameter type. When several candidates match, the
    /// first one in GetMember order wins.
    /// </summary>
    private MethodBase ResolveGenericMethod(RecordEntry entry)
    {
        // The declaring type is resolved with the flag false. The generic arguments further down
        // are resolved with true.
        Type type = ResolveType(entry.Header().dai(), false);
        BindingFlags bindingFlags = GetBindingFlags(entry.IsCompressed());
        // Only members with exactly this name and the requested binding flags are considered. An
        // empty result falls through to the exception below.
        MemberInfo[] member = type.GetMember(entry.Name(), bindingFlags);
        MethodInfo methodInfo = null;
        MemberInfo[] array = member;
        foreach (MemberInfo memberInfo in array)
        {
            // Every member found under this name must be a MethodInfo. A field or property with
            // the same name makes this cast throw InvalidCastException.
            MethodInfo method = (MethodInfo)memberInfo;
            // Non-generic overloads are skipped. A plain method sharing the name can never be
            // returned from here.
            if (method.IsGenericMethodDefinition)
            {
                ParameterInfo[] parameters = method.GetParameters();
                // The count and return-type checks run first, so the per-parameter loop only runs
                // on candidates of the right shape. Generic arity must equal ExtraItems().Length,
                // which also guarantees that MakeGenericMethod below gets the right number of type
                // arguments.
                if (parameters.Length == entry.Items().Length && method.GetGenericArguments().Length == entry.ExtraItems().Length && IsCompatibleType(method.ReturnType, entry.Trailer()))
                {
                    bool flag = true;
                    // Parameters are compared by position against Items(). The first mismatch
                    // rejects the whole candidate.
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (!IsCompatibleType(parameters[i].ParameterType, entry.Items()[i]))
                        {
                            flag = false;
                            break;
                        }
                    }
                    // Stop at the first full match. Any later overload that would also match is
                    // ignored.
                    if (flag)
                    {
                        methodInfo = method;
                        break;
                    }
                }
            }
        }
        // Reached when no generic overload passes every check, including when the name exists only
        // as non-generic methods.
        if (methodInfo == null)
        {
            throw new Exception(string.Format(StringDecryptor.GetString(-2029197991), type.Name, entry.Name()));
        }
        // Type arguments are resolved in the entry's order, which must follow the order of the
        // definition's generic parameters. MakeGenericMethod throws ArgumentException if a
        // resolved type violates a constraint on the definition.
        Type[] array2 = new Type[entry.ExtraItems().Length];
        for (int j = 0; j < array2.Length; j++)
        {
            array2[j] = ResolveType(entry.ExtraItems()[j].dai(), true);
        }
        return methodInfo.MakeGenericMethod(array2);
    }

    /// <summary>
    /// Computes left % right for int/int, int/long, long/long, double/double, and for enums paired
    /// with an int or a long. An int is widened to long when the other side is long. An enum is
    /// reduced to int or long according to its underlying type. Any other pairing, including int
    /// with double, throws InvalidOperationException. Integer paths throw DivideByZeroException
    /// when right is zero. isUnsigned has no effect on the double path.
    /// </summary>
    private Variant ComputeRemainder(Variant left, Variant right, bool isUnsigned)
    {
        if (left.TypeId() == 8)
        {
            if (right.TypeId() == 8)
            {
                // Signed remainder takes the sign of the dividend, for example -7 % 2 = -1.
                if (!isUnsigned)
                {
                    int num = ((IntegerVariant)left).Value();
                    int num2 = ((IntegerVariant)right).Value();
                    IntegerVariant integerVariant = new IntegerVariant();
                    integerVariant.Value(num % num2);
                    return integerVariant;
                }
                // Unsigned remainder reinterprets the 32-bit patterns. For example, -1 % 10
                // becomes 4294967295 % 10 = 5, not -1. The result is always smaller than the
                // divisor, so casting it back to int keeps the unsigned value's bits.
                uint num3 = (uint)((IntegerVariant)left).Value();
                uint num4 = (uint)((IntegerVariant)right).Value();
                IntegerVariant integerVariant2 = new IntegerVariant();
                integerVariant2.Value((int)(num3 % num4));
                return integerVariant2;
            }
            if (right.TypeId() == 7)
            {
                // An int on the left is sign-extended to long so that both operands reach
                // RemainderValues as longs.
                LongValue longValue = new LongValue();
                longValue.Value(((IntegerVariant)left).Value());
                return RemainderValues(longValue, right, isUnsigned);
            }
            if (right.TypeId() == 22)
            {
                // The enum's underlying type decides the width. Convert.ToInt64 throws
                // OverflowException for a ulong-backed value above long.MaxValue. Convert.ToInt32
                // throws OverflowException for a uint-backed value above int.MaxValue.
                Type underlyingType = Enum.GetUnderlyingType(right.Value().GetType());
                if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
                {
                    LongValue longValue2 = new LongValue();
                    longValue2.Value(((IntegerVariant)left).Value());
                    LongValue longValue3 = new LongValue();
                    longValue3.Value(Convert.ToInt64(right.Value()));
                    return RemainderValues(longValue2, longValue3, isUnsigned);
                }
                Variant left2 = left;
                IntegerVariant integerVariant3 = new IntegerVariant();
                integerVariant3.Value(Convert.ToInt32(right.Value()));
                // The recursive call now sees an int on both sides, so it ends in the int/int
                // branch.
                return ComputeRemainder(left2, integerVariant3, isUnsigned);
            }
        }
        if (left.TypeId() == 7)
        {
            if (right.TypeId() == 7)
            {
                return RemainderValues(left, right, isUnsigned);
            }
            if (right.TypeId() == 8)
            {
                Variant left3 = left;
                LongValue longValue4 = new LongValue();
                longValue4.Value(((IntegerVariant)right).Value());
                return RemainderValues(left3, longValue4, isUnsigned);
            }
            if (right.TypeId() == 22)
            {
                Type underlyingType2 = Enum.GetUnderlyingType(right.Value().GetType());
                if (underlyingType2 == typeof(long) || underlyingType2 == typeof(ulong))
                {
                    Variant left4 = left;
                    LongValue longValue5 = new LongValue();
                    longValue5.Value(Convert.ToInt64(right.Value()));
                    return RemainderValues(left4, longValue5, isUnsigned);
                }
                Variant left5 = left;
                IntegerVariant integerVariant4 = new IntegerVariant();
                integerVariant4.Value(Convert.ToInt32(right.Value()));
                return RemainderValues(left5, integerVariant4, isUnsigned);
            }
        }
        // Both operands must be doubles. This follows IEEE remainder rules: 5.5 % 2 = 1.5, and x %
        // 0 gives NaN instead of throwing.
        if (left.TypeId() == 12 && right.TypeId() == 12)
        {
            DoubleValue doubleValue = new DoubleValue();
            doubleValue.Value(((DoubleValue)left).Value() % ((DoubleValue)right).Value());
            return doubleValue;
        }
        // An enum on the left is unwrapped and the call is repeated with the same right operand.
        // Dispatch then continues on the right operand's type, so enum % double still ends in the
        // exception below.
        if (left.TypeId() == 22)
        {
            Type underlyingType3 = Enum.GetUnderlyingType(left.Value().GetType());
            if (underlyingType3 == typeof(long) || underlyingType3 == typeof(ulong))
            {
                LongValue longValue6 = new LongValue();
                longValue6.Value(Convert.ToInt64(left.Value()));
                return ComputeRemainder(longValue6, right, isUnsigned);
            }
            IntegerVariant integerVariant5 = new IntegerVariant();
            integerVariant5.Value(Convert.ToInt32(left.Value()));
            return ComputeRemainder(integerVariant5, right, isUnsigned);
        }
        throw new InvalidOperationException();
    }

    private void ExecuteReturn(Variant operand)
    {
        ExecuteConvertToUInt64(false);
    }

    /// <summary>
    /// The operand is a byte, so only slots 0 to 255 can be addressed, and an index past the end of
    /// argumentValues throws. The slot's current content is wrapped and pushed, not a copy of the
    /// slot.
    /// </summary>
    private void LoadLocalAddress(Variant operand)
    {
        ByteVariant index = (ByteVariant)operand;
        ObjectWrapper wrapper = new ObjectWrapper();
        wrapper.WrappedValue(argumentValues[(int)index.ByteValue()]);
        PushStackValue(wrapper);
    }

    private void PushLongType(Variant operand)
    {
        LoadArrayValue(typeof(long));
    }

    /// <summary>
    /// The operand is a field token. The field is resolved before anything is popped, so a failed
    /// resolution leaves the stack unchanged.
    /// </summary>
    private void StoreStaticField(Variant operand)
    {
        int num = ((IntegerVariant)operand).Value();
        FieldInfo fieldInfo = ResolveField(num);
        // The popped value is coerced to the field's declared type before storing, so a narrower
        // or differently typed stack value still fits the field.
        Variant obj = ValueNodeFactory.WrapValue(PopStack().Value(), fieldInfo.FieldType);
        // A null target means the field must be static. FieldInfo.SetValue throws TargetException
        // on an instance field when the target is null.
        fieldInfo.SetValue(null, obj.Value());
    }

    private void PushObjectType(Variant operand)
    {
        EmitConvertTo(objectType);
    }

    /// <summary>
    /// Every integer source is read as unsigned before the checked narrowing to int. For example,
    /// int -1 is read as 4294967295 and throws OverflowException, while 100 passes unchanged.
    /// Anything larger than int.MaxValue, such as 2147483648, overflows.
    /// </summary>
    private void ConvertToInt32Checked2(Variant operand)
    {
        Variant value = PopStack();
        int num = value.TypeId();
        int num2;
        switch (num)
        {
            case 8:
                num2 = checked((int)(uint)((IntegerVariant)value).Value());
                break;
            case 7:
                // A long is read as ulong first, so any negative long overflows.
                num2 = checked((int)(ulong)((LongValue)value).Value());
                break;
            case 22:
                // Convert.ToUInt64 throws OverflowException for a negative enum value before the
                // narrowing is reached.
                num2 = checked((int)Convert.ToUInt64(((EnumValueHolder)value).Value3()));
                break;
            case 12:
                // A double is truncated toward zero, so 3.9 becomes 3. NaN, infinities and values
                // outside the int range throw OverflowException.
                num2 = checked((int)((DoubleValue)value).Value());
                break;
            default:
                throw new InvalidOperationException();
        }
        IntegerVariant integerVariant = new IntegerVariant();
        integerVariant.Value(num2);
        PushStackValue(integerVariant);
    }

    private void PushSecondLiteral(Variant operand)
    {
        PushStackValue(Arguments[2].Clone());
    }

    /// <summary>
    /// Only finite doubles pass. NaN, positive infinity and negative infinity throw
    /// OverflowException. A finite value is pushed back as the same instance. A non-double on top
    /// of the stack makes the cast throw InvalidCastException.
    /// </summary>
    private void ConvertToFiniteDouble(Variant operand)
    {
        DoubleValue value = (DoubleValue)PopStack();
        if (double.IsNaN(value.Value()) || double.IsInfinity(value.Value()))
        {
            throw new OverflowException(StringDecryptor.GetString(-2029199044));
        }
        PushStackValue(value);
    }

    private int GetOpcodeSeed()
    {
        return -656818956;
    }

    private void HandleUnsupported(Variant operand)
    {
        SwapOperands();
    }

    public void ExecuteStream(Stream stream, string name, object[] args)
    {
        ExecuteMethod(stream, name, args);
    }

    private void ReportError(object error)
    {
        // Only Exception instances get PreserveStackTrace. Any other thrown object goes to
        // ThrowException as it is.
        if (error is Exception exception)
        {
            PreserveStackTrace(exception);
        }
        ThrowException(error);
    }

    private void CompareEquals(Variant operand)
    {
        Variant rt = PopStack();
        Variant lt = PopStack();
        PushStackValue(SubtractValues(lt, rt, false, false));
    }

    private void PushFirstLiteral(Variant operand)
    {
        PushStackValue(Arguments[1].Clone());
    }

    private void DivideValues2(Variant operand)
    {
        // The right operand is on top of the stack, so it is popped first. Swapping these two pops
        // would compute right % left.
        Variant right = PopStack();
        Variant left = PopStack();
        // This is always the unsigned remainder, so operands are treated as bit patterns. For
        // example, -1 % 10 gives 5.
        PushStackValue(ComputeRemainder(left, right, true));
    }

    private void PushMinusOne(Variant operand)
    {
        IntegerVariant integerVariant = new IntegerVariant();
        integerVariant.Value(-1);
        PushStackValue(integerVariant);
    }

    private void JumpRelative(Variant operand)
    {
        // The operand is an unsigned 16-bit value, so it ranges from 0 to 65535.
        UShortValue offset = (UShortValue)operand;
        StoreLocalSlot(offset.Value());
    }

    private void HandleUnreachable(Variant operand)
    {
        SwapOperands();
    }

    private static Exception CreateTypeLoadError(string typeName, string assemblyName)
    {
        return new TypeLoadException(BuildErrorMessage(string.Format(StringDecryptor.GetString(-2029197616), typeName), string.Format(StringDecryptor.GetString(-2029197592), assemblyName)));
    }

    /// <summary>
    /// Execution is retried exactly once. If RunLoop throws, the handlers are told about the
    /// exception and then the loop runs again. An exception from the second run is not caught here
    /// and propagates to the caller.
    /// </summary>
    private void ExecuteWithRetry()
    {
        try
        {
            RunLoop();
        }
        catch (Exception e)
        {
            // The handlers must see the exception before the loop restarts, so this call has to
            // stay ahead of the second RunLoop.
            NotifyHandlers(e, 0u);
            RunLoop();
        }
    }

    /// <summary>
    /// Sets the target to the default value of the resolved type. For a value type, every instance
    /// field of the target's value is reset. A Nullable is replaced with a fresh ObjectValue that
    /// carries the type. A reference type gets a new ObjectValue with no type set.
    /// </summary>
    private void InitializeObject(Variant operand)
    {
        int num = ((IntegerVariant)operand).Value();
        // The type is resolved before the target is popped, so a failed resolution leaves the
        // stack unchanged.
        Type type = ResolveType(num, true);
        Variant target = PopStack();
        if (type.IsValueType)
        {
            object obj = ResolveValue(target).Value();
            // The Nullable check must come before the field loop. A Nullable is replaced as a
            // whole rather than having its fields reset one by one.
            if (TypeReflection.IsNullableType(type))
            {
                ObjectValue objectValue = new ObjectValue();
                objectValue.awa(type);
                AssignValue(target, objectValue);
                return;
            }
            // Both public and non-public instance fields are reset, so hidden backing fields
            // return to their defaults as well.
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            FieldInfo[] array = fields;
            foreach (FieldInfo fieldInfo in array)
            {
                // SetValue on a boxed struct writes into that box. The reset reaches the target
                // only if obj is the box that the target holds.
                fieldInfo.SetValue(obj, CreateDefaultValue(fieldInfo.FieldType));
            }
        }
        else
        {
            AssignValue(target, new ObjectValue());
        }
    }

    private void JumpToTarget(Variant operand)
    {
        StoreLocalSlot(1);
    }

    /// <summary>
    /// Builds the table that dispatches on an opcode's numeric key, taken from btg(). Each entry
    /// pairs the opcode descriptor with the method that executes it.
    /// </summary>
    private Dictionary<int, BlockInfo> BuildOpcodeHandlers()
    {
        // The collection initializer calls Add for each entry, so two descriptors returning the
        // same key throw ArgumentException when the table is built. Every key must be unique. The
        // capacity of 256 is only a sizing hint: more entries would still be accepted, at the cost
        // of a resize.
        return new Dictionary<int, BlockInfo>(256)
        {
            {
                context.bai.btg(),
                new BlockInfo(context.bai, PassThroughValue)
            },
            {
                context.bet.btg(),
                new BlockInfo(context.bet, ExecuteStoreLocalZero)
            },
            {
                context.bdp.btg(),
                new BlockInfo(context.bdp, ExecuteWithFlag)
            },
            {
                context.bgu.btg(),
                new BlockInfo(context.bgu, UnsupportedOpcode)
            },
            {
                context.bfe.btg(),
                new BlockInfo(context.bfe, ExecuteConvertToFloat)
            },
            {
                context.bco.btg(),
                new BlockInfo(context.bco, ExecuteRethrow)
            },
            {
                context.bcm.btg(),
                new BlockInfo(context.bcm, EmitConvToDouble)
            },
            {
                context.azy.btg(),
                new BlockInfo(context.azy, NewArray)
            },
            {
                context.azm.btg(),
                new BlockInfo(context.azm, EmitShiftRight)
            },
            {
                context.beb.btg(),
                new BlockInfo(context.beb, CheckedAdd)
            },
            {
                context.bcz.btg(),
                new BlockInfo(context.bcz, EmitStoreArrayElement)
            },
            {
                context.bcc.btg(),
                new BlockInfo(context.bcc, EmitPushFive)
            },
            {
                context.azk.btg(),
                new BlockInfo(context.azk, CallFunctionPointer)
            },
            {
                context.bgd.btg(),
                new BlockInfo(context.bgd, PushUIntType)
            },
            {
                context.bdm.btg(),
                new BlockInfo(context.bdm, ExecuteCompareGreater)
            },
            {
                context.bgv.btg(),
                new BlockInfo(context.bgv, ExecuteLoadMethodToken)
            },
            {
                context.bdd.btg(),
                new BlockInfo(context.bdd, EmitDefault)
            },
            {
                context.bav.btg(),
                new BlockInfo(context.bav, EmitEnsureTable)
            },
            {
                context.bdr.btg(),
                new BlockInfo(context.bdr, CheckIsInstance)
            },
            {
                context.bdc.btg(),
                new BlockInfo(context.bdc, EmitCompare)
            },
            {
                context.azr.btg(),
                new BlockInfo(context.azr, PushEqualityResult)
            },
            {
                context.bca.btg(),
                new BlockInfo(context.bca, EmitLoadInt32Indirect)
            },
            {
                context.bcq.btg(),
                new BlockInfo(context.bcq, SubtractSignedValues)
            },
            {
                context.azi.btg(),
                new BlockInfo(context.azi, ConvertToInt32Checked)
            },
            {
                context.bex.btg(),
                new BlockInfo(context.bex, ExecuteStoreField)
            },
            {
                context.bbz.btg(),
                new BlockInfo(context.bbz, MultiplyCheckedValues)
            },
            {
                context.bfu.btg(),
                new BlockInfo(context.bfu, PopValue2)
            },
            {
                context.bgo.btg(),
                new BlockInfo(context.bgo, InitObject)
            },
            {
                context.azv.btg(),
                new BlockInfo(context.azv, BranchIfGreater)
            },
            {
                context.bfr.btg(),
                new BlockInfo(context.bfr, SwitchJump)
            },
            {
                context.bdi.btg(),
                new BlockInfo(context.bdi, SwapOperandsOp)
            },
            {
                context.bec.btg(),
                new BlockInfo(context.bec, ConvertToUnsigned64)
            },
            {
                context.azq.btg(),
                new BlockInfo(context.azq, ConvertToFiniteDouble)
            },
            {
                context.bcx.btg(),
                new BlockInfo(context.bcx, EmptyOpcode)
            },
            {
                context.bfj.btg(),
                new BlockInfo(context.bfj, ResetState)
            },
            {
                context.bau.btg(),
                new BlockInfo(context.bau, PushFirstArgument)
            },
            {
                context.bag.btg(),
                new BlockInfo(context.bag, PushXor)
            },
            {
                context.bfc.btg(),
                new BlockInfo(context.bfc, LoadLocalRef)
            },
            {
                context.bbt.btg(),
                new BlockInfo(context.bbt, NoOperation)
            },
            {
                context.bfh.btg(),
                new BlockInfo(context.bfh, ExecuteLoadDoubleType)
            },
            {
                context.bhe.btg(),
                new BlockInfo(context.bhe, BranchIfLessThanUnsigned)
            },
            {
                context.bgi.btg(),
                new BlockInfo(context.bgi, RestoreFrame)
            },
            {
                context.bgr.btg(),
                new BlockInfo(context.bgr, PushLocalByIndex)
            },
            {
                context.bdw.btg(),
                new BlockInfo(context.bdw, ConvertToUInt16)
            },
            {
                context.bbl.btg(),
                new BlockInfo(context.bbl, ExecuteUnsupportedPrefix)
            },
            {
                context.bae.btg(),
                new BlockInfo(context.bae, ExecuteCompareEqual)
            },
            {
                context.bfq.btg(),
                new BlockInfo(context.bfq, CompareSigned)
            },
            {
                context.tormenex.btg(),
                new BlockInfo(context.tormenex, PushUInt16Default)
            },
            {
                context.bcp.btg(),
                new BlockInfo(context.bcp, BreakIntoDebugger)
            },
            {
                context.bdk.btg(),
                new BlockInfo(context.bdk, ExecuteTestNonZero)
            },
            {
                context.baq.btg(),
                new BlockInfo(context.baq, PushReturnType)
            },
            {
                context.bfn.btg(),
                new BlockInfo(context.bfn, ExecuteLoadUIntType)
            },
            {
                context.bgx.btg(),
                new BlockInfo(context.bgx, DispatchNoArgs)
            },
            {
                context.bbx.btg(),
                new BlockInfo(context.bbx, PushFloatType)
            },
            {
                context.bcy.btg(),
                new BlockInfo(context.bcy, PushNullValue)
            },
            {
                context.baa.btg(),
                new BlockInfo(context.baa, HandleUnreachable)
            },
            {
                context.bey.btg(),
                new BlockInfo(context.bey, EmitLoadObjectType)
            },
            {
                context.bei.btg(),
                new BlockInfo(context.bei, ConvertToInt64)
            },
            {
                context.azb.btg(),
                new BlockInfo(context.azb, PushLessThanResult)
            },
            {
                context.bgw.btg(),
                new BlockInfo(context.bgw, CreateArrayInstance)
            },
            {
                context.azs.btg(),
                new BlockInfo(context.azs, CallResolvedMethod)
            },
            {
                context.bdx.btg(),
                new BlockInfo(context.bdx, ExecuteStoreElement)
            },
            {
                context.ban.btg(),
                new BlockInfo(context.ban, EmitConvToFloat)
            },
            {
                context.bam.btg(),
                new BlockInfo(context.bam, EmitLoadInt64Indirect)
            },
            {
                context.bfm.btg(),
                new BlockInfo(context.bfm, ExecuteConvertToDouble)
            },
            {
                context.bab.btg(),
                new BlockInfo(context.bab, PushLongType)
            },
            {
                context.bhd.btg(),
                new BlockInfo(context.bhd, JumpToTarget)
            },
            {
                context.bcj.btg(),
                new BlockInfo(context.bcj, ForwardValue)
            },
            {
                context.beh.btg(),
                new BlockInfo(context.beh, PopValue)
            },
            {
                context.azw.btg(),
                new BlockInfo(context.azw, ReturnValue)
            },
            {
                context.bcr.btg(),
                new BlockInfo(context.bcr, EmitCastClass)
            },
            {
                context.bdz.btg(),
                new BlockInfo(context.bdz, PushNewInstance)
            },
            {
                context.bcu.btg(),
                new BlockInfo(context.bcu, EmitLoadRuntimeType)
            },
            {
                context.bbf.btg(),
                new BlockInfo(context.bbf, LoadFieldValue)
            },
            {
                context.bcg.btg(),
                new BlockInfo(context.bcg, ExecutePushGlobalThree)
            },
            {
                context.bgp.btg(),
                new BlockInfo(context.bgp, PushZero)
            },
            {
                context.bdt.btg(),
                new BlockInfo(context.bdt, ConvertToInt32Checked2)
            },
            {
                context.bej.btg(),
                new BlockInfo(context.bej, ConvertToFloat32)
            },
            {
                context.bcn.btg(),
                new BlockInfo(context.bcn, PushEightCode)
            },
            {
                context.bck.btg(),
                new BlockInfo(context.bck, EmitUnsupported)
            },
            {
                context.bea.btg(),
                new BlockInfo(context.bea, PushShortType)
            },
            {
                context.bff.btg(),
                new BlockInfo(context.bff, LoadArgumentValue)
            },
            {
                context.baz.btg(),
                new BlockInfo(context.baz, PushFieldReference)
            },
            {
                context.azt.btg(),
                new BlockInfo(context.azt, SwallowPrefix)
            },
            {
                context.bek.btg(),
                new BlockInfo(context.bek, StoreArgumentValue)
            },
            {
                context.bds.btg(),
                new BlockInfo(context.bds, CreateRequest)
            },
            {
                context.bfo.btg(),
                new BlockInfo(context.bfo, PushFirstLocal)
            },
            {
                context.bgh.btg(),
                new BlockInfo(context.bgh, DiscardTop)
            },
            {
                context.baj.btg(),
                new BlockInfo(context.baj, PushByteDefault)
            },
            {
                context.bha.btg(),
                new BlockInfo(context.bha, EmitLoadToken)
            },
            {
                context.bfb.btg(),
                new BlockInfo(context.bfb, EmitRaiseException)
            },
            {
                context.bdh.btg(),
                new BlockInfo(context.bdh, ApplyBitwise)
            },
            {
                context.bgq.btg(),
                new BlockInfo(context.bgq, CheckedCompare)
            },
            {
                context.ben.btg(),
                new BlockInfo(context.ben, LeaveBlock)
            },
            {
                context.bgk.btg(),
                new BlockInfo(context.bgk, PushNegation)
            },
            {
                context.bfw.btg(),
                new BlockInfo(context.bfw, DisableCheckedFlag)
            },
            {
                context.bdl.btg(),
                new BlockInfo(context.bdl, EmitPushOne)
            },
            {
                context.bbi.btg(),
                new BlockInfo(context.bbi, ConvertToByte)
            },
            {
                context.bgz.btg(),
                new BlockInfo(context.bgz, ThrowAt)
            },
            {
                context.bdj.btg(),
                new BlockInfo(context.bdj, DisableOverflowCheck)
            },
            {
                context.bci.btg(),
                new BlockInfo(context.bci, ExecuteLoadGlobal)
            },
            {
                context.bgg.btg(),
                new BlockInfo(context.bgg, NoOpChecked)
            },
            {
                context.aza.btg(),
                new BlockInfo(context.aza, CallWithoutFlag)
            },
            {
                context.bgl.btg(),
                new BlockInfo(context.bgl, EmitCheckedCall)
            },
            {
                context.bhc.btg(),
                new BlockInfo(context.bhc, PushFirstLiteral)
            },
            {
                context.bgt.btg(),
                new BlockInfo(context.bgt, CallMethodToken)
            },
            {
                context.bgj.btg(),
                new BlockInfo(context.bgj, ConvertToNativeInt)
            },
            {
                context.bdg.btg(),
                new BlockInfo(context.bdg, CompareOperands)
            },
            {
                context.bgc.btg(),
                new BlockInfo(context.bgc, CallWithFlag)
            },
            {
                context.bfs.btg(),
                new BlockInfo(context.bfs, UnsupportedInstruction)
            },
            {
                context.bdv.btg(),
                new BlockInfo(context.bdv, JumpRelative)
            },
            {
                context.azn.btg(),
                new BlockInfo(context.azn, EmitIdentity)
            },
            {
                context.bft.btg(),
                new BlockInfo(context.bft, ConvertToSByte)
            },
            {
                context.bbn.btg(),
                new BlockInfo(context.bbn, PushMethodBase)
            },
            {
                context.bbb.btg(),
                new BlockInfo(context.bbb, PushObjectType)
            },
            {
                context.bdo.btg(),
                new BlockInfo(context.bdo, InvokeMethodBase)
            },
            {
                context.bgf.btg(),
                new BlockInfo(context.bgf, ExecuteBinaryOperation)
            },
            {
                context.bem.btg(),
                new BlockInfo(context.bem, PushSevenCode)
            },
            {
                context.bee.btg(),
                new BlockInfo(context.bee, CompareEquals)
            },
            {
                context.azp.btg(),
                new BlockInfo(context.azp, ExecuteLoadArgumentIndex)
            },
            {
                context.bfk.btg(),
                new BlockInfo(context.bfk, ExecutePushThree)
            },
            {
                context.bgs.btg(),
                new BlockInfo(context.bgs, EmitPassThroughValue)
            },
            {
                context.bcf.btg(),
                new BlockInfo(context.bcf, StoreStaticField)
            },
            {
                context.bdf.btg(),
                new BlockInfo(context.bdf, InvokeWithArguments)
            },
            {
                context.bga.btg(),
                new BlockInfo(context.bga, CompareEqualityToInt32)
            },
            {
                context.bbo.btg(),
                new BlockInfo(context.bbo, EmitDuplicate)
            },
            {
                context.azo.btg(),
                new BlockInfo(context.azo, EmitBranchIfEqual)
            },
            {
                context.bdu.btg(),
                new BlockInfo(context.bdu, EmitConvToSByteValue)
            },
            {
                context.bge.btg(),
                new BlockInfo(context.bge, ApplyUnsignedOp)
            },
            {
                context.bfg.btg(),
                new BlockInfo(context.bfg, ExecuteNop)
            },
            {
                context.bes.btg(),
                new BlockInfo(context.bes, BranchIfNotEqual)
            },
            {
                context.baw.btg(),
                new BlockInfo(context.baw, InitializeUInt16)
            },
            {
                context.bdq.btg(),
                new BlockInfo(context.bdq, ExecuteLoadField)
            },
            {
                context.bed.btg(),
                new BlockInfo(context.bed, SetCurrentType)
            },
            {
                context.bbd.btg(),
                new BlockInfo(context.bbd, EmitBranchIfCompare)
            },
            {
                context.bba.btg(),
                new BlockInfo(context.bba, DisableDebug)
            },
            {
                context.bez.btg(),
                new BlockInfo(context.bez, ResolveMethod)
            },
            {
                context.beo.btg(),
                new BlockInfo(context.beo, EmitCompareOp)
            },
            {
                context.bbv.btg(),
                new BlockInfo(context.bbv, EmitLoadByteIndirect)
            },
            {
                context.azj.btg(),
                new BlockInfo(context.azj, BranchIfLessOrEqual)
            },
            {
                context.bas.btg(),
                new BlockInfo(context.bas, ExecuteEndFinally)
            },
            {
                context.bac.btg(),
                new BlockInfo(context.bac, EmitInvokeMethod)
            },
            {
                context.ayz.btg(),
                new BlockInfo(context.ayz, DispatchToken)
            },
            {
                context.bew.btg(),
                new BlockInfo(context.bew, ExecutePushGlobalOne)
            },
            {
                context.bgb.btg(),
                new BlockInfo(context.bgb, BranchIfNotEqual2)
            },
            {
                context.ber.btg(),
                new BlockInfo(context.ber, ExecuteTestZero)
            },
            {
                context.bev.btg(),
                new BlockInfo(context.bev, EmitArrayLength)
            },
            {
                context.bbs.btg(),
                new BlockInfo(context.bbs, NegateOperand)
            },
            {
                context.bep.btg(),
                new BlockInfo(context.bep, CastToType)
            },
            {
                context.azu.btg(),
                new BlockInfo(context.azu, PushSizeOf)
            },
            {
                context.bcb.btg(),
                new BlockInfo(context.bcb, ExecuteMultiplyOperation)
            },
            {
                context.bak.btg(),
                new BlockInfo(context.bak, DivideValues)
            },
            {
                context.bfv.btg(),
                new BlockInfo(context.bfv, ExecuteStoreLocalThree)
            },
            {
                context.bfp.btg(),
                new BlockInfo(context.bfp, EmitLoadIntValue)
            },
            {
                context.bhf.btg(),
                new BlockInfo(context.bhf, EmitLoadOperandTwo)
            },
            {
                context.bch.btg(),
                new BlockInfo(context.bch, ApplyArithmetic)
            },
            {
                context.bef.btg(),
                new BlockInfo(context.bef, BranchIfEqual)
            },
            {
                context.azx.btg(),
                new BlockInfo(context.azx, EnableOverflowCheck)
            },
            {
                context.azz.btg(),
                new BlockInfo(context.azz, EmitConvToInt32)
            },
            {
                context.bfd.btg(),
                new BlockInfo(context.bfd, PushDoubleDefault)
            },
            {
                context.bfi.btg(),
                new BlockInfo(context.bfi, EmitUInt)
            },
            {
                context.beq.btg(),
                new BlockInfo(context.beq, ExecutePushSix)
            },
            {
                context.bbw.btg(),
                new BlockInfo(context.bbw, ExecuteStoreGlobal)
            },
            {
                context.beu.btg(),
                new BlockInfo(context.beu, EmitPushFour)
            },
            {
                context.bat.btg(),
                new BlockInfo(context.bat, EmitLoadStaticSlot)
            },
            {
                context.bap.btg(),
                new BlockInfo(context.bap, ExecuteReturn)
            },
            {
                context.bce.btg(),
                new BlockInfo(context.bce, ConvertToNativeUInt)
            },
            {
                context.aze.btg(),
                new BlockInfo(context.aze, ExecuteLoadNullReference)
            },
            {
                context.baf.btg(),
                new BlockInfo(context.baf, BranchIfEqual2)
            },
            {
                context.bad.btg(),
                new BlockInfo(context.bad, EnableDebug)
            },
            {
                context.bbj.btg(),
                new BlockInfo(context.bbj, HandleUnsupported)
            },
            {
                context.bar.btg(),
                new BlockInfo(context.bar, PushMinusOne)
            },
            {
                context.bcv.btg(),
                new BlockInfo(context.bcv, LoadStaticSlot)
            },
            {
                context.bel.btg(),
                new BlockInfo(context.bel, ExecutePushGlobalTwo)
            },
            {
                context.azf.btg(),
                new BlockInfo(context.azf, ExecuteLoadSByteType)
            },
            {
                context.azd.btg(),
                new BlockInfo(context.azd, BranchIfLessThan)
            },
            {
                context.bgm.btg(),
                new BlockInfo(context.bgm, PushTypeCodeTwo)
            },
            {
                context.bfy.btg(),
                new BlockInfo(context.bfy, ConvertToUInt32)
            },
            {
                context.azl.btg(),
                new BlockInfo(context.azl, ExecuteUnsupportedCall)
            },
            {
                context.bda.btg(),
                new BlockInfo(context.bda, PushSecondLiteral)
            },
            {
                context.bdb.btg(),
                new BlockInfo(context.bdb, EmitStoreInt32Element)
            },
            {
                context.bbg.btg(),
                new BlockInfo(context.bbg, BitwiseOrValues)
            },
            {
                context.bal.btg(),
                new BlockInfo(context.bal, EmitPassThrough)
            },
            {
                context.bde.btg(),
                new BlockInfo(context.bde, ExecuteCallRaw)
            },
            {
                context.bcd.btg(),
                new BlockInfo(context.bcd, LoadLocalAddress)
            },
            {
                context.bbu.btg(),
                new BlockInfo(context.bbu, EmitConvToIntPtrUnchecked)
            },
            {
                context.bbp.btg(),
                new BlockInfo(context.bbp, EmitStoreLongElement)
            },
            {
                context.bdn.btg(),
                new BlockInfo(context.bdn, ConvertToInt16Checked)
            },
            {
                context.bay.btg(),
                new BlockInfo(context.bay, ExecuteUnsupportedOperation)
            },
            {
                context.bfl.btg(),
                new BlockInfo(context.bfl, InitializeInt16)
            },
            {
                context.azh.btg(),
                new BlockInfo(context.bbt, Nop)
            },
            {
                context.bby.btg(),
                new BlockInfo(context.bby, LoadString)
            },
            {
                context.bbh.btg(),
                new BlockInfo(context.bbh, InitializeObject)
            },
            {
                context.bax.btg(),
                new BlockInfo(context.bax, ThrowNotSupported)
            },
            {
                context.bfz.btg(),
                new BlockInfo(context.bfz, PushFloatDefault)
            },
            {
                context.azg.btg(),
                new BlockInfo(context.azg, DivideValues2)
            },
            {
                context.bdy.btg(),
                new BlockInfo(context.bdy, ConvertToInt16)
            },
            {
                context.bfa.btg(),
                new BlockInfo(context.bfa, CompareUnsigned)
            },
            {
                context.bbr.btg(),
                new BlockInfo(context.bbr, ThrowNotSupported2)
            },
            {
                context.bhb.btg(),
                new BlockInfo(context.bhb, ExecuteLoadStaticField)
            },
            {
                context.bbm.btg(),
                new BlockInfo(context.bbm, BranchIfNotInRange)
            },
            {
                context.bbq.btg(),
                new BlockInfo(context.bbq, EmitNoOp)
            },
            {
                context.beg.btg(),
                new BlockInfo(context.beg, ExecuteFinalizeBlock)
            }
        };
    }
}
