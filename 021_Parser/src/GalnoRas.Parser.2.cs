/*
 * Executes an encoded method body on a stack of OperandBase values. DispatchOpcode reads a 4-byte
 * opcode from BodyReader, records LastPosition, advances Alignment by 4, looks up a slot in
 * Handlers and calls the slot's handler with an operand read according to the slot's Kind. The
 * static handlers take the Dispatcher2 and that operand and mostly forward to instance helpers,
 * which pop and push values and pick their arithmetic by the integer tag from azl() (for example
 * 1, 8, 13, 19, 20 or 0). Handlers that branch store a target in PendingAlignment instead of
 * moving the reader themselves. Calls to reflected methods go through Invoker delegates that are
 * built with DynamicMethod and cached in DelegateCache, while PendingCompilations lets only one
 * thread at a time build a delegate for a given method.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed partial class Dispatcher2 {
    /// <summary>
    /// Checks whether a resolved type token fits type and sets score to the match score. When the
    /// root element type is a generic parameter, no token is resolved: the check fails only if the
    /// segment from state.epr() is present and not read-only, and score stays 0. In every other
    /// case, TypeMatcher decides both the result and the score.
    /// </summary>
    private bool CheckTypeArgument(Type type, StateRecord state, out int score) {
        score = 0;
        TextSegment segment = (TextSegment)state.epr();
        if (TypeHelpers.GetRootElementType(type).IsGenericParameter) {
            if (segment != null && !segment.IsReadOnly()) {
                return false;
            }
            return true;
        }
        Type resolved = this.ResolveTypeToken(state.epq(), false);
        if (!TypeMatcher.TryGetTypeMatchScore(type, resolved, out score)) {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Pops one operand and narrows it to ushort according to its tag. In checked mode an
    /// out-of-range value throws OverflowException. In unchecked mode only the low 16 bits are
    /// kept, so 70000 becomes 4464. Tags not listed here throw InvalidOperationException.
    /// </summary>
    private void ConvertToUInt16(bool isChecked)
    {
	    var operand = PopValue();
	    ushort result;
	    switch (operand.azl())
	    {
		    case 0:
		    {
			    var pointer = ((IntPtrOperand)operand).GetPointer();
			    // A native pointer goes through int on 32-bit and through long on 64-bit. In
			    // checked mode a negative pointer fails at the unsigned step, so it throws instead
			    // of wrapping.
			    if (IntPtr.Size == 4)
			    {
				    if (isChecked)
				    {
					    result = checked((ushort)(int)pointer);
				    }
				    else
				    {
					    result = (ushort)(int)pointer;
				    }
			    }
			    else if (isChecked)
			    {
				    result = checked((ushort)(ulong)(long)pointer);
			    }
			    else
			    {
				    result = (ushort)(long)pointer;
			    }
			    break;
		    }
		    case 1:
		    {
			    var number = ((CountedItem)operand).cex();
			    if (isChecked)
			    {
				    // Going through uint makes a negative int such as -1 throw in checked mode,
				    // while the unchecked path turns -1 into 65535.
				    result = checked((ushort)(uint)number);
			    }
			    else
			    {
				    result = (ushort)number;
			    }
			    break;
		    }
		    case 8:
		    {
			    var number = ((FloatCell)operand).ccz();
			    if (isChecked)
			    {
				    result = checked((ushort)number);
			    }
			    else
			    {
				    result = (ushort)number;
			    }
			    break;
		    }
		    case 13:
		    {
			    var number = ((Int64Value)operand).Value();
			    if (isChecked)
			    {
				    // The checked cast to ulong rejects negative longs before the range check
				    // against ushort.
				    result = checked((ushort)(ulong)number);
			    }
			    else
			    {
				    result = (ushort)number;
			    }
			    break;
		    }
		    case 19:
		    {
			    if (isChecked)
			    {
				    result = checked((ushort)Convert.ToUInt64(((EnumHolder)operand).yr()));
			    }
			    else
			    {
				    result = (ushort)Convert.ToUInt64(((EnumHolder)operand).yr());
			    }
			    break;
		    }
		    case 20:
		    {
			    // An unsigned native int is read through uint or ulong to match the platform
			    // width, so the cast never sees a value that doesn't fit that width.
			    if (UIntPtr.Size == 4)
			    {
				    if (isChecked)
				    {
					    result = checked((ushort)(uint)(UIntPtr)((Cell2)operand).ahx());
				    }
				    else
				    {
					    result = (ushort)(uint)(UIntPtr)((Cell2)operand).ahx();
				    }
			    }
			    else if (isChecked)
			    {
				    result = checked((ushort)(ulong)(UIntPtr)((Cell2)operand).ahx());
			    }
			    else
			    {
				    result = (ushort)(ulong)(UIntPtr)((Cell2)operand).ahx();
			    }
			    break;
		    }
		    default:
			    throw new InvalidOperationException();
		}
	    // The ushort is widened to int, so the pushed CountedItem always lies in 0..65535.
	    this.PushValue((OperandBase)new CountedItem((int)result));
    }
    
    /// <summary>
    /// Builds a delegate that takes a target object and an object[] of arguments, calls method and
    /// returns the result boxed as object. The DynamicMethod is attached to Dispatcher2's module
    /// with visibility checks skipped. Each argument is unboxed or cast into a typed local. After
    /// the call, the by-ref locals are written back into the same array slots, so callers read out
    /// and ref results from the array they passed in.
    /// </summary>
    private static Invoker CreateInvoker(System.Reflection.MethodBase method, bool useVirtualCall) {
        var dynamicMethod = (System.Reflection.Emit.DynamicMethod)null;
        dynamicMethod = new System.Reflection.Emit.DynamicMethod(String.Empty, TypeHelpers.ObjectType, new Type[2] {TypeHelpers.ObjectType, ArgumentsArrayType}, typeof (Dispatcher2).Module, true);
        var il = dynamicMethod.GetILGenerator();
        var parameters = method.GetParameters();
        var parameterTypes = new Type[parameters.Length];
        for (var i = 0; i < parameters.Length; i++) {
            var parameterType = parameters[i].ParameterType;
            // A local can't have a by-ref type, so it holds the element type instead. The call
            // later passes that local's address.
            if (parameterType.IsByRef) {
                parameterType = parameterType.GetElementType();
            }
            parameterTypes[i] = parameterType;
        }
        var locals = new System.Reflection.Emit.LocalBuilder[parameterTypes.Length];
        if (locals.Length != 0) {
            // Locals are zero-initialised, so a by-ref local that the callee never writes still
            // copies back a default value.
            dynamicMethod.InitLocals = true;
        }
        for (var i = 0; i < parameterTypes.Length; i++) {
            locals[i] = il.DeclareLocal(parameterTypes[i]);
        }
        // For each index i the code loads args[i], converts it with EmitUnboxOrCast to the
        // parameter type and stores it in local i. The array must therefore have at least as many
        // elements as there are parameters.
        for (var i = 0; i < parameterTypes.Length; i++) {
            il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
            EmitLoadInt32(il, i);
            il.Emit(System.Reflection.Emit.OpCodes.Ldelem_Ref);
            EmitUnboxOrCast(il, parameterTypes[i]);
            il.Emit(System.Reflection.Emit.OpCodes.Stloc, locals[i]);
        }
        var hasByRef = false;
        for (var i = 0; i < parameterTypes.Length; i++) {
            if (parameters[i].ParameterType.IsByRef) {
                hasByRef = true;
            }
        }
        // The try block is opened only when a by-ref parameter exists, so that the copy-back in
        // the finally block also runs when the call throws.
        if (hasByRef) {
            il.BeginExceptionBlock();
        }
        // Constructors get no receiver here because Newobj creates the instance.
        if (!method.IsStatic && !method.IsConstructor) {
            il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
            var declaringType = method.DeclaringType;
            // A value-type receiver is unboxed to get a pointer into the boxed target, so changes
            // the method makes are visible in that box. A virtual call is also ruled out for it.
            if (declaringType.IsValueType) {
                il.Emit(System.Reflection.Emit.OpCodes.Unbox, declaringType);
                useVirtualCall = false;
            } else {
                bkg(il, declaringType);
            }
        }
        for (var i = 0; i < parameterTypes.Length; i++) {
            if (parameters[i].ParameterType.IsByRef) {
                // By-ref parameters receive the local's address, so writes by the callee land in
                // the local that the finally block copies back.
                il.Emit(System.Reflection.Emit.OpCodes.Ldloca_S, locals[i]);
            } else {
                il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
            }
        }
        if (method.IsConstructor) {
            // The new object goes through bjv with the declaring type, the same step that non-void
            // return values go through below.
            il.Emit(System.Reflection.Emit.OpCodes.Newobj, (System.Reflection.ConstructorInfo)method);
            bjv(il, method.DeclaringType);
        } else {
            var methodInfo = (System.Reflection.MethodInfo)method;
            if (!useVirtualCall || method.IsStatic) {
                il.EmitCall(System.Reflection.Emit.OpCodes.Call, methodInfo, null);
            } else {
                il.EmitCall(System.Reflection.Emit.OpCodes.Callvirt, methodInfo, null);
            }
            // A void method returns null to the caller of the delegate.
            if (methodInfo.ReturnType == VoidType) {
                il.Emit(System.Reflection.Emit.OpCodes.Ldnull);
            } else {
                bjv(il, methodInfo.ReturnType);
            }
        }
        // The result is parked in a local because IL requires an empty evaluation stack when
        // control leaves a protected region. It is reloaded after EndExceptionBlock.
        if (hasByRef) {
            var resultLocal = il.DeclareLocal(TypeHelpers.ObjectType);
            il.Emit(System.Reflection.Emit.OpCodes.Stloc, resultLocal);
            il.BeginFinallyBlock();
            // Each by-ref local is stored back into args[i]. Value types and types rooted in a
            // generic parameter are boxed first because Stelem_Ref needs an object reference; for
            // example, an int out parameter set to 5 leaves a boxed 5 in args[i].
            for (var i = 0; i < parameterTypes.Length; i++) {
                if (parameters[i].ParameterType.IsByRef) {
                    il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                    EmitLoadInt32(il, i);
                    il.Emit(System.Reflection.Emit.OpCodes.Ldloc, locals[i]);
                    if (locals[i].LocalType.IsValueType || TypeHelpers.GetRootElementType(locals[i].LocalType).IsGenericParameter) {
                        il.Emit(System.Reflection.Emit.OpCodes.Box, locals[i].LocalType);
                    }
                    il.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
                }
            }
            il.EndExceptionBlock();
            il.Emit(System.Reflection.Emit.OpCodes.Ldloc, resultLocal);
        }
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        // CreateDelegate throws if Invoker's signature doesn't match the two-parameter,
        // object-returning DynamicMethod built above.
        return (Invoker)dynamicMethod.CreateDelegate(typeof(Invoker));
    }
    /// <summary>
    /// Widens the byte operand to int before handing it to bjv.
    /// </summary>
    private static void LoadIntConstant(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.bjv((int)((ByteValue)operand).ByteValue2());
    }
    /// <summary>
    /// Unconditional branch: the target is only recorded as pending, and the loop that reads
    /// PendingAlignment acts on it.
    /// </summary>
    private static void ExecuteAlign(Dispatcher2 interpreter, OperandBase operand) {
        var target = ((UnsignedIntValue)operand).GetValue4();
        interpreter.SetPendingAlignment(target);
    }
    /// <summary>
    /// Returns the delegate for key, building it at most once per method at a time. A quick lookup
    /// under the DelegateCache lock handles hits. On a miss the method is registered in
    /// PendingCompilations, waiting while another thread holds it, and the cache is checked again
    /// before any building. PendingCompilations is keyed by the MethodBase, so keys for the same
    /// method that differ in eyp() also wait for each other.
    /// </summary>
    private static Invoker GetCachedInvoker(MethodKey key) {
        bool lockTaken;
        Dictionary<MethodKey, Invoker> cache = DelegateCache;
        lockTaken = false;
        Invoker invoker;
        try {
            Monitor.Enter((object)cache, ref lockTaken);
            DelegateCache.TryGetValue(key, out invoker);
        } finally {
            if (lockTaken) {
                Monitor.Exit((object)cache);
            }
        }
        if (invoker != null) {
            return invoker;
        }
        Dictionary<System.Reflection.MethodBase, object> pending;
        var method = key.brs();
        pending = PendingCompilations;
        lockTaken = false;
        try {
            Monitor.Enter(pending, ref lockTaken);
            // Monitor.Wait releases the lock while it waits. The loop checks again after waking
            // because PulseAll wakes every waiter and only one can claim the method.
            while (PendingCompilations.ContainsKey(method)) {
                Monitor.Wait((object)PendingCompilations);
            }
            PendingCompilations[method] = null;
        } finally {
            if (lockTaken) {
                Monitor.Exit((object)pending);
            }
        }
        try {
            cache = DelegateCache;
            lockTaken = false;
            try {
                Monitor.Enter((object)cache, ref lockTaken);
                // Another thread may have stored the delegate while this one was waiting, so the
                // cache is checked again before building.
                DelegateCache.TryGetValue(key, out invoker);
            } finally {
                if (lockTaken) {
                    Monitor.Exit((object)cache);
                }
            }
            if (invoker == null) {
                // The IL is generated outside both locks, so lookups and builds for other methods
                // are not blocked while this one compiles.
                invoker = CreateInvoker(method, key.eyp());
                cache = DelegateCache;
                lockTaken = false;
                try {
                    Monitor.Enter((object)cache, ref lockTaken);
                    DelegateCache[key] = invoker;
                } finally {
                    if (lockTaken) {
                        Monitor.Exit((object)cache);
                    }
                }
            }
            return invoker;
        } finally {
            Dictionary<System.Reflection.MethodBase, object> pendingLock = PendingCompilations;
            lockTaken = false;
            try {
                Monitor.Enter((object)pendingLock, ref lockTaken);
                PendingCompilations.Remove(method);
                Monitor.PulseAll((object)PendingCompilations);
            } finally {
                if (lockTaken) {
                    Monitor.Exit((object)pendingLock);
                }
            }
        }
    }
    private void DispatchOpcode()
    {
	    // LastPosition keeps the offset of the opcode itself, before Alignment moves past its 4
	    // bytes.
	    this.LastPosition = this.Alignment;
	    var opcode = this.BodyReader.ReadInt32();
	    this.Alignment += 4U;
	    Handlers.TryGetValue(opcode, out var slot);
	    slot.Info(this, this.ReadValue(this.BodyReader, slot.Kind));
    }
    /// <summary>
    /// Pops the value, the index and then the array, the reverse of the order they were pushed.
    /// Arrays of int and uint are written directly after converting the value. Arrays with an enum
    /// element type go to the instance overload with that element type, and every other element
    /// type goes to it with typeof(int).
    /// </summary>
    private static void StoreArrayElement(Dispatcher2 interpreter, OperandBase operand)
    {
	    var value = interpreter.PopValue().GetValue();
	    var index = interpreter.PopInt64();
	    var array = (Array)interpreter.PopValue().GetValue();
	    var elementType = array.GetType().GetElementType();
	    if (elementType == typeof(int))
	    {
		    var converted = OperandBase.azl(value, typeof(int));
		    ((int[])array)[index] = (int)converted.GetValue();
	    }
	    else if (elementType == typeof(uint))
	    {
		    var converted = OperandBase.azl(value, typeof(uint));
		    ((uint[])array)[index] = (uint)converted.GetValue();
	    }
	    else if (elementType.IsEnum)
	    {
		    interpreter.StoreArrayElement(elementType, value, index, array);
	    }
	    else
	    {
		    interpreter.StoreArrayElement(typeof(int), value, index, array);
	    }
    }
    /// <summary>
    /// Pops one operand and converts it to IntPtr according to its tag. Tags other than 1, 8, 13
    /// and 19 throw InvalidOperationException.
    /// </summary>
    private void ConvertToNativeInt(bool isChecked)
    {
	    var operand = this.PopValue();
	    var is32Bit = IntPtr.Size == 4;
	    IntPtr pointer;
	    switch (operand.azl())
	    {
		    case 1:
		    {
			    var number = ((CountedItem)operand).cex();
			    // Any int fits in a native int on both widths, so this path needs no checked
			    // variant.
			    pointer = new IntPtr(number);
			    break;
		    }
		    case 8:
		    {
			    var number = ((FloatCell)operand).ccz();
			    if (is32Bit)
			    {
				    if (isChecked)
				    {
					    pointer = new IntPtr(checked((int)number));
				    }
				    else
				    {
					    pointer = new IntPtr((int)number);
				    }
			    }
			    else if (isChecked)
			    {
				    pointer = new IntPtr(checked((long)number));
			    }
			    else
			    {
				    pointer = new IntPtr((long)number);
			    }
			    break;
		    }
		    case 13:
		    {
			    var number = ((Int64Value)operand).Value();
			    // On 32-bit the long is cast to int first, because the IntPtr(long) constructor
			    // throws there when the value doesn't fit. The unchecked path therefore keeps the
			    // low 32 bits, so 0x1_0000_0001 becomes 1, while the checked path throws.
			    if (is32Bit)
			    {
				    if (isChecked)
				    {
					    pointer = new IntPtr(checked((int)number));
				    }
				    else
				    {
					    pointer = new IntPtr((int)number);
				    }
			    }
			    else
			    {
				    pointer = new IntPtr(number);
			    }
			    break;
		    }
		    case 19:
		    {
			    if (isChecked)
			    {
				    // The value is read as ulong and then cast to long, so in checked mode
				    // anything above long.MaxValue throws OverflowException.
				    pointer = new IntPtr(checked((long)Convert.ToUInt64(((EnumHolder)operand).yr())));
			    }
			    else
			    {
				    pointer = new IntPtr((long)Convert.ToUInt64(((EnumHolder)operand).yr()));
			    }
			    break;
		    }
		    default:
			    throw new InvalidOperationException();
	    }
	    var result = new IntPtrOperand();
	    result.SetPointer(pointer);
	    this.PushValue((OperandBase)result);
    }

    private static void InvokeMethodToken(Dispatcher2 interpreter, OperandBase operand) {
	    // The method to call comes from the stack, not from the instruction operand.
	    var method = ((MethodHolder)interpreter.PopValue()).GetMethod();
	    interpreter.ExecuteCall(method, false);
    }
    private long ReadOffset() {
        // The absolute offset is the reader's stream position plus BaseOffset.
        var position = BodyReader.GetStream().__n303b969a9e95616b13c90a48();
        var offset = position + BaseOffset;
        return offset;
    }
    /// <summary>
    /// When the flag bit on MethodDef is set, the type from its token is resolved and its class
    /// constructor runs. RunClassConstructor runs a type's class constructor at most once, so
    /// repeated calls are harmless.
    /// </summary>
    private void RunStaticConstructor() {
        if (MethodDef.HasFlagBit2()) {
            var type = ResolveTypeToken(MethodDef.GetOffset(), false);
			if (type != null)
	        {
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
	        }
        }
    }
    private static string BuildErrorMessage(string typeName, string memberName) {
        var assemblyName = typeof (Dispatcher2).Assembly.FullName;
        // The message is built from resource strings around the type name and member name, then a
        // blank line and the assembly's full name.
        return ResourceStrings.azv(844093149) + typeName + ResourceStrings.azv(844093135) + memberName + ResourceStrings.azv(844093177) + Environment.NewLine+Environment.NewLine + ResourceStrings.azv(844093166) + assemblyName + ResourceStrings.azv(844093081);
    }
    private static void ExecuteCallOpcode(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.bkg(true, false);
    }
    /// <summary>
    /// Pops right first and then left, so for pushes 3 then 5 the test is 3 &lt; 5, which is true
    /// and records the branch target.
    /// </summary>
    private static void ExecuteConditionalAlign(Dispatcher2 interpreter, OperandBase operand) {
        var right = interpreter.PopValue();
        if (IsLessThan(interpreter.PopValue(), right)) {
            var target = ((UnsignedIntValue)operand).GetValue4();
            interpreter.SetPendingAlignment(target);
        }
    }
    /// <summary>
    /// Signed less-than across operand tags. An enum on either side is converted to match the other
    /// side's width, and an int on the right is widened to long when the left is long. Any
    /// comparison involving NaN gives false, and a left tag not listed here gives false.
    /// </summary>
    private static bool IsLessThan(OperandBase left, OperandBase right) {
        bool result = false;
        switch (left.azl()) {
            case 1:
                if (right.azl() == 19) {
                    return IsLessThan(left, (OperandBase)new CountedItem(System.Convert.ToInt32(((EnumHolder)right).yr())));
                }
                result = ((CountedItem)left).cex() < ((CountedItem)right).cex();
                break;
            case 8:
                result = ((FloatCell)left).ccz() < ((FloatCell)right).ccz();
                break;
            case 13:
                if (right.azl() == 19) {
                    return IsLessThan(left, (OperandBase)new Int64Value(System.Convert.ToInt64(((EnumHolder)right).yr())));
                }
                if (right.azl() == 1) {
                    return IsLessThan(left, (OperandBase)new Int64Value((long)((CountedItem)right).cex()));
                }
                result = ((Int64Value)left).Value() < ((Int64Value)right).Value();
                break;
            case 19:
                return IsLessThan((OperandBase)new Int64Value(System.Convert.ToInt64(((EnumHolder)left).yr())), right);
        }
        return result;
    }
    /// <summary>
    /// A null value passes any cast. The type from evh() takes precedence over the runtime type
    /// when present.
    /// </summary>
    private bool CanCastTo(OperandBase operand, Type targetType) {
        object value = operand.GetValue();
        if (value == null) {
            return true;
        }
        Type valueType = operand.evh() ?? value.GetType();
        if (valueType == targetType || targetType.IsAssignableFrom(valueType)) {
            return true;
        }
        if (!valueType.IsValueType && !targetType.IsValueType) {
            // For a COM object the cast succeeds when the object yields an interface pointer for
            // targetType. That pointer is released straight away because GetComInterfaceForObject
            // adds a reference.
            if (System.Runtime.InteropServices.Marshal.IsComObject(value)) {
                IntPtr comInterface = IntPtr.Zero;
                try {
                    comInterface = System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(value, targetType);
                } catch (ArgumentException) {
                } catch (InvalidCastException) {
                }
                if (comInterface != IntPtr.Zero) {
                    try {
                        System.Runtime.InteropServices.Marshal.Release(comInterface);
                    } catch {
                    }
                    return true;
                }
            } else if (IsTransparentProxy(value)) {
                return true;
            }
        }
        return false;
    }
    private void PushInt32(int value) {
        IntValue operand = new IntValue();
        operand.Number(value);
        PushValue((OperandBase)operand);
    }
    /// <summary>
    /// True only for a virtual method whose declaring type is a proper base of the type resolved
    /// from MethodDef's token. IsSubclassOf returns false when the two types are the same.
    /// </summary>
    private bool IsOverridableCall(System.Reflection.MethodBase method) {
        if (!(method.IsVirtual)) {
            return false;
        }
        if (!(ResolveTypeToken(MethodDef.GetOffset(), true).IsSubclassOf(method.DeclaringType))) {
            return false;
        }
        return true;
    }
    private static void ExecuteDispatch(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.ExecuteBoolOp(false);
    }
    /// <summary>
    /// A PendingValue is returned in place of the top of the stack whenever one is set.
    /// </summary>
    private OperandBase PeekValue() {
        var pending = PendingValue;
        if (pending != null) {
            return pending;
        }
        return evalStack.Peek();
    }
    /// <summary>
    /// Same pop order as the less-than branch: right is popped first, and the target is recorded
    /// when the two values are equal.
    /// </summary>
    private static void ExecuteEquals(Dispatcher2 interpreter, OperandBase operand) {
        var right = interpreter.PopValue();
        if (ValuesEqual(interpreter.PopValue(), right)) {
            var target = ((UnsignedIntValue)operand).GetValue4();
            interpreter.SetPendingAlignment(target);
        }
    }
    private static void PushByte(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.bjv((int)((UInt16Value)operand).Value2());
    }
    private void MarkTailCall() {
        IsDone = true;
    }
    private void SetPendingAlignment(uint alignment) {
        PendingAlignment = alignment;
    }
    private static void PushValue(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.PushValue(operand);
    }
    /// <summary>
    /// Pops right before left, so for pushes 7 then 3 the result is 7 % 3 = 1.
    /// </summary>
    private void ApplyArithmetic(bool isUnsigned) {
        OperandBase right = PopValue();
        OperandBase left = PopValue();
        PushValue(ComputeRemainder(left, right, isUnsigned));
    }
    private void ExecuteNextOp() {
        this.RunLoop(false);
    }
    private static void ExecuteLoadInt(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.PushInt322(7);
    }
    private static void ExecuteStoreOp(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.InvokeResolvedMethod(operand);
    }
    private static void ExecuteLoadOp(Dispatcher2 interpreter, OperandBase operand) {
        // Leaves the top value in place and pushes a Clone of it, so the two stack entries are
        // separate objects.
        var top = interpreter.PeekValue();
        interpreter.PushValue(top.Clone());
    }
    private static void ExecuteConvertUInt16(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.LoadLocalSlot(2);
    }
    /// <summary>
    /// Same narrowing as ConvertToUInt16 but to 32 bits. The pushed int reinterprets the bits, so
    /// 4294967295 is stored as -1.
    /// </summary>
    private void ConvertToUInt32(bool isChecked) {
        OperandBase operand = PopValue();
        uint result;
        switch (operand.azl()) {
            case 0:
            {
                var pointer = ((IntPtrOperand)operand).GetPointer();
                if (IntPtr.Size == 4) {
                    if (isChecked) {
                        result = checked((uint)(int)pointer);
                    } else {
                        result = (uint)(int)pointer;
                    }
                } else if (isChecked) {
                    result = checked((uint)(ulong)(long)pointer);
                } else {
                    result = (uint)(long)pointer;
                }
                break;
            }
            case 1:
            {
                var number = ((CountedItem)operand).cex();
                if (isChecked) {
                    result = checked((uint)number);
                } else {
                    result = (uint)number;
                }
                break;
            }
            case 8:
            {
                var number = ((FloatCell)operand).ccz();
                if (isChecked) {
                    result = checked((uint)number);
                } else {
                    result = (uint)number;
                }
                break;
            }
            case 13:
            {
                var number = ((Int64Value)operand).Value();
                if (isChecked) {
                    result = checked((uint)number);
                } else {
                    result = (uint)number;
                }
                break;
            }
            case 19:
            {
                if (isChecked) {
                    result = checked((uint)Convert.ToUInt64(((EnumHolder)operand).yr()));
                } else {
                    result = (uint)Convert.ToUInt64(((EnumHolder)operand).yr());
                }
                break;
            }
            case 20:
            {
                // A 32-bit UIntPtr always fits in uint, so this branch needs no checked variant.
                if (UIntPtr.Size == 4) {
                    result = (uint)(UIntPtr)((Cell2)operand).ahx();
                } else if (isChecked) {
                    result = checked((uint)(ulong)(UIntPtr)((Cell2)operand).ahx());
                } else {
                    result = (uint)(ulong)(UIntPtr)((Cell2)operand).ahx();
                }
                break;
            }
            default:
                throw new InvalidOperationException();
        }
        this.PushValue((OperandBase)new CountedItem((int)result));
    }

    private LayerInfo ReadArgumentInfo(BinaryStreamReader reader) {
        var info = new LayerInfo();
        info.axq(reader.ReadInt32());
        return info;
    }
    private static void PushTrue(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.bjv(1);
    }
    private static void ExecuteTypeOpcode(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.ExecuteLoadElementOfType(typeof (uint));
    }
    private static void PushBoolPair(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.CompareAndPush(true, false);
    }
    /// <summary>
    /// An Exception goes to RethrowException. ThrowObject receives thrown if that call returns or
    /// if thrown is not an Exception.
    /// </summary>
    private void HandleException(object thrown) {
        Exception exception = default;
        if (thrown is Exception) {
            exception = (Exception)thrown;
        }
        if (exception != null) {
            RethrowException(exception);
        }
        ThrowObject(thrown);
    }
    private static void ExecuteStaticInit(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.ExecuteAddOperation(false);
    }
    /// <summary>
    /// Bit 0x40000000 of the call-site flags is taken out as isFlagged and cleared before dispatch,
    /// so 0x40000005 gives isFlagged true and flags 5. Both generic-argument fields are restored in
    /// finally, so a throwing or nested call leaves the outer values intact.
    /// </summary>
    private void ExecuteCallSite(RangeSettings site) {
        StateRecord state = ReadObjectLocked(site.agj());
        var method = ResolveMethod(site.agj(), state);
        var flags = site.agi();
        var isFlagged = (flags & 1073741824) != 0;
        flags &= -1073741825;
        var savedClassTypeArgs = ClassTypeArgs;
        var savedMethodTypeArgs = MethodTypeArgs;
        try {
            // A constructor has no generic arguments of its own, so the field is set to null for
            // one.
            ClassTypeArgs = method is System.Reflection.ConstructorInfo ? null : method.GetGenericArguments();
            MethodTypeArgs = method.DeclaringType.GetGenericArguments();
            bkg(flags, ClassTypeArgs, MethodTypeArgs, isFlagged);
        } finally {
            ClassTypeArgs = savedClassTypeArgs;
            MethodTypeArgs = savedMethodTypeArgs;
        }
    }
    /// <summary>
    /// Turns a node into an operand by its tag. Tag 2 yields the node's stored state, tags 11 and
    /// 24 convert the typed value, tag 18 reads a field from the node's target object, and tag 23
    /// returns a local slot by index. Any other tag throws ArgumentOutOfRangeException.
    /// </summary>
    private OperandBase LoadOperand(ReadOnlyValueBase node) {
        switch (node.azl()) {
            case 2:
                return ((PageState)node).GetState();
            case 11:
            case 24:
            {
                var item = (TypedItem)node;
                return OperandBase.azl(item.GetValue2(), item.GetValueType());
            }
            case 18:
            {
                var fieldNode = (FieldValueNode)node;
                return OperandBase.azl(fieldNode.GetField().GetValue(fieldNode.GetValue8()), null);
            }
            case 23:
                return localSlots[((IntValue)node).Number()];
        }
        throw new System.ArgumentOutOfRangeException();
    }
    private static void PushDoubleType(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.StoreTypedValue(typeof (double));
    }
    /// <summary>
    /// Computes left % right after bringing both sides to a common width. The int-by-int case is
    /// done here, with signed mode giving -1 % 3 = -1 and unsigned mode treating -1 as 4294967295,
    /// which gives 0. Pairs involving long go to DivideOrRemainder, and enums are replaced by their
    /// value using the width of their underlying type. Integer division by zero throws
    /// DivideByZeroException.
    /// </summary>
    private static OperandBase ComputeRemainder(OperandBase left, OperandBase right, bool isUnsigned) {
        if (left.azl() == 1) {
            if (right.azl() == 1) {
                if (!isUnsigned) {
                    var divisor = ((CountedItem)right).cex();
                    var dividend = ((CountedItem)left).cex();
                    return new CountedItem(dividend % divisor);
                }
                var unsignedDivisor = (uint)((CountedItem)right).cex();
                var unsignedDividend = ((CountedItem)left).cex();
                return new CountedItem((int)((uint)unsignedDividend % unsignedDivisor));
            }
            if (right.azl() == 13) {
                return DivideOrRemainder((OperandBase)new Int64Value((long)((CountedItem)left).cex()), right, isUnsigned);
            }
            if (right.azl() == 19) {
                var underlyingType = System.Enum.GetUnderlyingType(right.GetValue().GetType());
                if (underlyingType == typeof (long) || underlyingType == typeof (ulong)) {
                    return DivideOrRemainder((OperandBase)new Int64Value((long)((CountedItem)left).cex()), (OperandBase)new Int64Value(System.Convert.ToInt64(right.GetValue())), isUnsigned);
                }
                return ComputeRemainder(left, (OperandBase)new CountedItem(System.Convert.ToInt32(right.GetValue())), isUnsigned);
            }
        }
        if (left.azl() == 13) {
            if (right.azl() == 13) {
                return DivideOrRemainder(left, right, isUnsigned);
            }
            if (right.azl() == 1) {
                return DivideOrRemainder(left, (OperandBase)new Int64Value((long)((CountedItem)right).cex()), isUnsigned);
            }
            if (right.azl() == 19) {
                var underlyingType = System.Enum.GetUnderlyingType(right.GetValue().GetType());
                if (underlyingType == typeof (long) || underlyingType == typeof (ulong)) {
                    return DivideOrRemainder(left, (OperandBase)new Int64Value(System.Convert.ToInt64(right.GetValue())), isUnsigned);
                }
                return DivideOrRemainder(left, (OperandBase)new CountedItem(System.Convert.ToInt32(right.GetValue())), isUnsigned);
            }
        }
        // The double remainder keeps the sign of the dividend and yields NaN for a zero divisor.
        if (left.azl() == 8 && right.azl() == 8) {
            FloatCell remainder = new FloatCell();
            remainder.ccz(((FloatCell)left).ccz() % ((FloatCell)right).ccz());
            return remainder;
        }
        if (left.azl() == 19) {
            var underlyingType = System.Enum.GetUnderlyingType(left.GetValue().GetType());
            if (underlyingType == typeof (long) || underlyingType == typeof (ulong)) {
                return ComputeRemainder((OperandBase)new Int64Value(System.Convert.ToInt64(left.GetValue())), right, isUnsigned);
            }
            return ComputeRemainder((OperandBase)new CountedItem(System.Convert.ToInt32(left.GetValue())), right, isUnsigned);
        }
        throw new InvalidOperationException();
    }
    /// <summary>
    /// Uses InvokeMethodBase when InterpreterOptions.IsSupported is false; otherwise uses
    /// InvokeMethod2, which also receives isVirtual.
    /// </summary>
    private static object InvokeMethod(System.Reflection.MethodBase method, object target, object[] arguments, bool isVirtual) {
        if (!InterpreterOptions.IsSupported) {
            return InvokeMethodBase(method, target, arguments);
        }
        return InvokeMethod2(method, target, arguments, isVirtual);
    }
    private static void ExecuteLoadField(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.ConvertToUnsignedByte(true);
    }
    private static void PushShortType(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.ConvertToType(typeof (short));
    }
    private TileInfo[] ReadArray(BinaryStreamReader reader) {
        // The element count is a 16-bit prefix. A negative count makes the array allocation throw
        // OverflowException.
        var items = new TileInfo[(int)reader.ReadInt16()];
        for (var i = 0; i < items.Length; i++) {
            items[i] = BuildArgument(reader);
        }
        return items;
    }
    private static void ExecuteBinaryPrefix(Dispatcher2 interpreter, OperandBase operand) {
        interpreter.bkg(false, false);
    }
    private static void ExecuteIntAccess(Dispatcher2 interpreter, OperandBase operand) {
        var value = (ByteValue)operand;
        interpreter.StoreLocal((int)value.ByteValue2());
    }
    /// <summary>
    /// Unsigned less-than with the same tag normalising as IsLessThan. Ints and longs compare as
    /// uint and ulong, so -1 &lt; 1 is false here. For doubles the result is true when either side
    /// is NaN, which matches unordered semantics.
    /// </summary>
    private static bool IsLessThanUnsigned(OperandBase left, OperandBase right) {
        bool result = false;
        switch (left.azl()) {
            case 1:
                if (right.azl() == 19) {
                    return IsLessThanUnsigned(left, (OperandBase)new CountedItem(System.Convert.ToInt32(((EnumHolder)right).yr())));
                }
                result = (uint)((CountedItem)left).cex() < (uint)((CountedItem)right).cex();
                break;
            case 8:
            {
                double leftValue = ((FloatCell)left).ccz();
                var rightValue = ((FloatCell)right).ccz();
                result = leftValue < rightValue || double.IsNaN(leftValue) || double.IsNaN(rightValue);
                break;
            }
            case 13:
                if (right.azl() == 19) {
                    return IsLessThanUnsigned(left, (OperandBase)new Int64Value(System.Convert.ToInt64(((EnumHolder)right).yr())));
                }
                if (right.azl() == 1) {
                    return IsLessThanUnsigned(left, (OperandBase)new Int64Value((long)((CountedItem)right).cex()));
                }
                result = (ulong)((Int64Value)left).Value() < (ulong)((Int64Value)right).Value();
                break;
            case 19:
                return IsLessThanUnsigned((OperandBase)new Int64Value(System.Convert.ToInt64(((EnumHolder)left).yr())), right);
        }
        return result;
    }
}
