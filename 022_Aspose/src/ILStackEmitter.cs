/*
 * Evaluates stack-machine operations for an emitter and builds the reflection plumbing that method
 * calls need. The handlers with the OpcodeEmitter shape pop ValueNode2 values, choose a conversion
 * by each value's kind code, and then push a result, jump, or hand a call token to the emitter.
 * DelegateFactory binds a delegate type of matching arity to a method's function pointer, and
 * DynamicMethodFactory emits a small forwarding stub. Both caches are filled under a lock, so each
 * method is built at most once per cache even with concurrent callers. The other nested types are
 * small holders, comparers and delegate slots.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

internal sealed partial class ILStackEmitter
{
    #region Delegates

    /// <summary>
    /// Signature for calling a member with a target object and an argument array, with any result
    /// returned as object.
    /// </summary>
    private delegate object ObjectInvoker(object target, object[] args);

    /// <summary>
    /// Shape shared by the opcode handlers. The emitter holds the value stack and control state,
    /// and operand carries the instruction's inline data, such as a ByteVariant for LoadSmallInt or
    /// an ArrayValue of jump targets for Switch. Handlers that need no inline data do not read it.
    /// </summary>
    private delegate void OpcodeEmitter(ILStackEmitter emitter, ValueNode2 operand);

    #endregion

    #region Opcode Handlers

    /// <summary>
    /// Multiplies two Int64Value operands and returns a new Int64Value; any other node type makes
    /// the cast throw. isUnsigned decides whether the 64 bits are treated as signed or unsigned.
    /// checkOverflow decides whether an out-of-range product throws OverflowException or wraps
    /// around.
    /// </summary>
    private static ValueNode2 Multiply(ValueNode2 left, ValueNode2 right, bool checkOverflow, bool isUnsigned)
    {
        if (!isUnsigned)
        {
            long leftValue = ((Int64Value)left).GetValue();
            long rightValue = ((Int64Value)right).GetValue();
            long product;
            if (checkOverflow)
            {
                // Signed overflow check: long.MaxValue * 2 throws here, while the unchecked branch
                // below wraps it to -2.
                product = checked(leftValue * rightValue);
            }
            else
            {
                product = leftValue * rightValue;
            }

            return new Int64Value(product);
        }

        // Outside a checked context these casts keep the bit pattern, so -1 becomes
        // 18446744073709551615. A negative operand is therefore a huge unsigned number, and -1 * 2
        // overflows on the checked path.
        ulong leftUnsigned = (ulong)((Int64Value)left).GetValue();
        ulong rightUnsigned = (ulong)((Int64Value)right).GetValue();
        ulong unsignedProduct;
        if (checkOverflow)
        {
            unsignedProduct = checked(leftUnsigned * rightUnsigned);
        }
        else
        {
            // Wraps modulo 2^64; for example, 2^63 * 2 gives 0.
            unsignedProduct = leftUnsigned * rightUnsigned;
        }

        // Casting back keeps the bits, so an unsigned product above long.MaxValue is stored as a
        // negative long.
        return new Int64Value((long)unsignedProduct);
    }

    private static void LoadTrue(ILStackEmitter emitter, ValueNode2 operand)
    {
        // Pushes the boolean true; operand is not read.
        emitter.Push(true);
    }

    /// <summary>
    /// Builds the exception from two message parts, one around fieldName and one around typeName,
    /// each wrapped in string-table fragments. It only returns the exception, so callers must throw
    /// it themselves.
    /// </summary>
    private static Exception CreateFieldAccessException(string fieldName, string typeName)
    {
        return new FieldAccessException(BuildMessage(
            StringTable.DecodeString(2109499964) + fieldName + StringTable.DecodeString(2109499968),
            StringTable.DecodeString(2109500443) + typeName + StringTable.DecodeString(2109499968)));
    }

    /// <summary>
    /// Pops one value and range-checks it against 0..255 according to its kind code. Kind 1 is an
    /// int held in ChildSettings, 13 a long in Int64Value, 19 a boxed number in NumericValue, 8 a
    /// NumericValue2, and 0 a handle. For example, 200 yields 200, while 256 or -1 throws
    /// OverflowException from the checked conversion.
    /// </summary>
    private static void ConvertToByteChecked(ILStackEmitter emitter, ValueNode2 operand)
    {
        ValueNode2 value = emitter.Pop();
        int kind = value.GetKind();
        byte result;
        switch (kind)
        {
            case 1:
                // The checked context also covers the cast to uint, so a negative int throws
                // before the byte range is even tested.
                result = checked((byte)(uint)((ChildSettings)value).GetValue());
                break;
            case 13:
                result = checked((byte)(ulong)((Int64Value)value).GetValue());
                break;
            case 19:
                // Convert.ToUInt64 itself throws OverflowException for negative or too-large
                // values, before the byte check.
                result = checked((byte)Convert.ToUInt64((object)((NumericValue)value).GetRawValue()));
                break;
            case 8:
                result = checked((byte)((NumericValue2)value).Value());
                break;
            case 0:
                // The handle is first narrowed to the process pointer width: a 32-bit int when
                // IntPtr.Size is 4, otherwise a 64-bit long. It is then checked against the byte
                // range as an unsigned value.
                if (IntPtr.Size == 4)
                {
                    result = checked((byte)(uint)(int)((HandleState)value).Handle());
                }
                else
                {
                    result = checked((byte)(ulong)(long)((HandleState)value).Handle());
                }
                break;
            default:
                // Any other kind code, such as a floating-point value, is rejected rather than
                // converted.
                throw new InvalidOperationException();
        }

        // The byte is stored as an int-valued ChildSettings, the same node type that kind 1 reads,
        // so later handlers see it as an ordinary int.
        emitter.PushNode(new ChildSettings((int)result));
    }

    private static void LoadOne(ILStackEmitter emitter, ValueNode2 operand)
    {
        // Pushes the int constant 1; operand is not read.
        emitter.Push(1);
    }

    private static void NotSupported(ILStackEmitter emitter, ValueNode2 operand)
    {
        // Any opcode wired to this handler fails at once with NotSupportedException.
        throw new NotSupportedException(StringTable.DecodeString(2109500661));
    }

    private static void LoadSmallInt(ILStackEmitter emitter, ValueNode2 operand)
    {
        // Reads a one-byte inline operand, which must be a ByteVariant, and pushes it converted to
        // int.
        emitter.Push((int)((ByteVariant)operand).GetValue());
    }

    private static void ProcessByte(ILStackEmitter emitter, ValueNode2 operand)
    {
        // Defers to ProcessType with byte as the type argument; operand is not read.
        emitter.ProcessType(typeof(byte));
    }

    private static bool GetDefaultFlag()
    {
        // Constant false, with no inputs.
        return false;
    }

    private static void ProcessFlagOff(ILStackEmitter emitter, ValueNode2 operand)
    {
        // Calls ProcessFlag with false; operand is not read.
        emitter.ProcessFlag(false);
    }

    /// <summary>
    /// Splits the 32-bit operand into two flag bits and a 30-bit token. Bit 31 selects a direct
    /// call through InvokeToken, bit 30 asks for that call to be virtual, and the low 30 bits hold
    /// the token. For example, 0xC0000123 is a direct virtual call of token 0x123, while 0x00000045
    /// resolves token 0x45 and calls the resolved target.
    /// </summary>
    private static void CallToken(ILStackEmitter emitter, ValueNode2 operand)
    {
        int token = ((ChildSettings)operand).GetValue();
        // int.MinValue has only bit 31 set, so this tests the sign bit.
        bool isDirect = (token & int.MinValue) != 0;
        bool isVirtual = (token & 0x40000000) != 0;
        // Both flag bits are cleared before either path uses the token. The virtual flag only
        // affects the direct path.
        token &= 0x3FFFFFFF;
        if (isDirect)
        {
            emitter.InvokeToken(token, (Type[])null, (Type[])null, isVirtual);
            return;
        }

        // Non-direct tokens are resolved first, and the target must be a GridSizeInfo or the cast
        // throws.
        GridSizeInfo target = (GridSizeInfo)emitter.ResolveToken(token).GetTarget();
        emitter.InvokeResolved(target);
    }

    /// <summary>
    /// Pops an index and jumps to the matching entry of the operand's target array. An index past
    /// the end returns without jumping.
    /// </summary>
    private static void Switch(ILStackEmitter emitter, ValueNode2 operand)
    {
        ValueNode2 value = emitter.Pop();
        int kind = value.GetKind();
        uint index;
        switch (kind)
        {
            case 1:
                index = (uint)((ChildSettings)value).GetValue();
                break;
            case 13:
                index = (uint)((Int64Value)value).GetValue();
                break;
            case 19:
                // Boxed numbers go through Convert.ToInt64 and are then cast to uint, which keeps
                // only the low 32 bits outside a checked context.
                index = (uint)Convert.ToInt64(value.GetBoxedValue());
                break;
            default:
                throw new InvalidOperationException();
        }

        ChildSettings[] targets = (ChildSettings[])((ArrayValue)operand).Elements();
        // The unsigned comparison also covers negative indexes: -1 reads as 4294967295 and is
        // never below the length. With three targets, index 2 jumps to targets[2] and index 3
        // returns without jumping.
        if (index >= targets.Length)
        {
            return;
        }

        // Each target entry is an int-valued ChildSettings holding the jump destination.
        uint target = (uint)targets[(int)index].GetValue();
        emitter.JumpTo(target);
    }

    #endregion

    #region Inner Types

    private partial struct MethodCacheKey : IEquatable<MethodCacheKey>
    {
        private readonly MethodBase _method;

        private readonly bool _hasByRefOrPointerReturn;

        /// <summary>
        /// Pairs a method with a flag. The same method with different flags gives two distinct
        /// keys, so a cache keyed on this struct can keep a separate entry for each.
        /// </summary>
        public MethodCacheKey(MethodBase method, bool hasByRefOrPointerReturn)
        {
            this._method = method;
            this._hasByRefOrPointerReturn = hasByRefOrPointerReturn;
        }

        public override int GetHashCode()
        {
            // XORs the method hash with the flag hash, which is 1 or 0 for a bool. The two keys
            // for one method therefore differ only in the lowest bit.
            return this.GetMethod().GetHashCode() ^ this.HasByRefOrPointerReturn().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // A null or a boxed value of any other type is never equal.
            if (obj is MethodCacheKey)
            {
                MethodCacheKey methodCacheKey = (MethodCacheKey)obj;
                return this.Equals(methodCacheKey);
            }
            return false;
        }

        public bool Equals(MethodCacheKey other)
        {
            // Methods are compared with the MethodBase == operator, and both members must match.
            return this.GetMethod() == other.GetMethod() && this.HasByRefOrPointerReturn() == other.HasByRefOrPointerReturn();
        }
    }

    /// <summary>
    /// Builds delegates that bind a target object to a method's raw entry point. The delegate type
    /// is chosen from the method's parameter count and return type.
    /// </summary>
    private static class DelegateFactory
    {
        /// <summary>
        /// Holds one delegate type and its looked-up MethodInfo per method. It is shared by all
        /// callers and guarded by locking the dictionary itself.
        /// </summary>
        private static readonly Dictionary<MethodBase, System.Collections.Generic.KeyValuePair<Type, MethodInfo>> _boundDelegateFactoryCache = new Dictionary<MethodBase, System.Collections.Generic.KeyValuePair<Type, MethodInfo>>();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object CreateDelegate(object obj, MethodBase method, out MethodInfo invokeViaBoxedValue)
        {
            var boundDelegateFactory = GetBoundDelegateFactory(method);
            // Delegate constructors take an object and a native pointer, so this binds obj
            // directly to the method's function pointer. The delegate type comes from the method's
            // own parameter and return types.
            var @delegate = (Delegate)Activator.CreateInstance(boundDelegateFactory.Key, obj, method.MethodHandle.GetFunctionPointer());
            // Hands back the MethodInfo found on the delegate type under a string-table name.
            // Type.GetMethod returns null if no such method exists.
            invokeViaBoxedValue = boundDelegateFactory.Value;
            return @delegate;
        }

        private static System.Collections.Generic.KeyValuePair<Type, MethodInfo> GetBoundDelegateFactory(MethodBase method)
        {
            // The whole lookup and build run under the lock, so two first calls for the same
            // method cannot both reach Add, which would throw on the duplicate key.
            lock (_boundDelegateFactoryCache)
            {
                System.Collections.Generic.KeyValuePair<Type, MethodInfo> val;
                if (_boundDelegateFactoryCache.TryGetValue(method, out val))
                {
                    return val;
                }

                var methodInfo = method as MethodInfo;
                // Constructors are not MethodInfo, so they count as void-returning here.
                var returnType = ((methodInfo != null) ? methodInfo.ReturnType : ILStackEmitter.VoidType);
                var returnMayByValueType = returnType != ILStackEmitter.VoidType;
                var parameters = method.GetParameters();
                // Nine parameters plus a return slot need ten generic arguments, the most that
                // Func9Delegate takes. A larger method is rejected before any array is built.
                if (parameters.Length > 9)
                {
                    throw new Exception(string.Format(StringTable.DecodeString(2109500165), parameters.Length));
                }

                // Parameter types come first and the return type, if any, comes last. For int
                // M(string, double) the array is [string, double, int], which maps to
                // Func2Delegate<string, double, int>.
                var array = new Type[parameters.Length + (returnMayByValueType ? 1 : 0)];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var parameterType = parameters[i].ParameterType;
                    // By-ref and pointer types cannot be generic type arguments, so such
                    // parameters are rejected here.
                    if (parameterType.IsByRef || parameterType.IsPointer)
                    {
                        throw new Exception(StringTable.DecodeString(2109500283));
                    }

                    array[i] = parameterType;
                }

                if (returnMayByValueType)
                {
                    array[array.Length - 1] = returnType;
                }

                // Void methods get an Action type chosen by parameter count; the others get a Func
                // type chosen by parameter count plus one.
                var genericDelegateFactory = (returnMayByValueType ? GetNonVoidDelegateFactory(array) : GetVoidDelegateFactory(array));
                var method2 = genericDelegateFactory.GetMethod(StringTable.DecodeString(2109500074));
                var keyValuePair = new System.Collections.Generic.KeyValuePair<Type, MethodInfo>(genericDelegateFactory, method2);
                // Stored only after a lookup miss under the same lock, so Add never sees a
                // duplicate key.
                _boundDelegateFactoryCache.Add(method, keyValuePair);
                return keyValuePair;
            }
        }

        /// <summary>
        /// Maps the argument count to a Func delegate whose last type argument is the return type:
        /// 1 means no parameters and 10 means nine. The array always has at least one element
        /// because the return type is appended. Counts above 10 give null, which the nine-parameter
        /// check rules out.
        /// </summary>
        private static Type GetNonVoidDelegateFactory(Type[] genericArgumentTypes)
        {
            switch (genericArgumentTypes.Length)
            {
                case 1:
                    return typeof(Func0Delegate<>).MakeGenericType(genericArgumentTypes);
                case 2:
                    return typeof(Func1Delegate<,>).MakeGenericType(genericArgumentTypes);
                case 3:
                    return typeof(Func2Delegate<,,>).MakeGenericType(genericArgumentTypes);
                case 4:
                    return typeof(Func3Delegate<,,,>).MakeGenericType(genericArgumentTypes);
                case 5:
                    return typeof(Func4Delegate<,,,,>).MakeGenericType(genericArgumentTypes);
                case 6:
                    return typeof(Func5Delegate<,,,,,>).MakeGenericType(genericArgumentTypes);
                case 7:
                    return typeof(Func6Delegate<,,,,,,>).MakeGenericType(genericArgumentTypes);
                case 8:
                    return typeof(Func7Delegate<,,,,,,,>).MakeGenericType(genericArgumentTypes);
                case 9:
                    return typeof(Func8Delegate<,,,,,,,,>).MakeGenericType(genericArgumentTypes);
                case 10:
                    return typeof(Func9Delegate<,,,,,,,,,>).MakeGenericType(genericArgumentTypes);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps the parameter count to an Action delegate, with zero parameters using the
        /// non-generic ActionDelegate0. Counts above 9 return null, which the nine-parameter check
        /// already rules out.
        /// </summary>
        private static Type GetVoidDelegateFactory(Type[] genericArgumentTypes)
        {
            switch (genericArgumentTypes.Length)
            {
                case 0:
                    return typeof(ActionDelegate0);
                case 1:
                    return typeof(Action1Delegate<>).MakeGenericType(genericArgumentTypes);
                case 2:
                    return typeof(Action2Delegate<,>).MakeGenericType(genericArgumentTypes);
                case 3:
                    return typeof(Action3Delegate<,,>).MakeGenericType(genericArgumentTypes);
                case 4:
                    return typeof(Action4Delegate<,,,>).MakeGenericType(genericArgumentTypes);
                case 5:
                    return typeof(Action5Delegate<,,,,>).MakeGenericType(genericArgumentTypes);
                case 6:
                    return typeof(Action6Delegate<,,,,,>).MakeGenericType(genericArgumentTypes);
                case 7:
                    return typeof(Action7Delegate<,,,,,,>).MakeGenericType(genericArgumentTypes);
                case 8:
                    return typeof(Action8Delegate<,,,,,,,>).MakeGenericType(genericArgumentTypes);
                case 9:
                    return typeof(Action9Delegate<,,,,,,,,>).MakeGenericType(genericArgumentTypes);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A FuncN delegate takes N parameters and returns its last type argument; an ActionN
        /// delegate takes N parameters and returns nothing. The in and out markers make them
        /// variant in the same way as the framework's Func and Action.
        /// </summary>
        internal delegate T9 Func9Delegate<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, out T9>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

        internal delegate void ActionDelegate0();

        internal delegate void Action5Delegate<in T0, in T1, in T2, in T3, in T4>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

        internal delegate void Action6Delegate<in T0, in T1, in T2, in T3, in T4, in T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        internal delegate void Action4Delegate<in T0, in T1, in T2, in T3>(T0 p0, T1 p1, T2 p2, T3 p3);

        internal delegate void Action3Delegate<in T0, in T1, in T2>(T0 p0, T1 p1, T2 p2);

        internal delegate T4 Func4Delegate<in T0, in T1, in T2, in T3, out T4>(T0 p0, T1 p1, T2 p2, T3 p3);

        internal delegate T3 Func3Delegate<in T0, in T1, in T2, out T3>(T0 p0, T1 p1, T2 p2);

        internal delegate void Action2Delegate<in T0, in T1>(T0 p0, T1 p1);

        internal delegate void Action8Delegate<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

        internal delegate T7 Func7Delegate<in T0, in T1, in T2, in T3, in T4, in T5, in T6, out T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

        internal delegate T5 Func5Delegate<in T0, in T1, in T2, in T3, in T4, out T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

        internal delegate void Action9Delegate<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

        internal delegate T6 Func6Delegate<in T0, in T1, in T2, in T3, in T4, in T5, out T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        internal delegate void Action1Delegate<in T0>(T0 p0);

        internal delegate T0 Func0Delegate<out T0>();

        internal delegate void Action7Delegate<in T0, in T1, in T2, in T3, in T4, in T5, in T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

        internal delegate T1 Func1Delegate<in T0, out T1>(T0 p0);

        internal delegate T8 Func8Delegate<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, out T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

        internal delegate T2 Func2Delegate<in T0, in T1, out T2>(T0 p0, T1 p1);
    }

    private static class DynamicMethodFactory
    {
        /// <summary>
        /// Caches one forwarding dynamic method per target method and call kind. Access is
        /// serialized by locking _dynamicMethodCache.
        /// </summary>
        private static readonly Dictionary<MethodBase, MethodInfo> _dynamicMethodCache = new Dictionary<MethodBase, MethodInfo>();

        /// <summary>
        /// Holds the callvirt-based stubs, kept apart from the call-based ones in
        /// _dynamicMethodCache.
        /// </summary>
        private static readonly Dictionary<MethodBase, MethodInfo> _virtualDynamicMethodCache = new Dictionary<MethodBase, MethodInfo>();

        /// <summary>
        /// Emits a stub that loads every argument and calls the target. The stub is cached under
        /// the method and the useVirtualCall value, so each call kind gets its own stub.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static MethodBase CreateDynamicMethod(ILStackEmitter emitter, ModuleScope scope, MethodBase method, bool useVirtualCall)
        {
            lock (_dynamicMethodCache)
            {
                // The cache is picked before the value-type check below turns useVirtualCall off.
                // A struct method requested with a virtual call is therefore stored here, even
                // though its stub uses call.
                var cache = useVirtualCall ? _virtualDynamicMethodCache : _dynamicMethodCache;
                MethodInfo cached;
                if (cache.TryGetValue(method, out cached))
                {
                    return cached;
                }

                var methodInfo = method as MethodInfo;
                var returnType = ((methodInfo != null) ? methodInfo.ReturnType : ILStackEmitter.VoidType);
                var parameters = method.GetParameters();
                Type[] parameterTypes;
                // Static methods take their parameters unchanged. Instance methods get the
                // receiver as an extra first parameter, so string.Substring(int) becomes (string,
                // int).
                if (method.IsStatic)
                {
                    parameterTypes = new Type[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        parameterTypes[i] = parameters[i].ParameterType;
                    }
                }
                else
                {
                    parameterTypes = new Type[parameters.Length + 1];
                    var declaringType = method.DeclaringType;
                    // A struct receiver is passed as a managed reference so the call acts on the
                    // caller's value rather than a copy. The stub then uses call instead of
                    // callvirt.
                    if (declaringType.IsValueType)
                    {
                        declaringType = declaringType.MakeByRefType();
                        useVirtualCall = false;
                    }

                    parameterTypes[0] = declaringType;
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        parameterTypes[i + 1] = parameters[i].ParameterType;
                    }
                }

                // The final true is skipVisibility, which lets the stub call members that are not
                // public. The owner type comes from the emitter, resolved for the scope's type.
                var dynamicMethod = new DynamicMethod(string.Empty, returnType, parameterTypes, emitter.ResolveOwner(scope.GetScopeType(), true), true);
                var generator = dynamicMethod.GetILGenerator();
                for (int i = 0; i < parameterTypes.Length; i++)
                {
                    // Loads each stub argument in order, receiver first for instance methods, so
                    // the target receives exactly the values the stub was given.
                    generator.Emit(OpCodes.Ldarg, (short)i);
                }

                var constructorInfo = method as ConstructorInfo;
                // Emitting call on a constructor runs it on the object already passed as the first
                // argument, instead of allocating a new one as newobj would.
                if (constructorInfo != null)
                {
                    generator.Emit(useVirtualCall ? OpCodes.Callvirt : OpCodes.Call, constructorInfo);
                }
                else
                {
                    generator.Emit(useVirtualCall ? OpCodes.Callvirt : OpCodes.Call, (MethodInfo)method);
                }

                // The stub's return type equals the target's, so ret passes the target's result
                // straight back, or nothing for void.
                generator.Emit(OpCodes.Ret);
                // As in DelegateFactory, the entry is added only after a miss under the lock.
                cache.Add(method, dynamicMethod);
                return dynamicMethod;
            }
        }
    }

    /// <summary>
    /// Orders pairs by their values using the given comparison, and breaks ties by key with the
    /// larger key first. For equal values with keys 1 and 3, the pair with key 3 sorts first.
    /// Because pairs with distinct keys never compare equal, the resulting order does not depend on
    /// whether the sort is stable.
    /// </summary>
    private sealed class KeyedComparer<T> : IComparer<KeyValuePair<int, T>>
    {
        private readonly Comparison<T> comparison;

        public KeyedComparer(Comparison<T> comparison)
        {
            this.comparison = comparison;
        }

        public int Compare(KeyValuePair<int, T> x, KeyValuePair<int, T> y)
        {
            int result = comparison(x.Value, y.Value);
            if (result == 0)
            {
                return y.Key.CompareTo(x.Key);
            }

            return result;
        }
    }

    [Serializable]
    private sealed class SortKeyComparerHolder
    {
        /// <summary>
        /// Static slot for a comparison delegate; it is null until assigned.
        /// </summary>
        public static Comparison<ImageMetrics> SortComparison;

        public static readonly SortKeyComparerHolder SharedInstance = new SortKeyComparerHolder();

        /// <summary>
        /// Sorts ascending by GetSizeH and, for equal sizes, descending by GetStepX. With both
        /// sizes 5 and steps 2 and 7, the step-7 item comes first.
        /// </summary>
        internal int CompareByKeyThenValue(ImageMetrics x, ImageMetrics y)
        {
            if (x.GetSizeH() == y.GetSizeH())
            {
                return y.GetStepX().CompareTo(x.GetStepX());
            }

            return x.GetSizeH().CompareTo(y.GetSizeH());
        }
    }

    /// <summary>
    /// Pairs a name with a Type in two private fields.
    /// </summary>
    private sealed class NamedTypeHolder
    {
        private string name;

        private Type type;
    }

    private sealed class DisposableBundle : IDisposable
    {
        public ReaderContext ReaderContext;

        public StreamWrapper Stream;

        public PositionalStreamBase Writer;

        public long Position;

        /// <summary>
        /// Disposes Stream through IDisposable and then Writer. Only Writer is cleared, so a second
        /// call skips it, and ReaderContext and Position are left unchanged.
        /// </summary>
        public void Dispose()
        {
            IDisposable stream = Stream;
            if (stream != null)
            {
                stream.Dispose();
            }

            if (Writer != null)
            {
                Writer.Dispose();
                Writer = null;
            }
        }
    }

    /// <summary>
    /// A uint tag with an optional payload; the one-argument constructor leaves the payload null.
    /// </summary>
    private struct TaggedValue
    {
        private readonly uint tag;

        private readonly object value;

        public TaggedValue(uint tag)
        {
            this.tag = tag;
            this.value = null;
        }

        public TaggedValue(uint tag, object value)
        {
            this.tag = tag;
            this.value = value;
        }
    }

    private static partial class FeatureProbe
    {
        public static readonly bool IsSupported;

        /// <summary>
        /// Runs Probe once, when the type is first used. Any exception yields false instead of
        /// escaping, because an exception leaving a static constructor would surface as
        /// TypeInitializationException on every later access.
        /// </summary>
        static FeatureProbe()
        {
            try
            {
                IsSupported = Probe();
            }
            catch
            {
                IsSupported = false;
            }
        }
    }

    private struct ByteHandlerPair
    {
        public readonly byte ByteCode;

        public readonly OpcodeEmitter Handler;

        /// <summary>
        /// Stores the kind byte from the key alongside the handler that processes it.
        /// </summary>
        public ByteHandlerPair(LookupKey key, OpcodeEmitter handler)
        {
            ByteCode = key.GetKind();
            Handler = handler;
        }
    }

    private sealed class EmptyMarker
    {
    }

    /// <summary>
    /// Holds 205 delegate slots, one per handler entry; each is null until assigned.
    /// </summary>
    private static class OpcodeHandlers
    {
        public static OpcodeEmitter OpcodeHandler001;
        public static OpcodeEmitter OpcodeHandler002;
        public static OpcodeEmitter OpcodeHandler003;
        public static OpcodeEmitter OpcodeHandler004;
        public static OpcodeEmitter OpcodeHandler005;
        public static OpcodeEmitter OpcodeHandler006;
        public static OpcodeEmitter OpcodeHandler007;
        public static OpcodeEmitter OpcodeHandler008;
        public static OpcodeEmitter OpcodeHandler009;
        public static OpcodeEmitter OpcodeHandler010;
        public static OpcodeEmitter OpcodeHandler011;
        public static OpcodeEmitter OpcodeHandler012;
        public static OpcodeEmitter OpcodeHandler013;
        public static OpcodeEmitter OpcodeHandler014;
        public static OpcodeEmitter OpcodeHandler015;
        public static OpcodeEmitter OpcodeHandler016;
        public static OpcodeEmitter OpcodeHandler017;
        public static OpcodeEmitter OpcodeHandler018;
        public static OpcodeEmitter OpcodeHandler019;
        public static OpcodeEmitter OpcodeHandler020;
        public static OpcodeEmitter OpcodeHandler021;
        public static OpcodeEmitter OpcodeHandler022;
        public static OpcodeEmitter OpcodeHandler023;
        public static OpcodeEmitter OpcodeHandler024;
        public static OpcodeEmitter OpcodeHandler025;
        public static OpcodeEmitter OpcodeHandler026;
        public static OpcodeEmitter OpcodeHandler027;
        public static OpcodeEmitter OpcodeHandler028;
        public static OpcodeEmitter OpcodeHandler029;
        public static OpcodeEmitter OpcodeHandler030;
        public static OpcodeEmitter OpcodeHandler031;
        public static OpcodeEmitter OpcodeHandler032;
        public static OpcodeEmitter OpcodeHandler033;
        public static OpcodeEmitter OpcodeHandler034;
        public static OpcodeEmitter OpcodeHandler035;
        public static OpcodeEmitter OpcodeHandler036;
        public static OpcodeEmitter OpcodeHandler037;
        public static OpcodeEmitter OpcodeHandler038;
        public static OpcodeEmitter OpcodeHandler039;
        public static OpcodeEmitter OpcodeHandler040;
        public static OpcodeEmitter OpcodeHandler041;
        public static OpcodeEmitter OpcodeHandler042;
        public static OpcodeEmitter OpcodeHandler043;
        public static OpcodeEmitter OpcodeHandler044;
        public static OpcodeEmitter OpcodeHandler045;
        public static OpcodeEmitter OpcodeHandler046;
        public static OpcodeEmitter OpcodeHandler047;
        public static OpcodeEmitter OpcodeHandler048;
        public static OpcodeEmitter OpcodeHandler049;
        public static OpcodeEmitter OpcodeHandler050;
        public static OpcodeEmitter OpcodeHandler051;
        public static OpcodeEmitter OpcodeHandler052;
        public static OpcodeEmitter OpcodeHandler053;
        public static OpcodeEmitter OpcodeHandler054;
        public static OpcodeEmitter OpcodeHandler055;
        public static OpcodeEmitter OpcodeHandler056;
        public static OpcodeEmitter OpcodeHandler057;
        public static OpcodeEmitter OpcodeHandler058;
        public static OpcodeEmitter OpcodeHandler059;
        public static OpcodeEmitter OpcodeHandler060;
        public static OpcodeEmitter OpcodeHandler061;
        public static OpcodeEmitter OpcodeHandler062;
        public static OpcodeEmitter OpcodeHandler063;
        public static OpcodeEmitter OpcodeHandler064;
        public static OpcodeEmitter OpcodeHandler065;
        public static OpcodeEmitter OpcodeHandler066;
        public static OpcodeEmitter OpcodeHandler067;
        public static OpcodeEmitter OpcodeHandler068;
        public static OpcodeEmitter OpcodeHandler069;
        public static OpcodeEmitter OpcodeHandler070;
        public static OpcodeEmitter OpcodeHandler071;
        public static OpcodeEmitter OpcodeHandler072;
        public static OpcodeEmitter OpcodeHandler073;
        public static OpcodeEmitter OpcodeHandler074;
        public static OpcodeEmitter OpcodeHandler075;
        public static OpcodeEmitter OpcodeHandler076;
        public static OpcodeEmitter OpcodeHandler077;
        public static OpcodeEmitter OpcodeHandler078;
        public static OpcodeEmitter OpcodeHandler079;
        public static OpcodeEmitter OpcodeHandler080;
        public static OpcodeEmitter OpcodeHandler081;
        public static OpcodeEmitter OpcodeHandler082;
        public static OpcodeEmitter OpcodeHandler083;
        public static OpcodeEmitter OpcodeHandler084;
        public static OpcodeEmitter OpcodeHandler085;
        public static OpcodeEmitter OpcodeHandler086;
        public static OpcodeEmitter OpcodeHandler087;
        public static OpcodeEmitter OpcodeHandler088;
        public static OpcodeEmitter OpcodeHandler089;
        public static OpcodeEmitter OpcodeHandler090;
        public static OpcodeEmitter OpcodeHandler091;
        public static OpcodeEmitter OpcodeHandler092;
        public static OpcodeEmitter OpcodeHandler093;
        public static OpcodeEmitter OpcodeHandler094;
        public static OpcodeEmitter OpcodeHandler095;
        public static OpcodeEmitter OpcodeHandler096;
        public static OpcodeEmitter OpcodeHandler097;
        public static OpcodeEmitter OpcodeHandler098;
        public static OpcodeEmitter OpcodeHandler099;
        public static OpcodeEmitter OpcodeHandler100;
        public static OpcodeEmitter OpcodeHandler101;
        public static OpcodeEmitter OpcodeHandler102;
        public static OpcodeEmitter OpcodeHandler103;
        public static OpcodeEmitter OpcodeHandler104;
        public static OpcodeEmitter OpcodeHandler105;
        public static OpcodeEmitter OpcodeHandler106;
        public static OpcodeEmitter OpcodeHandler107;
        public static OpcodeEmitter OpcodeHandler108;
        public static OpcodeEmitter OpcodeHandler109;
        public static OpcodeEmitter OpcodeHandler110;
        public static OpcodeEmitter OpcodeHandler111;
        public static OpcodeEmitter OpcodeHandler112;
        public static OpcodeEmitter OpcodeHandler113;
        public static OpcodeEmitter OpcodeHandler114;
        public static OpcodeEmitter OpcodeHandler115;
        public static OpcodeEmitter OpcodeHandler116;
        public static OpcodeEmitter OpcodeHandler117;
        public static OpcodeEmitter OpcodeHandler118;
        public static OpcodeEmitter OpcodeHandler119;
        public static OpcodeEmitter OpcodeHandler120;
        public static OpcodeEmitter OpcodeHandler121;
        public static OpcodeEmitter OpcodeHandler122;
        public static OpcodeEmitter OpcodeHandler123;
        public static OpcodeEmitter OpcodeHandler124;
        public static OpcodeEmitter OpcodeHandler125;
        public static OpcodeEmitter OpcodeHandler126;
        public static OpcodeEmitter OpcodeHandler127;
        public static OpcodeEmitter OpcodeHandler128;
        public static OpcodeEmitter OpcodeHandler129;
        public static OpcodeEmitter OpcodeHandler130;
        public static OpcodeEmitter OpcodeHandler131;
        public static OpcodeEmitter OpcodeHandler132;
        public static OpcodeEmitter OpcodeHandler133;
        public static OpcodeEmitter OpcodeHandler134;
        public static OpcodeEmitter OpcodeHandler135;
        public static OpcodeEmitter OpcodeHandler136;
        public static OpcodeEmitter OpcodeHandler137;
        public static OpcodeEmitter OpcodeHandler138;
        public static OpcodeEmitter OpcodeHandler139;
        public static OpcodeEmitter OpcodeHandler140;
        public static OpcodeEmitter OpcodeHandler141;
        public static OpcodeEmitter OpcodeHandler142;
        public static OpcodeEmitter OpcodeHandler143;
        public static OpcodeEmitter OpcodeHandler144;
        public static OpcodeEmitter OpcodeHandler145;
        public static OpcodeEmitter OpcodeHandler146;
        public static OpcodeEmitter OpcodeHandler147;
        public static OpcodeEmitter OpcodeHandler148;
        public static OpcodeEmitter OpcodeHandler149;
        public static OpcodeEmitter OpcodeHandler150;
        public static OpcodeEmitter OpcodeHandler151;
        public static OpcodeEmitter OpcodeHandler152;
        public static OpcodeEmitter OpcodeHandler153;
        public static OpcodeEmitter OpcodeHandler154;
        public static OpcodeEmitter OpcodeHandler155;
        public static OpcodeEmitter OpcodeHandler156;
        public static OpcodeEmitter OpcodeHandler157;
        public static OpcodeEmitter OpcodeHandler158;
        public static OpcodeEmitter OpcodeHandler159;
        public static OpcodeEmitter OpcodeHandler160;
        public static OpcodeEmitter OpcodeHandler161;
        public static OpcodeEmitter OpcodeHandler162;
        public static OpcodeEmitter OpcodeHandler163;
        public static OpcodeEmitter OpcodeHandler164;
        public static OpcodeEmitter OpcodeHandler165;
        public static OpcodeEmitter OpcodeHandler166;
        public static OpcodeEmitter OpcodeHandler167;
        public static OpcodeEmitter OpcodeHandler168;
        public static OpcodeEmitter OpcodeHandler169;
        public static OpcodeEmitter OpcodeHandler170;
        public static OpcodeEmitter OpcodeHandler171;
        public static OpcodeEmitter OpcodeHandler172;
        public static OpcodeEmitter OpcodeHandler173;
        public static OpcodeEmitter OpcodeHandler174;
        public static OpcodeEmitter OpcodeHandler175;
        public static OpcodeEmitter OpcodeHandler176;
        public static OpcodeEmitter OpcodeHandler177;
        public static OpcodeEmitter OpcodeHandler178;
        public static OpcodeEmitter OpcodeHandler179;
        public static OpcodeEmitter OpcodeHandler180;
        public static OpcodeEmitter OpcodeHandler181;
        public static OpcodeEmitter OpcodeHandler182;
        public static OpcodeEmitter OpcodeHandler183;
        public static OpcodeEmitter OpcodeHandler184;
        public static OpcodeEmitter OpcodeHandler185;
        public static OpcodeEmitter OpcodeHandler186;
        public static OpcodeEmitter OpcodeHandler187;
        public static OpcodeEmitter OpcodeHandler188;
        public static OpcodeEmitter OpcodeHandler189;
        public static OpcodeEmitter OpcodeHandler190;
        public static OpcodeEmitter OpcodeHandler191;
        public static OpcodeEmitter OpcodeHandler192;
        public static OpcodeEmitter OpcodeHandler193;
        public static OpcodeEmitter OpcodeHandler194;
        public static OpcodeEmitter OpcodeHandler195;
        public static OpcodeEmitter OpcodeHandler196;
        public static OpcodeEmitter OpcodeHandler197;
        public static OpcodeEmitter OpcodeHandler198;
        public static OpcodeEmitter OpcodeHandler199;
        public static OpcodeEmitter OpcodeHandler200;
        public static OpcodeEmitter OpcodeHandler201;
        public static OpcodeEmitter OpcodeHandler202;
        public static OpcodeEmitter OpcodeHandler203;
        public static OpcodeEmitter OpcodeHandler204;
        public static OpcodeEmitter OpcodeHandler205;
    }

    /// <summary>
    /// As a struct, each copy carries its own Flag, so a change is seen only through the same
    /// storage location.
    /// </summary>
    private struct FlagHolder
    {
        public bool Flag;
    }

    #endregion Inner Types
}
