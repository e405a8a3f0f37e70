using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Security;
using System.Threading;

internal sealed partial class Dispatcher2
{
    private static void HandleInvokeFromStack(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.InvokeFromStack(); }

    private static void HandlePushUnsigned(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.PushUnsignedValue(false); }

    private static bool IsTransparentProxy(object value) {
        object target = value; return RemotingServices.IsTransparentProxy(target); }

    private static void HandleStoreFloat(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.StoreTypedValue(typeof(float)); }

    private void LoadFromStream(Stream stream, string name) { this.LoadFromStream(stream, 0L, name); }

    private static void HandleSetTargetType(Dispatcher2 dispatcher, OperandBase operand)
    {
        int token = ((CountedItem)operand).cex();
        dispatcher.targetType = dispatcher.ResolveTypeToken(token, true);
    }

    private static void Break(Dispatcher2 dispatcher, OperandBase operand) { Debugger.Break(); }

    private static void HandleBranchIfNotEqual(Dispatcher2 dispatcher, OperandBase operand)
    {
        // The right operand is popped first because it sits on top of the stack. The branch target
        // is applied through SetPendingAlignment rather than by jumping immediately.
        OperandBase right = dispatcher.PopValue(); if (!ValuesEqual(dispatcher.PopValue(), right))
        {
            uint target = ((UnsignedIntValue)operand).GetValue4();
            dispatcher.SetPendingAlignment(target);
        }
    }

    private static BindingFlags GetBindingFlags(bool isStatic)
    {
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic; if (isStatic)
        {
            flags |= BindingFlags.Static;
        }
        else
        {
            flags |= BindingFlags.Instance;
        }

        return flags;
    }

    private static void HandleStoreLocal3(Dispatcher2 dispatcher, OperandBase operand)
    {
        dispatcher.StoreLocal(3);
    }

    private void InitializeTypeCache()
    {
        // This is double-checked locking. Handlers is assigned inside the lock before the flag is
        // set, so a thread that sees the flag set outside the lock also sees the table.
        if (!cacheLock.ActiveFlag()) {
            lock (cacheLock) {
                if (!cacheLock.ActiveFlag())
                {
                    Handlers = BuildEntries(cacheLock); this.Nop();
                    cacheLock.ActiveFlag(true);
                }
            }
        }

        // This builds the table again if Handlers is still null after the flag check.
        if (Handlers == null) { Handlers = BuildEntries(cacheLock); }
    }

    private static void HandleNop(Dispatcher2 dispatcher, OperandBase operand)
    {
    }

    private static void HandleStoreStaticField(Dispatcher2 dispatcher, OperandBase operand)
    {
        int token = ((CountedItem)operand).cex();
        FieldInfo field = dispatcher.ResolveField(token);
        // The popped value is converted to the field's type before storing. A null target is
        // passed because the field is static.
        OperandBase converted = OperandBase.azl(dispatcher.PopValue().GetValue(), field.FieldType);
        field.SetValue(null, converted.GetValue());
    }

    private static void HandleLoadElement(Dispatcher2 dispatcher, OperandBase operand)
    {
        int token = ((CountedItem)operand).cex();
        Type elementType = dispatcher.ResolveTypeToken(token, true);
        dispatcher.ExecuteLoadElementOfType(elementType);
    }

    private static void HandleIsInstance(Dispatcher2 dispatcher, OperandBase operand)
    {
        int token = ((CountedItem)operand).cex();
        Type type = dispatcher.ResolveTypeToken(token, true);
        OperandBase value = dispatcher.PopValue();
        // On success the same operand is pushed unchanged. On failure a fresh ValueCell is pushed
        // in its place.
        if (dispatcher.CanCastTo(value, type)) { dispatcher.PushValue(value); }
        else { dispatcher.PushValue(new ValueCell()); }
    }

    private static void HandlePushOperand(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.PushValue(operand); }

    private void PushInt322(int value) { PushValue(new CountedItem(value)); }

    private static void EmitCastClass(ILGenerator generator, Type type)
    {
        // Every reference already is an object, so no cast instruction is emitted for it.
        if (type == TypeHelpers.ObjectType) { return; }
        generator.Emit(OpCodes.Castclass, type);
    }

    private void StoreLocal(int index)
    {
        // A ReadOnlyValueBase replaces the slot's operand. Any other value goes through the
        // existing slot operand's Assign, so the slot object itself stays in place.
        OperandBase value = PopValue(); if (value is ReadOnlyValueBase) { localSlots[index] = value; }
        else { localSlots[index].Assign(value); }
    }

    private static Exception CreateFieldAccessException(string typeName, string memberName) { return new FieldAccessException(BuildErrorMessage(ResourceStrings.azv(844092076) + typeName + ResourceStrings.azv(844091720), ResourceStrings.azv(844091520) + memberName + ResourceStrings.azv(844091720))); }

    private static void HandlePushInt5(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.PushInt322(5); }

    private object ReadFromStream(Stream stream, int offset, object[] arguments, Type[] parameterTypes, Type[] genericArguments, object[] values)
    {
        // The stream is recorded before loading so that later reads use the same source.
        ilStream = stream;
        this.LoadFromStream(stream, offset, null);
        return InvokeMethod(arguments, parameterTypes, genericArguments, values);
    }

    private void PushAsInt64(bool checkOverflow)
    {
        OperandBase value = PopValue();
        switch (value.azl())
        {
            case 0: { long result; if (checkOverflow) { result = ((IntPtrOperand)value).GetPointer().ToInt64(); } else { result = ((IntPtrOperand)value).GetPointer().ToInt64(); } Int64Value pushed = new Int64Value(); pushed.SetValue(result); this.PushValue(pushed); break; }
            case 1: { long result; if (checkOverflow) { result = ((CountedItem)value).cex(); } else { result = ((CountedItem)value).cex(); } Int64Value pushed = new Int64Value(); pushed.SetValue(result); this.PushValue(pushed); break; }
            case 13: { long result; if (checkOverflow) { result = ((Int64Value)value).Value(); } else { result = ((Int64Value)value).Value(); } Int64Value pushed = new Int64Value(); pushed.SetValue(result); this.PushValue(pushed); break; }
            // A negative enum value makes Convert.ToUInt64 throw OverflowException whether or not
            // overflow is checked.
            case 19: { long result; if (checkOverflow) { checked { result = (long)Convert.ToUInt64(((EnumHolder)value).yr()); } } else { result = (long)Convert.ToUInt64(((EnumHolder)value).yr()); } Int64Value pushed = new Int64Value(); pushed.SetValue(result); this.PushValue(pushed); break; }
            // When checked, NaN or a double outside the long range throws OverflowException.
            case 8: { long result; if (checkOverflow) { checked { result = (long)((FloatCell)value).ccz(); } } else { result = (long)((FloatCell)value).ccz(); } Int64Value pushed = new Int64Value(); pushed.SetValue(result); this.PushValue(pushed); break; }
            default: throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// This is an unsigned, unordered greater-than. Ints and longs compare as unsigned, so -1 &gt;
    /// 1 is true (0xFFFFFFFF &gt; 1). Any NaN operand gives true. Object and null operands give
    /// true when the two values differ, so x &gt; null means x is non-null.
    /// </summary>
    private static bool IsGreaterThan(OperandBase left, OperandBase right)
    {
        bool result = false;
        switch (left.azl())
        {
            case 0: { if (right.azl() == 7 && right.GetValue() == null) { result = ((IntPtrOperand)left).GetPointer() != IntPtr.Zero; } else { result = ((IntPtrOperand)left).GetPointer() != ((IntPtrOperand)right).GetPointer(); } break; }
            case 1: { result = (uint)((CountedItem)left).cex() > (uint)((CountedItem)right).cex(); break; }
            case 7: { result = !(((ValueCell)left).GetValue3() == ((ValueCell)right).GetValue3()); break; }
            case 8: { double leftValue, rightValue; leftValue = ((FloatCell)left).ccz(); rightValue = ((FloatCell)right).ccz(); result = leftValue > rightValue || double.IsNaN(leftValue) || double.IsNaN(rightValue); break; }
            case 13: { result = (ulong)((Int64Value)left).Value() > (ulong)((Int64Value)right).Value(); break; }
            case 19: { long leftValue, rightValue; leftValue = Convert.ToInt64(((EnumHolder)left).yr()); if (right.azl() == 1) { rightValue = ((CountedItem)right).cex(); } else { rightValue = Convert.ToInt64(((EnumHolder)right).yr()); } result = leftValue > rightValue; break; }
            case 20: { if (right.azl() == 7 && right.GetValue() == null) { result = ((Cell2)left).ahx() != UIntPtr.Zero; } else { result = (UIntPtr)((Cell2)left).ahx() != ((Cell2)right).ahx(); } break; }
            case 25: { if (right.azl() == 7 && right.GetValue() == null) { result = true; } else { result = !(((ObjectValue)left).GetValue7() == ((ObjectValue)right).GetValue7()); } break; }
            default: result = !(left.GetValue() == right.GetValue()); break;
        }

        return result;
    }

    private void PushValue(OperandBase value)
    {
        if (value == null) { throw new ArgumentNullException(ResourceStrings.azv(844091550)); }
        // Values with a non-null evh() are kept as they are. All others are normalized to the
        // stack's wider kinds.
        OperandBase normalized; if (value.evh() != null) { normalized = value; }
        else
        {
            switch (value.azl())
            {
                // Short, byte, sbyte, ushort, char and bool widen to a 32-bit int operand, and
                // float widens to a double FloatCell. uint and ulong keep their bits in the signed
                // type: uint 0xFFFFFFFF becomes int -1.
                case 26: { CountedItem converted = new CountedItem((int)((Int16Value)value).GetValue6()); converted.azl(value.evh()); normalized = converted; break; }
                case 22: { FloatCell converted = new FloatCell(); converted.ccz(((FloatValue)value).GetFloatValue()); converted.azl(value.evh()); normalized = converted; break; }
                case 12: { CountedItem converted = new CountedItem((int)((ByteValue)value).ByteValue2()); converted.azl(value.evh()); normalized = converted; break; }
                case 17: { CountedItem converted = new CountedItem((int)((SByteValue)value).GetSByte()); converted.azl(value.evh()); normalized = converted; break; }
                case 16: { CountedItem converted = new CountedItem((int)((UInt16Value)value).Value2()); converted.azl(value.evh()); normalized = converted; break; }
                case 3: { CountedItem converted = new CountedItem((int)((UnsignedIntValue)value).GetValue4()); converted.azl(value.evh()); normalized = converted; break; }
                case 14: { Int64Value converted = new Int64Value((long)((UnsignedLongValue)value).GetValue5()); converted.azl(value.evh()); normalized = converted; break; }
                case 15: { CountedItem converted = new CountedItem(((BoolValue)value).GetFlag() ? 1 : 0); converted.azl(value.evh()); normalized = converted; break; }
                case 6: { CountedItem converted = new CountedItem((int)((CharValue)value).GetChar()); converted.azl(value.evh()); normalized = converted; break; }
                // A boxed value type is rebuilt as a typed operand. For a pointer or by-ref type,
                // its element type is used. Null, reference types and enum types stay as the
                // original object operand.
                case 7: { object boxed = value.GetValue(); if (boxed == null) { normalized = value; break; } Type type = boxed.GetType(); if (type.HasElementType && !type.IsArray) { type = type.GetElementType(); } if (type != null && !type.IsValueType && !type.IsEnum) { normalized = value; break; } normalized = OperandBase.azl(boxed, type); break; }
                default: normalized = value; break;
            }
        }

        // The value stack keeps its top two entries in fields: PendingValue is the top, PushedBack
        // the one below, and evalStack everything deeper. Each push moves the old top down into
        // PushedBack and spills the old PushedBack onto evalStack.
        if (PendingValue != null)
        {
            if (PushedBack != null) { evalStack.Push(PushedBack); }
            PushedBack = PendingValue;
        }

        PendingValue = normalized;
    }

    private static void HandleConvertToByte(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.ConvertToType(typeof(byte)); }

    private static void HandleBranchIfNotLess(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase right = dispatcher.PopValue(); if (!IsLessThan(dispatcher.PopValue(), right))
        {
            uint target = ((UnsignedIntValue)operand).GetValue4();
            dispatcher.SetPendingAlignment(target);
        }
    }

    private static void HandleRethrow(Dispatcher2 dispatcher, OperandBase operand)
    {
        // A rethrow is only valid while an exception object is held in ReturnObject.
        if (dispatcher.ReturnObject == null) { throw new InvalidOperationException(); }
        dispatcher.HandleException(dispatcher.ReturnObject);
    }

    private static Exception CreateTypeLoadException(string typeName, string memberName) { return new TypeLoadException(BuildErrorMessage(ResourceStrings.azv(844092076) + typeName + ResourceStrings.azv(844091720), ResourceStrings.azv(844091760) + memberName + ResourceStrings.azv(844091720))); }

    /// <summary>
    /// The result is 64-bit when either side is a long or an enum with a 64-bit underlying type.
    /// For example, int 1 | a long-based enum holding 4 gives Int64Value 5. Pairs not listed throw
    /// InvalidOperationException.
    /// </summary>
    private OperandBase ApplyBitwiseOr(OperandBase left, OperandBase right)
    {
        if (left.azl() == 1)
        {
            if (right.azl() == 1) { int leftValue; int rightValue; leftValue = ((CountedItem)left).cex(); rightValue = ((CountedItem)right).cex(); int result = leftValue | rightValue; return new CountedItem(result); }
            else if (right.azl() == 19)
            {
                int leftValue; leftValue = ((CountedItem)left).cex(); Type underlying = Enum.GetUnderlyingType(right.GetValue().GetType());
                if (underlying == typeof(long) || underlying == typeof(ulong)) { long rightValue = Convert.ToInt64(right.GetValue()); return new Int64Value(leftValue | rightValue); }

                int rightInt = Convert.ToInt32(right.GetValue());
                return new CountedItem(leftValue | rightInt);
            }
        }

        if (left.azl() == 13)
        {
            if (right.azl() == 13) { long leftValue; long rightValue; leftValue = ((Int64Value)left).Value(); rightValue = ((Int64Value)right).Value(); long result = leftValue | rightValue; return new Int64Value(result); }
            else if (right.azl() == 19)
            {
                long leftValue; leftValue = ((Int64Value)left).Value(); long rightValue = Convert.ToInt64(right.GetValue());
                return new Int64Value(leftValue | rightValue);
            }
        }

        if (left.azl() == 19)
        {
            if (right.azl() == 1)
            {
                int rightValue; rightValue = ((CountedItem)right).cex(); Type underlying = Enum.GetUnderlyingType(left.GetValue().GetType());
                if (underlying == typeof(long) || underlying == typeof(ulong)) { return new Int64Value(Convert.ToInt64(left.GetValue()) | rightValue); }

                return new CountedItem(Convert.ToInt32(left.GetValue()) | rightValue);
            }
            else if (right.azl() == 13)
            {
                long leftValue; leftValue = Convert.ToInt64(left.GetValue()); long rightValue = ((Int64Value)right).Value();
                return new Int64Value(leftValue | rightValue);
            }
            else if (right.azl() == 19)
            {
                Type leftUnderlying; leftUnderlying = Enum.GetUnderlyingType(left.GetValue().GetType()); Type rightUnderlying = Enum.GetUnderlyingType(right.GetValue().GetType());
                // If either enum has a 64-bit underlying type, both values are widened to long.
                if (leftUnderlying == typeof(long) || leftUnderlying == typeof(ulong) || rightUnderlying == typeof(long) || rightUnderlying == typeof(ulong))
                {
                    long leftValue = Convert.ToInt64(left.GetValue()); long rightValue = Convert.ToInt64(right.GetValue());
                    return new Int64Value(leftValue | rightValue);
                }

                int leftInt; leftInt = Convert.ToInt32(left.GetValue()); int rightInt = Convert.ToInt32(right.GetValue());
                return new CountedItem(leftInt | rightInt);
            }
        }

        throw new InvalidOperationException();
    }

    private void CheckMemberAccess(MemberInfo member)
    {
        if (IsNeverTrue() && !MethodDef.HasFlagBit1())
        {
            MemberInfo current; bool isSafeCritical = false; bool decided = false;
            Assembly securityAssembly = typeof(SecurityCriticalAttribute).Assembly;
            // This walks from the member out through its declaring types. The first attribute from
            // the assembly that defines SecurityCriticalAttribute whose full name matches either
            // string decides the result, and the search ends.
            for (current = member; current != null && !decided; current = current.DeclaringType)
            {
                foreach (object attribute in current.GetCustomAttributes(false))
                {
                    Type attributeType = attribute.GetType();
                    if (attributeType.Assembly == securityAssembly)
                    {
                        string attributeName = attributeType.FullName;
                        if (ResourceStrings.azv(844092813).Equals(attributeName, StringComparison.Ordinal)) { isSafeCritical = true; decided = true; break; }
                        else if (ResourceStrings.azv(844092509).Equals(attributeName, StringComparison.Ordinal)) { decided = true; break; }
                    }
                }
            }

            // Only the first name match marks the member. The exception type depends on the member
            // kind: method, field, type, or else a SecurityException.
            if (isSafeCritical)
            {
                if (member is MethodBase) { string methodName = DescribeMethod((MethodBase)member); throw CreateMethodAccessException(FormatTypeName(MethodDef), methodName); }
                else if (member is FieldInfo) { string fieldName = string.Concat(member.DeclaringType.FullName, ResourceStrings.azv(844091931), member.Name); throw CreateFieldAccessException(FormatTypeName(MethodDef), fieldName); }
                else if (member is Type) { string typeName = ((Type)member).FullName; throw CreateTypeLoadException(FormatTypeName(MethodDef), typeName); }
                else { throw new SecurityException(ResourceStrings.azv(844092521)); }
            }
        }
    }

    private static void HandleBranchIfGreater(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase right = dispatcher.PopValue(); if (IsGreaterThan2(dispatcher.PopValue(), right))
        {
            uint target = ((UnsignedIntValue)operand).GetValue4();
            dispatcher.SetPendingAlignment(target);
        }
    }

    private static void HandleLoadArgument3(Dispatcher2 dispatcher, OperandBase operand)
    {
        dispatcher.LoadArgument(3);
    }

    private static void HandleCheckFinite(Dispatcher2 dispatcher, OperandBase operand)
    {
        // NaN and both infinities throw OverflowException. A finite value is pushed back
        // unchanged.
        FloatCell value = (FloatCell)dispatcher.PopValue(); if (double.IsNaN(value.ccz()) || double.IsInfinity(value.ccz())) { throw new OverflowException(ResourceStrings.azv(844093030)); }
        dispatcher.PushValue(value);
    }

    private OperandBase Negate(OperandBase value)
    {
        switch (value.azl())
        {
            case 1: return new CountedItem(-((CountedItem)value).cex());
            case 13: return new Int64Value(-((Int64Value)value).Value());
            case 8:
            {
                FloatCell result = new FloatCell();
                result.ccz(-((FloatCell)value).ccz());
                return result;
            }

            case 19:
            {
                // An enum is first reduced to int or long by its underlying type and then negated
                // as that kind.
                Type underlying = Enum.GetUnderlyingType(value.GetValue().GetType());
                if (underlying == typeof(long) || underlying == typeof(ulong)) { return Negate(new Int64Value(Convert.ToInt64(value.GetValue()))); }

                return Negate(new CountedItem(Convert.ToInt32(value.GetValue())));
            }

            default: throw new InvalidOperationException();
        }
    }

    private static void MemoryBarrier(Dispatcher2 dispatcher, OperandBase operand)
    {
        Thread.MemoryBarrier();
    }

    private static void HandleCompareLessUnsigned(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase right = dispatcher.PopValue(); OperandBase left = dispatcher.PopValue();
        // Pushes 1 or 0 as an int operand, not a bool.
        dispatcher.PushValue(new CountedItem(IsLessThanUnsigned(left, right) ? 1 : 0));
    }

    private static void CallMethod(Dispatcher2 dispatcher, OperandBase operand)
    {
        CountedItem token = (CountedItem)operand;
        MethodBase method = dispatcher.ResolveMethodToken(token.cex());
        Type declaringType = method.DeclaringType;
        // The instance is popped off the stack and not pushed back. If GetValue() returns null,
        // GetType throws NullReferenceException.
        Type instanceType = dispatcher.PopValue().GetValue().GetType();
        ParameterInfo[] parameters = method.GetParameters();
        Type[] parameterTypes = new Type[parameters.Length];
        for (int index = 0; index < parameters.Length; index++) { parameterTypes[index] = parameters[index].ParameterType; }

        MethodBase resolved = null;
        // This resolves the virtual call against the instance's runtime type. It walks from that
        // type toward the declaring type, and the first declared method whose base definition is
        // the token's method wins. If none is found, the token's own method is used.
        for (Type current = instanceType; current != null && current != declaringType; current = current.BaseType)
        {
            MethodInfo candidate = current.GetMethod(method.Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.ExactBinding, null, CallingConventions.Any, parameterTypes, null); if (candidate != null && (MethodBase)candidate.GetBaseDefinition() == method) { resolved = candidate; break; }
        }

        if (resolved == null) { resolved = method; }
        MethodHolder holder = new MethodHolder();
        holder.SetMethod(resolved);
        dispatcher.PushValue(holder);
    }

    private static void HandleInvokeFromStack2(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.InvokeFromStack(); }

    private static void HandleLoadLocal(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.LoadLocalSlot((int)((UInt16Value)operand).Value2()); }

    private static void HandlePushOperand2(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.PushValue(operand); }

    private static void HandleConvertToUInt32(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase value = dispatcher.PopValue();
        switch (value.azl())
        {
            // On a 32-bit process the pointer is reinterpreted without a check. On 64-bit, values
            // outside the uint range throw OverflowException.
            case 0: { uint result; if (IntPtr.Size == 4) { result = (uint)((IntPtrOperand)value).GetPointer().ToInt32(); } else { checked { result = (uint)((IntPtrOperand)value).GetPointer().ToInt64(); } } dispatcher.PushValue(new CountedItem((int)result)); break; }
            // An int is reinterpreted as uint with no check: -1 stays as the bit pattern
            // 0xFFFFFFFF.
            case 1: { uint result; result = (uint)((CountedItem)value).cex(); dispatcher.PushValue(new CountedItem((int)result)); break; }
            // This is checked, so a negative long or one above 0xFFFFFFFF throws
            // OverflowException. The uint result is stored in an int operand with its bits
            // unchanged.
            case 13: { uint result; checked { result = (uint)(ulong)((Int64Value)value).Value(); } dispatcher.PushValue(new CountedItem((int)result)); break; }
            // Convert.ToUInt64 throws OverflowException for a negative enum value.
            case 19: { uint result; checked { result = (uint)Convert.ToUInt64(((EnumHolder)value).yr()); } dispatcher.PushValue(new CountedItem((int)result)); break; }
            case 8: { uint result; checked { result = (uint)((FloatCell)value).ccz(); } dispatcher.PushValue(new CountedItem((int)result)); break; }
            default: throw new InvalidOperationException();
        }
    }

    private static void HandleEndBlock(Dispatcher2 dispatcher, OperandBase operand)
    {
        // The top of the stack must be an int operand holding the block depth; any other kind
        // throws.
        OperandBase top = dispatcher.PopValue(); if (top.azl() != 1) { throw new InvalidOperationException(); }
        int depth = ((CountedItem)top).cex(); Stack<BlockScope> scopes = dispatcher.ReaderFrameStack();
        // At least two scopes are required: the one being closed and the outer one it returns to,
        // which stays on the stack.
        if (scopes.Count < 2) { throw new InvalidOperationException(); }
        // The block's stored depth must match the popped value, or it throws. The outer scope's
        // saved state is restored, Alignment is advanced by the inner block's dfi(), and the
        // reader seeks there. The inner scope is disposed on leaving the using.
        using (BlockScope current = scopes.Pop()) { BlockScope previous = scopes.Peek(); if (current == null || !(current.Context.__nc29d85bf4171c86e44e59b19() == depth)) { throw new InvalidOperationException(); } dispatcher.RestoreSavedState(previous); dispatcher.Alignment += (uint)current.Context.dfi(); dispatcher.SeekToOffset((long)dispatcher.Alignment); }
    }

    private static void HandleConvertToFloat(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase value = dispatcher.PopValue();
        // The result is rounded to single precision before being stored as a double. For example,
        // int 16777217 becomes 16777216.
        float result;
        switch (value.azl())
        {
            case 1: { result = ((CountedItem)value).cex(); break; }
            case 13: { result = ((Int64Value)value).Value(); break; }
            case 8: { result = (float)((FloatCell)value).ccz(); break; }
            // A negative enum value makes Convert.ToUInt64 throw OverflowException.
            case 19: { result = (float)Convert.ToUInt64(((EnumHolder)value).yr()); break; }
            default: throw new InvalidOperationException();
        }

        FloatCell pushed = new FloatCell();
        pushed.ccz(result);
        dispatcher.PushValue(pushed);
    }

    private static OperandBase ApplyMultiply(OperandBase left, OperandBase right, bool checkOverflow, bool isUnsigned)
    {
        if (left.azl() == 1)
        {
            // The unsigned path reinterprets both ints as uint. When checked, -1 * 2 overflows
            // (0xFFFFFFFF * 2). When unchecked, it yields 0xFFFFFFFE, stored as -2.
            if (right.azl() == 1) { int leftValue; int rightValue; int result; if (!isUnsigned) { leftValue = ((CountedItem)left).cex(); rightValue = ((CountedItem)right).cex(); result = checkOverflow ? checked(leftValue * rightValue) : leftValue * rightValue; return new CountedItem(result); } uint leftUnsigned = (uint)((CountedItem)left).cex(); uint rightUnsigned = (uint)((CountedItem)right).cex(); uint unsignedResult = checkOverflow ? checked(leftUnsigned * rightUnsigned) : leftUnsigned * rightUnsigned; return new CountedItem((int)unsignedResult); }
            else if (right.azl() == 13) { return MultiplyLongs(new Int64Value((long)((CountedItem)left).cex()), right, checkOverflow, isUnsigned); }
            else if (right.azl() == 19)
            {
                Type underlying = Enum.GetUnderlyingType(right.GetValue().GetType());
                // An enum with a 64-bit underlying type moves the product to 64 bits. Smaller
                // enums are reduced to int, and the method recurses.
                if (underlying == typeof(long) || underlying == typeof(ulong)) { return MultiplyLongs(new Int64Value((long)((CountedItem)left).cex()), new Int64Value(Convert.ToInt64(right.GetValue())), checkOverflow, isUnsigned); }
                return ApplyMultiply(left, new CountedItem(Convert.ToInt32(right.GetValue())), checkOverflow, isUnsigned);
            }
        }

        if (left.azl() == 13)
        {
            if (right.azl() == 13) { return MultiplyLongs(left, right, checkOverflow, isUnsigned); }
            else if (right.azl() == 1) { return MultiplyLongs(left, new Int64Value((long)((CountedItem)right).cex()), checkOverflow, isUnsigned); }
            else if (right.azl() == 19)
            {
                Type underlying = Enum.GetUnderlyingType(right.GetValue().GetType());
                if (underlying == typeof(long) || underlying == typeof(ulong)) { return MultiplyLongs(left, new Int64Value(Convert.ToInt64(right.GetValue())), checkOverflow, isUnsigned); }
                return MultiplyLongs(left, new Int64Value((long)Convert.ToInt32(right.GetValue())), checkOverflow, isUnsigned);
            }
        }

        if (left.azl() == 8 && right.azl() == 8) { FloatCell product = new FloatCell(); product.ccz(((FloatCell)left).ccz() * ((FloatCell)right).ccz()); return product; }
        // An enum on the left is reduced to int or long by its underlying type, and the multiply
        // is retried with the same flags.
        if (left.azl() == 19)
        {
            Type underlying = Enum.GetUnderlyingType(left.GetValue().GetType());
            if (underlying == typeof(long) || underlying == typeof(ulong)) { return ApplyMultiply(new Int64Value(Convert.ToInt64(left.GetValue())), right, checkOverflow, isUnsigned); }

            return ApplyMultiply(new CountedItem(Convert.ToInt32(left.GetValue())), right, checkOverflow, isUnsigned);
        }

        // Operand kind pairs not listed above throw InvalidOperationException.
        throw new InvalidOperationException();
    }

    public void Run(Stream stream, string name, object[] arguments) { this.InvokeFromStream(stream, name, arguments); }

    private static void HandleAnd(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase right = dispatcher.PopValue(); OperandBase left = dispatcher.PopValue();
        dispatcher.PushValue(dispatcher.BitwiseAnd(left, right));
    }

    private static void HandleOr(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase right = dispatcher.PopValue(); OperandBase left = dispatcher.PopValue();
        dispatcher.PushValue(dispatcher.ApplyBitwiseOr(left, right));
    }

    private void CheckTypeAccess(ArchiveHeader type)
    {
        if (IsNeverTrue() && !MethodDef.HasFlagBit1() && type.HasFlagBit1() && !type.HasFlagBit4()) { string typeName = FormatTypeName(type); throw CreateMethodAccessException(FormatTypeName(MethodDef), typeName); }
    }

    private static void HandlePushInt1(Dispatcher2 dispatcher, OperandBase operand) { dispatcher.PushInt322(1); }

    /// <summary>
    /// Both operands must already be Int64Value. In the unsigned case the bits are reinterpreted as
    /// ulong, and checked overflow is judged in that range.
    /// </summary>
    private static OperandBase MultiplyLongs(OperandBase left, OperandBase right, bool checkOverflow, bool isUnsigned)
    {
        if (!isUnsigned)
        {
            long leftValue = ((Int64Value)left).Value(); long rightValue = ((Int64Value)right).Value(); long result = checkOverflow ? checked(leftValue * rightValue) : leftValue * rightValue;
            return new Int64Value(result);
        }

        ulong leftUnsigned = (ulong)((Int64Value)left).Value(); ulong rightUnsigned = (ulong)((Int64Value)right).Value(); ulong unsignedResult = checkOverflow ? checked(leftUnsigned * rightUnsigned) : leftUnsigned * rightUnsigned;
        return new Int64Value((long)unsignedResult);
    }

    private static void HandleCompareLess(Dispatcher2 dispatcher, OperandBase operand)
    {
        OperandBase right = dispatcher.PopValue(); OperandBase left = dispatcher.PopValue();
        dispatcher.PushValue(new CountedItem(IsLessThan(left, right) ? 1 : 0));
    }

    private static void HandleConvertToInt64Checked(Dispatcher2 dispatcher, OperandBase operand)
    {
        dispatcher.PushAsInt64(true);
    }

    private void ExecuteMultiply(bool checkOverflow, bool isUnsigned)
    {
        OperandBase right = PopValue(); OperandBase left = PopValue();
        this.PushValue(ApplyMultiply(left, right, checkOverflow, isUnsigned));
    }
}
