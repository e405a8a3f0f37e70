/*
 * Carries out several operations of an interpreter that works from .NET metadata tokens: a method
 * call that runs the callee in a fresh interpreter, a sizeof, a greater-than compare, resetting a
 * referenced value, storing through a reference, a checked narrowing to byte, and a few thin
 * wrappers. The static handlers take the interpreter and a dn operand, pop inputs with clow and
 * push results with cloa. Values are dn objects tagged by nfs(), and references are da objects.
 * References are read through cllm and written through clsc, which both the call and the reset
 * paths use.
 */
using System;

internal sealed partial class dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd
{
    private void clrx(int position, System.Type[] typeArguments, System.Type[] methodArguments, bool isVirtual)
    {
        // cljt is set to position before cluq and clsj receive it, so the method obtained next
        // depends on this step coming first.
        cljt.mhh().__nba9877810aac8657c1e4970f(position, 0);
        cluq(cljt);
        dq method = clsj(cljt);
        clxx(method);
        int parameterCount = method.ngi().Length;
        object[] arguments = new object[parameterCount];
        dn[] stackValues = new dn[parameterCount];
        // When cljz holds a type and the call is virtual, the method is looked up on that type by
        // name and parameter types, and a match is handed to clvm. cljz is cleared either way, so
        // it affects only this call.
        if (cljz is object & isVirtual)
        {
            // When ngs() is false, entry 0 of ngi() is left out of the lookup types; with three
            // entries, parameterTypes gets two.
            int firstParameter = method.ngs() ? 0 : 1;
            var parameterTypes = new System.Type[parameterCount - firstParameter];
            int p = parameterCount - 1;
            while (p >= firstParameter)
            {
                parameterTypes[p - firstParameter] = clrv(method.ngi()[p].mit(), true);
                p--;
            }

            System.Reflection.MethodInfo resolvedMethod = cljz.GetMethod(method.ngk(), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.SetProperty, null, parameterTypes, null);
            cljz = null;
            if (resolvedMethod is object)
            {
                clvm(resolvedMethod, true);
                return;
            }
        }

        // Arguments are popped last-first, so slot m ends up with the m-th pushed value. The raw
        // popped value stays in stackValues for write-back. References are dereferenced, and a
        // value with an nft() type is converted to it before being converted to the parameter
        // type.
        int m = parameterCount - 1;
        while (m >= 0)
        {
            dn value = clow();
            stackValues[m] = value;
            da reference = value as da;
            if (reference is object)
            {
                value = cllm(reference);
            }

            if (value.nft() is object)
            {
                value = dn.nfv(null, value.nft()).__n73c4598ebbde104f9e6cb83e(value);
            }

            dn converted = dn.nfv(null, clrv(method.ngi()[m].mit(), true)).__n73c4598ebbde104f9e6cb83e(value);
            arguments[m] = converted.__n52aec3418df37eca3e6544e3();
            // On a virtual call to a method whose ngs() is false, a null in slot 0 throws
            // NullReferenceException before the callee runs.
            if (m == 0 & isVirtual && !method.ngs() && arguments[m] is null)
            {
                throw new NullReferenceException();
            }

            m--;
        }

        // The callee runs in a separate interpreter built from cljv, with cljg's assembly passed
        // as context.
        var interpreter = new dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd(cljv);
        var context = new object[] { cljg.Assembly };
        object result;
        try
        {
            result = interpreter.clos(clio, position, arguments, typeArguments, methodArguments, context);
        }
        finally
        {
            // Every argument's post-call value is written back into the referenced storage it came
            // from, even when the callee throws. When ngs() is false the order is rotated: with
            // three parameters, source runs 1, 2, 0, so slot 0 is written last.
            bool rotate = !method.ngs();
            int index = 0;
            while (index < parameterCount)
            {
                int source;
                if (rotate)
                {
                    source = index + 1;
                    if (source == parameterCount)
                    {
                        source = 0;
                    }
                }
                else
                {
                    source = index;
                }

                da target = stackValues[source] as da;
                if (target is object)
                {
                    clsc(target, dn.nfv(arguments[source], null));
                }

                index++;
            }
        }

        // A result is pushed only when the callee's return type from cljh.ngo() differs from cliq.
        System.Type returnType = interpreter.clrv(interpreter.cljh.ngo(), true);
        if (returnType != cliq)
        {
            cloa(dn.nfv(result, returnType));
        }
    }

    private static void clry(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        // A one-shot DynamicMethod holding sizeof and ret is emitted in the type's module with
        // visibility checks skipped, then invoked, and its int is pushed.
        int typeToken = ((bm)operand).muw();
        System.Type type = interpreter.clrv(typeToken, true);
        // The size pushed is the managed size of the type, as the sizeof instruction reports it.
        var method = new System.Reflection.Emit.DynamicMethod("sizeOf", typeof(int), System.Type.EmptyTypes, type.Module, true);
        var il = method.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Sizeof, type);
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        interpreter.cloa(new bm((int)method.Invoke(null, null)));
    }

    private static void clrz(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        interpreter.clqy(4);
    }

    /// <summary>
    /// Returns whether left is greater than right. Mixed operands are settled by recursion: kind 9
    /// becomes an Int64 through Convert.ToInt64, and kind 1 is widened when the other side is
    /// 64-bit. For example, kind 1 holding 5 against kind 9 holding 3 becomes bt(5) against bt(3)
    /// in case 17, giving true.
    /// </summary>
    private static bool clsa(dn left, dn right)
    {
        bool greater = false;
        switch (left.nfs())
        {
            case 1:
                {
                    if (right.nfs() == 9)
                    {
                        // The left operand is widened to Int64 here, so the comparison is made in
                        // 64 bits.
                        return clsa(new bt((long)((bm)left).muw()), right);
                    }

                    greater = ((bm)left).muw() > ((bm)right).muw();
                    break;
                }

            case 9:
                {
                    return clsa(new bt(System.Convert.ToInt64(((ck)left).mzq())), right);
                }

            case 17:
                {
                    if (right.nfs() == 9)
                    {
                        return clsa(left, new bt(System.Convert.ToInt64(((ck)right).mzq())));
                    }

                    if (right.nfs() == 1)
                    {
                        return clsa(left, new bt((long)((bm)right).muw()));
                    }

                    greater = ((bt)left).mwf() > ((bt)right).mwf();
                    break;
                }

            case 24:
                {
                    double leftValue = ((bf)left).msw();
                    double rightValue = ((bf)right).msw();
                    // A NaN on either side makes the result false.
                    if (double.IsNaN(leftValue) || double.IsNaN(rightValue))
                    {
                        greater = false;
                    }
                    else
                    {
                        greater = leftValue > rightValue;
                    }

                    break;
                }
        }

        // Kinds not handled above leave greater false.
        return greater;
    }

    private static void clsb(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        int typeToken = ((bm)operand).muw();
        System.Type type = interpreter.clrv(typeToken, true);
        da target = (da)interpreter.clow();
        // Value types are reset where they stand. If dt.nhg holds for the type, an az given the
        // type through nfu is stored. Otherwise every instance field, non-public ones included, is
        // set to clmm of its field type on the object cllm returns.
        if (type.IsValueType)
        {
            object boxed = interpreter.cllm(target).__n52aec3418df37eca3e6544e3();
            if (dt.nhg(type))
            {
                var defaultValue = new az();
                defaultValue.nfu(type);
                interpreter.clsc(target, defaultValue);
                return;
            }

            foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy))
            {
                field.SetValue(boxed, clmm(field.FieldType));
            }

            return;
        }

        // A reference type is reset by storing a fresh az.
        interpreter.clsc(target, new az());
    }

    /// <summary>
    /// Stores value through target, chosen by its kind. Any kind other than 4, 10, 16, 12 or 19
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private void clsc(da target, dn value)
    {
        switch (target.nfs())
        {
            case 4:
                {
                    ((br)target).mvz().__n73c4598ebbde104f9e6cb83e(value);
                    break;
                }

            case 10:
            case 16:
                {
                    var element = (dd)target;
                    // The value is converted to the element's nci() type before it is stored.
                    dn converted = dn.nfv(value.__n52aec3418df37eca3e6544e3(), element.nci());
                    element.__n94601d991334bee856009b58(converted.__n52aec3418df37eca3e6544e3());
                    break;
                }

            case 12:
                {
                    // Kind 12 indexes cljd with mip() and assigns into that slot.
                    cljd[((ap)target).mip()].__n73c4598ebbde104f9e6cb83e(value);
                    break;
                }

            case 19:
                {
                    var fieldReference = (cd)target;
                    var fieldInfo = fieldReference.myc();
                    var converted = dn.nfv(value.__n52aec3418df37eca3e6544e3(), fieldInfo.FieldType);
                    fieldInfo.SetValue(fieldReference.mya(), converted.__n52aec3418df37eca3e6544e3());
                    // For a field declared on a value type, the updated mya() object is stored
                    // back through its owner by a recursive clsc. Changes thus move up a chain of
                    // nested owners until one is null.
                    da owner = fieldReference.mye();
                    if (owner is object && fieldInfo.DeclaringType.IsValueType)
                    {
                        clsc(owner, dn.nfv(fieldReference.mya(), null));
                    }

                    break;
                }

            default:
                {
                    throw new ArgumentOutOfRangeException();
                }
        }
    }

    private static void clsd(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        int typeToken = ((bm)operand).muw();
        System.Type type = interpreter.clrv(typeToken, true);
        interpreter.cllv(type);
    }

    private static void clse(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        interpreter.clll(((ah)operand).mgb());
    }

    private static void clsf(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        interpreter.clrg();
    }

    private static void clsg(dje_qH6RSM4FPTSLX8USYZ2XAELSTHL6BHM24XGUA29RMNPLGVY5D6S4Q_ejd interpreter, dn operand)
    {
        // Narrows the popped value to byte in a checked context, so out-of-range input throws
        // OverflowException, and pushes the byte as a bm. For example, kind 1 holding -1 becomes
        // uint 4294967295 and overflows, while 200 passes.
        var value = interpreter.clow();
        byte result;
        switch (value.nfs())
        {
            case 1:
                {
                    result = checked((byte)(uint)((bm)value).muw());
                    break;
                }

            case 2:
                {
                    // Kind 2 is read as int or long to match IntPtr.Size, then made unsigned, so a
                    // negative value overflows.
                    if (System.IntPtr.Size == 4)
                    {
                        result = checked((byte)(uint)(int)((bx)value).mwx());
                    }
                    else
                    {
                        result = checked((byte)(ulong)(long)((bx)value).mwx());
                    }

                    break;
                }

            case 9:
                {
                    result = checked((byte)System.Convert.ToUInt64(((ck)value).mzq()));
                    break;
                }

            case 17:
                {
                    result = checked((byte)(ulong)((bt)value).mwf());
                    break;
                }

            case 24:
                {
                    // A double is truncated toward zero: 3.7 gives 3, while 256.0 or NaN overflow.
                    result = checked((byte)((bf)value).msw());
                    break;
                }

            default:
                {
                    // Kinds other than 1, 2, 9, 17 and 24 throw InvalidOperationException.
                    throw new InvalidOperationException();
                }
        }

        interpreter.cloa(new bm(result));
    }
}
