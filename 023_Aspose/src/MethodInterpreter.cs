using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security;

internal sealed partial class MethodInterpreter
{
    private static Type EmptyNameType;
    private readonly ItemCatalog context;
    private object currentInstance;
    private uint codeSize;
    private static Type methodBaseType;
    private DispatchRule[] dispatchRules;
    private static Type appDomainType;
    private static readonly Dictionary<MethodBase, int> callCounts;
    private static Type delegateOwnerType;
    private Type targetType;
    private static Dictionary<int, CacheEntry> cachedEntries;
    private Type[] declaringTypeArgs;
    private ValueAdapter[] locsytaFenbles;
    private uint currentOffset;
    private static readonly Dictionary<int, object> resolvedTokens;
    private byte[] bufferBytes;
    private ValueAdapter lastOperand;
    private static Type runtimeHelpersType;
    private static readonly Dictionary<MethodBase, object> invokeCache;
    private bool finished;
    private object[] argumentValues;
    private Type[] methodTypeArgs;
    private static Type cachedType;
    private static object syncRoot;
    private static readonly Dictionary<MethodKey, MethodInvoker> callSiteCache;
    private ByteReader2 codeReader;
    private bool hasRootValue;
    private long baseOffset;
    private readonly Module module;
    private Stream codeStream;
    private Stack<FrameState> frameStack;
    private uint instructionPointer;
    private static Type voidType;
    private uint? pendingBranchTarget;
    private ByteReader2 activeReader;
    private CompileOptions context2;
    private ValueAdapter peekedOperand;
    private ValueAdapter[] argumentValues2;
    private readonly Stack<PendingCall> callStack = new Stack<PendingCall>();
    private readonly Stack<ValueAdapter> evalStack = new Stack<ValueAdapter>(16);

    public MethodInterpreter(ItemCatalog catalog, Module module)
    {
        this.context = catalog;
        this.module = module;
        this.EnsureCache();
    }

    public MethodInterpreter(ItemCatalog catalog) : this(catalog, typeof(MethodInterpreter).Module)
    {
    }

    static MethodInterpreter()
    {
        syncRoot = new object();
        callSiteCache = new Dictionary<MethodKey, MethodInvoker>(256);
        callCounts = new Dictionary<MethodBase, int>(256);
        invokeCache = new Dictionary<MethodBase, object>();
        resolvedTokens = new Dictionary<int, object>();
        EmptyNameType = typeof(InterpreterMarker);
        voidType = typeof(void);
        delegateOwnerType = typeof(object[]);
        cachedType = typeof(IntPtr);
        appDomainType = typeof(Assembly);
        methodBaseType = typeof(MethodBase);
        runtimeHelpersType = typeof(RuntimeHelpers);
    }

    private void ExecuteNextInstruction()
    {
        this.currentOffset = this.instructionPointer;
        // Every opcode is a fixed 4-byte integer. The pointer moves past it before the operand is
        // read, so operand readers advance it further, while currentOffset keeps the start of this
        // instruction for handler lookups.
        int code = this.activeReader.ReadInt32();
        this.instructionPointer += 4u;
        CacheEntry entry;
        cachedEntries.TryGetValue(code, out entry);
        // The operand is decoded by the entry's own operand code before the handler runs, so a
        // handler always receives an already-read operand, or the empty value for that code.
        entry.Handler.Invoke(this, this.ReadOperand(this.activeReader, entry.Code));
    }

    private static void HandleCompareEqualFlags(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.CompareWithFlags(true, false);
    }

    private static void HandlePushTypeConstant(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.StoreFieldOfType(TypeUtilities.ObjectType);
    }

    private static void HandleLoadFieldAddress(MethodInterpreter interpreter, ValueAdapter operand)
    {
        int token = ((Int32Value)operand).Value();
        FieldInfo field = interpreter.ResolveField(token);
        interpreter.Push(new FieldSlot(field, null));
    }

    private static void HandleUnsupportedOpcode(MethodInterpreter interpreter, ValueAdapter operand)
    {
        throw new NotSupportedException(ResourceStrings.GetString(-1405735569));
    }

    private static void HandleUnsupportedCall(MethodInterpreter interpreter, ValueAdapter operand)
    {
        throw new NotSupportedException(ResourceStrings.GetString(-1405736745));
    }

    private static void HandleReturn(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.ProcessScopeStack();
    }

    private static void HandleLoadIntZero(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadArgument(0);
    }

    private object InvokeMethodBody(object[] arguments, Type[] methodTypeArguments, Type[] declaringTypeArguments, object[] values)
    {
        this.RunTypeInitializer();
        // A null argument list becomes an empty array, so BuildArgumentValues and the by-ref
        // write-back below can index it without null checks.
        if (arguments == null)
        {
            arguments = EmptyArrays<object>.Items;
        }
        this.argumentValues = values;
        this.methodTypeArgs = methodTypeArguments;
        this.declaringTypeArgs = declaringTypeArguments;
        this.argumentValues2 = this.BuildArgumentValues(arguments);
        // Locals are rebuilt on every call, so no value survives between invocations of the same
        // body.
        this.locsytaFenbles = this.ReadTypeDescriptors();
        try
        {
            using (ILByteSource source = new ILByteSource(this.bufferBytes))
            {
                using (this.activeReader = new ByteReader2(source))
                {
                    // The code size is taken from the buffer that is being run. RunUntilFinished
                    // treats it as the end of the method.
                    this.codeSize = (uint)source.GetLength();
                    this.finished = false;
                    this.pendingBranchTarget = null;
                    this.currentOffset = 0u;
                    this.instructionPointer = 0u;
                    // The value stack and the cached operands are cleared before the first
                    // instruction, so nothing left from an earlier run or a thrown exception can
                    // be popped.
                    this.ResetExecutionState();
                    this.ThrowUnlessCheck();
                }
            }
            // The return type is resolved only after the reader is disposed. A value is popped
            // only when the method is not void and something is left to return, so an empty stack
            // yields null.
            Type returnType = this.ResolveTypeById(this.context2.ReturnTypeId(), false);
            if (returnType != voidType && this.HasPendingWork())
            {
                // The popped value is coerced to the declared return type, for example an Int32
                // slot holding 1 returned from a bool method.
                return ValueAdapter.Create(null, returnType).Resolve(this.Pop()).ToObject();
            }
            return null;
        }
        finally
        {
            for (int index = 0; index < this.context2.Parameters().Length; index++)
            {
                StateHolder parameter = this.context2.Parameters()[index];
                // Only enabled parameters are copied back. Their slot must hold a BoxedValue2, and
                // the stored type is a by-ref type, so GetElementType gives the type of the value
                // written into the caller's array.
                if (parameter.IsEnabled())
                {
                    BoxedValue2 boxed = (BoxedValue2)this.argumentValues2[index];
                    Type parameterType = this.ResolveTypeById(parameter.GetValue(), false);
                    arguments[index] = ValueAdapter.Create(null, parameterType.GetElementType()).Resolve(boxed.Value()).ToObject();
                }
            }
            // References are dropped so the argument and local objects of a finished call are not
            // kept alive by the interpreter.
            this.argumentValues = null;
            this.argumentValues2 = null;
            this.locsytaFenbles = null;
        }
    }

    private void ExecuteFromStream(Stream stream, string name)
    {
        this.InitializeReader(stream, 0L, name);
    }

    private void StoreArrayElement(Type type, object value, long index, Array array)
    {
        // The value is coerced to the element type before Array.SetValue, which would otherwise
        // reject, for example, an Int32 slot stored into a byte array.
        ValueAdapter element = ValueAdapter.Create(value, type);
        array.SetValue(element.ToObject(), index);
    }

    private void ApplyBooleanBinary(bool unsigned)
    {
        ValueAdapter right = this.Pop();
        ValueAdapter left = this.Pop();
        // The right operand is on top of the stack, so it is popped first, and left / right keeps
        // source order.
        this.Push(this.ApplyDivision(left, right, unsigned));
    }

    private static void HandleLoadConstant6(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.PushInt(6);
    }

    private static void HandleLoadConstant1(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadArgument(1);
    }

    private static void HandleConvertToFloat32(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter value = interpreter.Pop();
        float converted;
        // Value codes used throughout: 1 is a 32-bit integer, 13 a 64-bit integer, 19 an enum, 8 a
        // floating-point number, 0 a native int, 20 a native unsigned int, 7 an object reference.
        switch (value.Code())
        {
            case 1:
                // Rounding goes through float before widening back to double, so the result
                // carries only single precision. For example, 16777217 becomes 16777216.
                converted = ((Int32Value)value).Value();
                break;
            case 13:
                converted = ((Int64Value)value).Value();
                break;
            case 19:
                // Enums go through ToUInt64, which throws OverflowException for a negative enum
                // value.
                converted = (float)Convert.ToUInt64(((EnumValue)value).Value());
                break;
            case 8:
                converted = (float)((DoubleValue)value).Value();
                break;
            default:
                throw new InvalidOperationException();
        }
        DoubleValue result = new DoubleValue();
        result.SetValue((double)converted);
        interpreter.Push(result);
    }

    private void CompareWithFlags(bool checkOverflow, bool unsigned)
    {
        ValueAdapter right = this.Pop();
        ValueAdapter left = this.Pop();
        this.Push(AddValues(left, right, checkOverflow, unsigned));
    }

    private ValueAdapter PeekOperand()
    {
        // An operand peeked without popping takes priority over the real stack top.
        return this.peekedOperand ?? this.evalStack.Peek();
    }

    private CompileOptions ReadMethodHeader(ByteReader2 reader)
    {
        // The header fields are read in a fixed order: bodies, locals, return type id, a flags
        // byte, a token, and then the init-locals flag. Changing the order misreads everything
        // that follows.
        CompileOptions header = new CompileOptions();
        header.SetMethodBodies(this.ReadMethodBodies(reader));
        header.SetLocals(this.ReadLocsytaFenbleInfos(reader));
        header.SetReturnTypeId(reader.ReadInt32());
        header.SetFlags(reader.ReadByte());
        header.SetToken(reader.ReadInt32());
        header.SetInitLocals(reader.ReadBoolean());
        return header;
    }

    private static ValueAdapter DivideValues(ValueAdapter left, ValueAdapter right, bool unsigned)
    {
        // Integer division by zero throws DivideByZeroException. In the signed path, long.MinValue
        // / -1 throws OverflowException.
        if (!unsigned)
        {
            return new Int64Value(((Int64Value)left).Value() / ((Int64Value)right).Value());
        }
        // The unsigned path reinterprets the bits, so -1 / 2 gives 0x7FFFFFFFFFFFFFFF rather than
        // 0.
        ulong dividend = (ulong)((Int64Value)left).Value();
        ulong divisor = (ulong)((Int64Value)right).Value();
        return new Int64Value((long)(dividend / divisor));
    }

    private static void HandleLoadConstant3(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadArgument(3);
    }

    private ItemRef2[] ReadLocsytaFenbleInfos(ByteReader2 reader)
    {
        // The count is read first and then that many 4-byte type ids follow. A count of zero gives
        // an empty array.
        ItemRef2[] locals = new ItemRef2[(int)reader.ReadLength()];
        for (int i = 0; i < locals.Length; i++)
        {
            locals[i] = this.ReadLocsytaFenbleInfo(reader);
        }
        return locals;
    }

    private static void HandleThrowOperation(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.StoreIndirect();
    }

    private static void HandleConvertToDouble(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter value = interpreter.Pop();
        double converted;
        switch (value.Code())
        {
            case 1:
                converted = ((Int32Value)value).Value();
                break;
            case 13:
                converted = ((Int64Value)value).Value();
                break;
            case 19:
                converted = Convert.ToUInt64(((EnumValue)value).Value());
                break;
            case 8:
                converted = ((DoubleValue)value).Value();
                break;
            default:
                throw new InvalidOperationException();
        }
        DoubleValue result = new DoubleValue();
        result.SetValue(converted);
        interpreter.Push(result);
    }

    private static void HandleLoadConstant8(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.PushInt(8);
    }

    private static void HandleLoadTypeLong(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadElement(typeof(long));
    }

    private static void HandleLoadIndexedInt(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ByteValue index = (ByteValue)operand;
        interpreter.StoreLocal((int)index.Value());
    }

    private void ResetExecutionState()
    {
        this.peekedOperand = null;
        this.lastOperand = null;
        this.evalStack.Clear();
    }

    private static void HandleCheckFiniteFloat(MethodInterpreter interpreter, ValueAdapter operand)
    {
        DoubleValue value = (DoubleValue)interpreter.Pop();
        if (double.IsNaN(value.Value()) || double.IsInfinity(value.Value()))
        {
            throw new OverflowException(ResourceStrings.GetString(-1405736664));
        }
        interpreter.Push(value);
    }

    private void RunUntilFinished(bool nested)
    {
        // The end is captured once. Execution stops when the pointer reaches or passes it without
        // a pending branch.
        uint end = this.codeSize;
        while (true)
        {
            try
            {
                while (!this.finished)
                {
                    // A pending branch is applied before the end check, so a jump taken by the
                    // last instruction still lands on its target.
                    if (this.pendingBranchTarget.HasValue)
                    {
                        this.instructionPointer = this.pendingBranchTarget.Value;
                        // The reader is repositioned to match, because instructions are read
                        // sequentially from the stream.
                        this.SetStackPointer((long)this.instructionPointer);
                        this.pendingBranchTarget = null;
                    }
                    else if (this.instructionPointer >= end)
                    {
                        break;
                    }
                    this.ExecuteNextInstruction();
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the handler table. The outer call then resumes once in
                // nested mode, where further exceptions loop back here instead of adding recursion
                // depth.
                this.DispatchHandlers(ex, 0u);
                if (!nested)
                {
                    this.RunUntilFinished(true);
                    break;
                }
                continue;
            }
            break;
        }
    }

    private static void HandleCompareValues(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter right = interpreter.Pop();
        ValueAdapter left = interpreter.Pop();
        interpreter.Push(interpreter.CompareValues(left, right));
    }

    private static void EmptyArrayCache(MethodInterpreter interpreter, ValueAdapter operand)
    {
        // The instance is required here, and a missing one fails instead of pushing null.
        if (interpreter.currentInstance == null)
        {
            throw new InvalidOperationException();
        }
        interpreter.PushObject(interpreter.currentInstance);
    }

    private static void HandleLoadIndexedOperand(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadArgument((int)((ByteValue)operand).Value());
    }

    private ValueAdapter ApplyDivision(ValueAdapter left, ValueAdapter right, bool unsigned)
    {
        // Enum operands are reduced to Int32 or Int64 by their underlying type. Mixed Int32 and
        // Int64 pairs are widened to Int64 before dividing.
        if (left.Code() == 1)
        {
            if (right.Code() == 1)
            {
                if (!unsigned)
                {
                    return new Int32Value(((Int32Value)left).Value() / ((Int32Value)right).Value());
                }
                // The unsigned 32-bit path reinterprets the bits, so -2 / 2 gives 0x7FFFFFFF.
                uint dividend = (uint)((Int32Value)left).Value();
                uint divisor = (uint)((Int32Value)right).Value();
                return new Int32Value((int)(dividend / divisor));
            }
            if (right.Code() == 13)
            {
                return DivideValues(new Int64Value((long)((Int32Value)left).Value()), right, unsigned);
            }
            if (right.Code() == 19)
            {
                // Enums with a 64-bit underlying type are divided as Int64, and all others as
                // Int32. For example, an enum with a long value of 1 paired with Int32 8 uses
                // 64-bit division.
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
                {
                    return DivideValues(new Int64Value((long)((Int32Value)left).Value()), new Int64Value(Convert.ToInt64(right.ToObject())), unsigned);
                }
                return this.ApplyDivision(left, new Int32Value(Convert.ToInt32(right.ToObject())), unsigned);
            }
        }
        if (left.Code() == 13)
        {
            if (right.Code() == 13)
            {
                return DivideValues(left, right, unsigned);
            }
            if (right.Code() == 1)
            {
                return DivideValues(left, new Int64Value((long)((Int32Value)right).Value()), unsigned);
            }
            if (right.Code() == 19)
            {
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
                {
                    return DivideValues(left, new Int64Value(Convert.ToInt64(right.ToObject())), unsigned);
                }
                return DivideValues(left, new Int64Value(Convert.ToInt32(right.ToObject())), unsigned);
            }
        }
        if (left.Code() == 8 && right.Code() == 8)
        {
            DoubleValue result = new DoubleValue();
            // Floating-point division does not throw. x / 0.0 gives infinity or NaN.
            result.SetValue(((DoubleValue)left).Value() / ((DoubleValue)right).Value());
            return result;
        }
        if (left.Code() == 19)
        {
            Type underlyingType = Enum.GetUnderlyingType(left.ToObject().GetType());
            if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
            {
                return this.ApplyDivision(new Int64Value(Convert.ToInt64(left.ToObject())), right, unsigned);
            }
            return this.ApplyDivision(new Int32Value(Convert.ToInt32(left.ToObject())), right, unsigned);
        }
        throw new InvalidOperationException();
    }

    private void CheckMemberSecurity(MemberInfo member)
    {
        // The attribute check runs only when ShouldSkipCheck reports true and the running method
        // is not itself critical.
        if (this.ShouldSkipCheck() && !this.context2.IsCritical())
        {
            bool critical = false;
            bool decided = false;
            Assembly coreAssembly = typeof(SecurityCriticalAttribute).Assembly;
            // The walk goes outward from the member through its declaring types. The nearest
            // member carrying either recognized attribute decides, so an inner attribute overrides
            // an outer one.
            for (MemberInfo current = member; current != null && !decided; current = current.DeclaringType)
            {
                foreach (object attribute in current.GetCustomAttributes(false))
                {
                    Type attributeType = attribute.GetType();
                    // Only attributes defined in the core library's assembly count, so a user type
                    // with the same full name is ignored.
                    if (attributeType.Assembly == coreAssembly)
                    {
                        string fullName = attributeType.FullName;
                        if (ResourceStrings.GetString(-1405736840).Equals(fullName, StringComparison.Ordinal))
                        {
                            critical = true;
                            decided = true;
                            break;
                        }
                        if (ResourceStrings.GetString(-1405736536).Equals(fullName, StringComparison.Ordinal))
                        {
                            decided = true;
                            break;
                        }
                    }
                }
            }
            if (critical)
            {
                // The exception type depends on the member kind: method, field or type. Any other
                // member kind falls back to SecurityException.
                if (member is MethodBase)
                {
                    string methodName = FormatMethodSignature((MethodBase)member);
                    throw MakeAccessException(this.BuildSignatureName(this.context2), methodName);
                }
                if (member is FieldInfo)
                {
                    string fieldName = string.Concat(member.DeclaringType.FullName, ResourceStrings.GetString(-1405736708), member.Name);
                    throw CreateFieldAccessException(this.BuildSignatureName(this.context2), fieldName);
                }
                if (member is Type)
                {
                    string typeName = ((Type)member).FullName;
                    throw CreateTypeLoadException(this.BuildSignatureName(this.context2), typeName);
                }
                throw new SecurityException(ResourceStrings.GetString(-1405736476));
            }
        }
    }

    private static void HandleEndFinally(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.StoreIndirect();
    }

    private static void HandleCompareUnsignedFalse(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.SubtractOverflow(false, false);
    }

    private static void HandleBranchIfZero(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.ConvertFromNative(false);
    }

    private static void HandlePopAndPush(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter value = interpreter.Pop();
        interpreter.PushObject(value.ToObject());
    }

    private static void HandleLoadOperand(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.InvokeFieldOrMethod(operand);
    }

    private static void HandleLoadInt16(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadIndirect(typeof(short));
    }

    private static void HandleUnsupportedLoad(MethodInterpreter interpreter, ValueAdapter operand)
    {
        throw new NotSupportedException(ResourceStrings.GetString(-1405736263));
    }

    private static bool CompareOperandsEqual(ValueAdapter left, ValueAdapter right)
    {
        bool result = false;
        switch (left.Code())
        {
            case 1:
                if (right.Code() == 19)
                {
                    // An enum is compared through its Int64 value, so Int32 3 equals an enum whose
                    // value is 3.
                    result = ((Int32Value)left).Value() == Convert.ToInt64(((EnumValue)right).Value());
                }
                else if (right.Code() == 7 && right.ToObject() == null)
                {
                    // A null reference compared with an integer counts as equal only when the
                    // integer is 0.
                    result = ((Int32Value)left).Value() == 0;
                }
                else
                {
                    result = ((Int32Value)left).Value() == ((Int32Value)right).Value();
                }
                break;
            case 13:
                if (right.Code() == 19)
                {
                    result = ((Int64Value)left).Value() == Convert.ToInt64(((EnumValue)right).Value());
                }
                else if (right.Code() == 7 && right.ToObject() == null)
                {
                    result = ((Int64Value)left).Value() == 0L;
                }
                else
                {
                    result = ((Int64Value)left).Value() == ((Int64Value)right).Value();
                }
                break;
            case 0:
                if (right.Code() == 7 && right.ToObject() == null)
                {
                    result = ((NativeIntValue)left).Value() == IntPtr.Zero;
                }
                else if (right.Code() == 1)
                {
                    result = ((NativeIntValue)left).Value() == new IntPtr(((Int32Value)right).Value());
                }
                else if (right.Code() == 13)
                {
                    result = ((NativeIntValue)left).Value() == new IntPtr(((Int64Value)right).Value());
                }
                else
                {
                    result = ((NativeIntValue)left).Value() == ((NativeIntValue)right).Value();
                }
                break;
            case 20:
                if (right.Code() == 7 && right.ToObject() == null)
                {
                    result = ((NativeUIntValue)left).Value() == UIntPtr.Zero;
                }
                else if (right.Code() == 1)
                {
                    result = ((NativeUIntValue)left).Value() == new UIntPtr((uint)((Int32Value)right).Value());
                }
                else if (right.Code() == 13)
                {
                    result = ((NativeUIntValue)left).Value() == new UIntPtr((ulong)((Int64Value)right).Value());
                }
                else
                {
                    result = ((NativeUIntValue)left).Value() == ((NativeUIntValue)right).Value();
                }
                break;
            case 7:
                result = left.ToObject() == right.ToObject();
                break;
            case 25:
                if (right.Code() == 7 && right.ToObject() == null)
                {
                    // A boxed value never equals a null reference, even when its payload is null.
                    result = false;
                }
                else
                {
                    result = ((BoxedValue)left).Value() == ((BoxedValue)right).Value();
                }
                break;
            case 19:
                {
                    EnumValue enumValue = (EnumValue)left;
                    if (right.Code() == 19)
                    {
                        // Two enums are compared by numeric value only, so different enum types
                        // with equal values are equal.
                        result = Convert.ToInt64(enumValue.Value()) == Convert.ToInt64(((EnumValue)right).Value());
                    }
                    else if (enumValue.Value() == null)
                    {
                        result = right.ToObject() == null;
                    }
                    else if (right.ToObject() != null)
                    {
                        result = Convert.ToInt64(enumValue.Value()) == Convert.ToInt64(right.ToObject());
                    }
                    break;
                }
            case 8:
                {
                    double first = ((DoubleValue)left).Value();
                    double second = ((DoubleValue)right).Value();
                    // NaN is never equal to anything, itself included, which matches IEEE
                    // comparison.
                    if (double.IsNaN(first) || double.IsNaN(second))
                    {
                        result = false;
                    }
                    else
                    {
                        result = first.Equals(second);
                    }
                    break;
                }
            case 11:
            case 24:
                {
                    ArrayBase first = (ArrayBase)left;
                    ArrayBase second = (ArrayBase)right;
                    result = first.ContentEquals(second);
                    break;
                }
            case 18:
                {
                    FieldSlot first = (FieldSlot)left;
                    FieldSlot second = (FieldSlot)right;
                    result = first.Target() == second.Target() && first.GetFieldInfo() == second.GetFieldInfo();
                    break;
                }
            case 23:
                {
                    ArgumentTarget first = (ArgumentTarget)left;
                    ArgumentTarget second = (ArgumentTarget)right;
                    result = first.Value() == second.Value();
                    break;
                }
            case 2:
                {
                    BoxedValue2 first = (BoxedValue2)left;
                    BoxedValue2 second = (BoxedValue2)right;
                    // Boxed slots compare by their contents, recursively.
                    result = CompareOperandsEqual(first.Value(), second.Value());
                    break;
                }
            default:
                result = left.ToObject() == right.ToObject();
                break;
        }
        return result;
    }

    private static bool CompareOperandsLessThan(ValueAdapter left, ValueAdapter right)
    {
        bool result = false;
        switch (left.Code())
        {
            case 1:
                if (right.Code() == 19)
                {
                    return CompareOperandsLessThan(left, new Int32Value(Convert.ToInt32(((EnumValue)right).Value())));
                }
                // The integer comparison is unsigned. -1 < 1 is false because -1 is read as
                // 0xFFFFFFFF.
                result = (uint)((Int32Value)left).Value() < (uint)((Int32Value)right).Value();
                break;
            case 13:
                if (right.Code() == 19)
                {
                    return CompareOperandsLessThan(left, new Int64Value(Convert.ToInt64(((EnumValue)right).Value())));
                }
                if (right.Code() == 1)
                {
                    return CompareOperandsLessThan(left, new Int64Value((long)((Int32Value)right).Value()));
                }
                result = (ulong)((Int64Value)left).Value() < (ulong)((Int64Value)right).Value();
                break;
            case 19:
                return CompareOperandsLessThan(new Int64Value(Convert.ToInt64(((EnumValue)left).Value())), right);
            case 8:
                {
                    double first = ((DoubleValue)left).Value();
                    double second = ((DoubleValue)right).Value();
                    // Unordered operands count as less-than, so any NaN gives true.
                    result = first < second || double.IsNaN(first) || double.IsNaN(second);
                    break;
                }
        }
        return result;
    }

    private void CheckMethodSecurity(CompileOptions target)
    {
        // A call is refused only when the checking conditions hold, the caller is not critical,
        // and the target is critical without also being safe-critical.
        if (this.ShouldSkipCheck() && !this.context2.IsCritical() && target.IsCritical() && !target.IsSafeCritical())
        {
            string targetName = this.BuildSignatureName(target);
            throw MakeAccessException(this.BuildSignatureName(this.context2), targetName);
        }
    }

    private static void HandleConvertToUInt64(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter value = interpreter.Pop();
        ulong converted;
        switch (value.Code())
        {
            case 0:
                // On 32-bit processes the native int is zero-extended through uint, so IntPtr -1
                // becomes 4294967295.
                if (IntPtr.Size == 4)
                {
                    converted = (uint)(int)((NativeIntValue)value).Value();
                }
                else
                {
                    converted = (ulong)(long)((NativeIntValue)value).Value();
                }
                break;
            case 1:
                converted = (uint)((Int32Value)value).Value();
                break;
            case 8:
                // A checked cast from double throws OverflowException for negative values, NaN, or
                // values of 2^64 and above.
                converted = checked((ulong)((DoubleValue)value).Value());
                break;
            case 13:
                converted = (ulong)((Int64Value)value).Value();
                break;
            case 19:
                converted = Convert.ToUInt64(((EnumValue)value).Value());
                break;
            default:
                throw new InvalidOperationException();
        }
        // The bits are kept in an Int64 slot. ulong.MaxValue is stored as -1.
        interpreter.Push(new Int64Value((long)converted));
    }

    private static bool AlwaysFalse()
    {
        return false;
    }

    private static void HandleLoadLocalIndex(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadLocalAddress((int)((UShortValue)operand).Value());
    }

    private static void HandleBinarySignedOperation(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.ApplyBooleanBinary(true);
    }

    private static void HandleUnsupportedStore(MethodInterpreter interpreter, ValueAdapter operand)
    {
        throw new NotSupportedException(ResourceStrings.GetString(-1405736193));
    }

    private static void HandleLoadTypeByte(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadElement(typeof(byte));
    }

    private void PushInt(int value)
    {
        this.Push(new Int32Value(value));
    }

    private static void HandleLoadConstant2(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.PushInt(2);
    }

    /// <summary>
    /// A cast to object is skipped because every reference already satisfies it.
    /// </summary>
    private static void EmitCastClass(ILGenerator generator, Type type)
    {
        if (type == TypeUtilities.ObjectType)
        {
            return;
        }
        generator.Emit(OpCodes.Castclass, type);
    }

    private static void HandleBoxOperation(MethodInterpreter interpreter, ValueAdapter operand)
    {
        int typeId = ((Int32Value)operand).Value();
        Type type = interpreter.ResolveTypeById(typeId, true);
        ValueAdapter boxed = ValueAdapter.Create(interpreter.Pop().ToObject(), type);
        interpreter.Push(boxed);
    }

    private static void HandleLoadUInt16(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadIndirect(typeof(ushort));
    }

    private static void HandleLoadDouble(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadIndirect(typeof(double));
    }

    private static void HandlePop(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.Pop();
    }

    private static OperandInfo ReadBlobDescriptor(MethodInterpreter interpreter)
    {
        ValueAdapter offsetValue = interpreter.Pop();
        ValueAdapter dataValue = interpreter.Pop();
        ValueAdapter indexValue = interpreter.Pop();
        // The three popped values are offset, then data, then index, top first. The offset must be
        // Int64 and the index Int32, or the call fails.
        if (offsetValue.Code() != 13)
        {
            throw new InvalidOperationException();
        }
        long offset = ((Int64Value)offsetValue).Value();
        switch (dataValue.Code())
        {
            case 7:
            case 9:
                {
                    // Only reference-typed data (codes 7 and 9) is accepted, and it is serialized
                    // to bytes before being stored.
                    byte[] data = BlockEncryption.Serialize(dataValue.ToObject());
                    if (indexValue.Code() != 1)
                    {
                        throw new InvalidOperationException();
                    }
                    int index = ((Int32Value)indexValue).Value();
                    OperandInfo info = new OperandInfo();
                    info.SetIndex(index);
                    info.SetData(data);
                    info.SetOffset(offset);
                    return info;
                }
        }
        throw new InvalidOperationException();
    }

    private static void HandleLoadField(MethodInterpreter interpreter, ValueAdapter operand)
    {
        int token = ((Int32Value)operand).Value();
        FieldInfo field = interpreter.ResolveField(token);
        ValueAdapter target = interpreter.Pop();
        UnsupportedValueBase reference = target as UnsupportedValueBase;
        if (reference != null)
        {
            // A reference slot is first dereferenced to the value it points at.
            target = interpreter.LoadTarget(reference);
        }
        object instance = target.ToObject();
        if (instance == null)
        {
            throw new NullReferenceException();
        }
        interpreter.Push(ValueAdapter.Create(field.GetValue(instance), field.FieldType));
    }

    private static void HandleConvertToUInt16(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter value = interpreter.Pop();
        ushort converted;
        switch (value.Code())
        {
            case 0:
                if (IntPtr.Size == 4)
                {
                    // Checked conversions throw OverflowException outside 0..65535. Int32 -1 is
                    // read as 4294967295 and throws instead of wrapping.
                    converted = checked((ushort)(uint)(int)((NativeIntValue)value).Value());
                }
                else
                {
                    converted = checked((ushort)(ulong)(long)((NativeIntValue)value).Value());
                }
                break;
            case 1:
                converted = checked((ushort)(uint)((Int32Value)value).Value());
                break;
            case 8:
                converted = checked((ushort)((DoubleValue)value).Value());
                break;
            case 13:
                converted = checked((ushort)(ulong)((Int64Value)value).Value());
                break;
            case 19:
                converted = checked((ushort)Convert.ToUInt64(((EnumValue)value).Value()));
                break;
            default:
                throw new InvalidOperationException();
        }
        // Small integers are widened to Int32 on the stack, so the ushort result is pushed as
        // Int32.
        interpreter.Push(new Int32Value((int)converted));
    }

    private static void HandleLoadSByte(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.LoadIndirect(typeof(sbyte));
    }

    private static DispatchRule ReadExceptionClause(ByteReader2 reader)
    {
        DispatchRule rule = new DispatchRule();
        // The clause layout is one byte for the kind followed by five 4-byte fields, 21 bytes in
        // all.
        rule.SetKind((int)reader.ReadByte());
        rule.SetCatchTypeId(reader.ReadInt32());
        rule.SetTryStart(reader.ReadUInt32());
        rule.SetTryLength(reader.ReadUInt32());
        rule.SetHandlerStart(reader.ReadUInt32());
        rule.SetHandlerLength(reader.ReadUInt32());
        return rule;
    }

    private static void HandleConditionalBranch(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter right = interpreter.Pop();
        ValueAdapter left = interpreter.Pop();
        bool branch;
        // Floating-point operands use a separate comparison so that NaN handling is kept apart
        // from the integer path.
        if (left.Code() == 8)
        {
            branch = !IsGreaterThan(left, right);
        }
        else
        {
            branch = !IsGreater(left, right);
        }
        if (branch)
        {
            uint target = ((UInt32Value)operand).Value();
            // The branch is only recorded here. The run loop applies it before the next
            // instruction.
            interpreter.SetPendingUInt(target);
        }
    }

    private object ResolveMetadataToken(int token)
    {
        // The token type is the top byte as defined by ECMA-335: 0x01, 0x02 and 0x1B are type
        // tables, 0x04 is Field, 0x06 and 0x2B are method tables.
        int tokenType = MetadataTokenHelper.GetTokenType(token);
        ModuleHandle handle;
        object resolved;
        switch (tokenType)
        {
            case 16777216:
            case 33554432:
            case 452984832:
                handle = this.module.ModuleHandle;
                resolved = handle.ResolveTypeHandle(token);
                break;
            case 67108864:
                handle = this.module.ModuleHandle;
                resolved = handle.ResolveFieldHandle(token);
                break;
            case 100663296:
            case 721420288:
                handle = this.module.ModuleHandle;
                resolved = handle.ResolveMethodHandle(token);
                break;
            // 0x0A MemberRef tokens may name either a field or a method, so a field lookup is
            // tried first and a method lookup second. Only when both fail is
            // InvalidOperationException thrown.
            case 167772160:
                try
                {
                    handle = this.module.ModuleHandle;
                    resolved = handle.ResolveFieldHandle(token);
                }
                catch
                {
                    try
                    {
                        handle = this.module.ModuleHandle;
                        resolved = handle.ResolveMethodHandle(token);
                    }
                    catch
                    {
                        throw new InvalidOperationException();
                    }
                }
                break;
            default:
                throw new InvalidOperationException();
        }
        return resolved;
    }

    private static void HandleStoreField(MethodInterpreter interpreter, ValueAdapter operand)
    {
        int token = ((Int32Value)operand).Value();
        FieldInfo field = interpreter.ResolveField(token);
        ValueAdapter value = interpreter.Pop();
        ValueAdapter target = interpreter.Pop();
        UnsupportedValueBase reference = target as UnsupportedValueBase;
        object instance;
        if (reference != null)
        {
            instance = interpreter.LoadTarget(reference).ToObject();
        }
        else
        {
            instance = target.ToObject();
        }
        if (instance == null)
        {
            throw new NullReferenceException();
        }
        // The value is coerced to the field type first, for example an Int32 slot holding 1 stored
        // into a bool field.
        ValueAdapter converted = ValueAdapter.Create(value.ToObject(), field.FieldType);
        field.SetValue(instance, converted.ToObject());
        // SetValue on a boxed struct changes only the box, so the updated box is written back
        // through the reference. Without this, stores into struct fields would be lost.
        if (reference != null && instance != null && instance.GetType().IsValueType)
        {
            interpreter.StoreTarget(reference, ValueAdapter.Create(instance, null));
        }
    }

    private static void HandleConvertToByte(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter value = interpreter.Pop();
        byte converted;
        switch (value.Code())
        {
            case 0:
                if (IntPtr.Size == 4)
                {
                    converted = checked((byte)(uint)(int)((NativeIntValue)value).Value());
                }
                else
                {
                    converted = checked((byte)(ulong)(long)((NativeIntValue)value).Value());
                }
                break;
            case 1:
                // Values outside 0..255 throw. Int32 300 overflows, and -1 is read as 4294967295.
                converted = checked((byte)(uint)((Int32Value)value).Value());
                break;
            case 8:
                converted = checked((byte)((DoubleValue)value).Value());
                break;
            case 13:
                converted = checked((byte)(ulong)((Int64Value)value).Value());
                break;
            case 19:
                converted = checked((byte)Convert.ToUInt64(((EnumValue)value).Value()));
                break;
            default:
                throw new InvalidOperationException();
        }
        interpreter.Push(new Int32Value((int)converted));
    }

    private static void HandleCompareEqualResult(MethodInterpreter interpreter, ValueAdapter operand)
    {
        ValueAdapter right = interpreter.Pop();
        ValueAdapter left = interpreter.Pop();
        Int32Value result = new Int32Value();
        // The comparison result is pushed as an Int32 of 1 or 0, not as a bool.
        result.SetValue(CompareOperandsEqual(left, right) ? 1 : 0);
        interpreter.Push(result);
    }

    private static void HandlePushMinusOne(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.PushInt(-1);
    }

    private ItemRef2 ReadLocsytaFenbleInfo(ByteReader2 reader)
    {
        ItemRef2 local = new ItemRef2();
        local.SetTypeId(reader.ReadInt32());
        return local;
    }

    private static void HandleLoadBoolFalse(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.ConvToUInt32(false);
    }

    private static ValueAdapter MultiplyValues(ValueAdapter left, ValueAdapter right, bool checkOverflow, bool unsigned)
    {
        if (left.Code() == 1)
        {
            if (right.Code() == 1)
            {
                if (!unsigned)
                {
                    int first = ((Int32Value)left).Value();
                    int second = ((Int32Value)right).Value();
                    int product;
                    if (checkOverflow)
                    {
                        // The checked form throws OverflowException, for example when multiplying
                        // 65536 by 65536. The unchecked form wraps that product to 0.
                        product = checked(first * second);
                    }
                    else
                    {
                        product = first * second;
                    }
                    return new Int32Value(product);
                }
                uint firstUnsigned = (uint)((Int32Value)left).Value();
                uint secondUnsigned = (uint)((Int32Value)right).Value();
                uint productUnsigned;
                if (checkOverflow)
                {
                    productUnsigned = checked(firstUnsigned * secondUnsigned);
                }
                else
                {
                    productUnsigned = firstUnsigned * secondUnsigned;
                }
                return new Int32Value((int)productUnsigned);
            }
            if (right.Code() == 13)
            {
                return Multiply(new Int64Value((long)((Int32Value)left).Value()), right, checkOverflow, unsigned);
            }
            if (right.Code() == 19)
            {
                // Enum operands are reduced by their underlying width before multiplying, as in
                // division.
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
                {
                    return Multiply(new Int64Value((long)((Int32Value)left).Value()), new Int64Value(Convert.ToInt64(right.ToObject())), checkOverflow, unsigned);
                }
                return MultiplyValues(left, new Int32Value(Convert.ToInt32(right.ToObject())), checkOverflow, unsigned);
            }
        }
        if (left.Code() == 13)
        {
            if (right.Code() == 13)
            {
                return Multiply(left, right, checkOverflow, unsigned);
            }
            if (right.Code() == 1)
            {
                return Multiply(left, new Int64Value((long)((Int32Value)right).Value()), checkOverflow, unsigned);
            }
            if (right.Code() == 19)
            {
                Type underlyingType = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
                {
                    return Multiply(left, new Int64Value(Convert.ToInt64(right.ToObject())), checkOverflow, unsigned);
                }
                return Multiply(left, new Int32Value(Convert.ToInt32(right.ToObject())), checkOverflow, unsigned);
            }
        }
        if (left.Code() == 8 && right.Code() == 8)
        {
            DoubleValue result = new DoubleValue();
            // Floating-point products saturate to infinity and never throw.
            result.SetValue(((DoubleValue)left).Value() * ((DoubleValue)right).Value());
            return result;
        }
        if (left.Code() == 19)
        {
            Type underlyingType = Enum.GetUnderlyingType(left.ToObject().GetType());
            if (underlyingType == typeof(long) || underlyingType == typeof(ulong))
            {
                return MultiplyValues(new Int64Value(Convert.ToInt64(left.ToObject())), right, checkOverflow, unsigned);
            }
            return MultiplyValues(new Int32Value(Convert.ToInt32(left.ToObject())), right, checkOverflow, unsigned);
        }
        throw new InvalidOperationException();
    }

    private static void HandleStoreAtIndex(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.StoreLocal(3);
    }

    private int GetHandlerSeed()
    {
        return -1209309262;
    }

    private void PushLocsytaFenble(int index)
    {
        // The local is cloned so that later changes to the pushed copy do not alter the stored
        // local.
        this.Push(this.locsytaFenbles[index].Clone());
    }

    private static void HandleCompareUnsignedTrue(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.SubtractOverflow(true, true);
    }

    private static void HandleNewObject(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.ConvertToInt16(false);
    }

    private void ConvertToNativeInt(bool checkOverflow)
    {
        ValueAdapter value = this.Pop();
        // The pointer width is read at run time, so results differ between 32-bit and 64-bit
        // processes.
        bool is32Bit = IntPtr.Size == 4;
        IntPtr converted;
        switch (value.Code())
        {
            case 1:
                {
                    int number = ((Int32Value)value).Value();
                    if (is32Bit)
                    {
                        if (checkOverflow)
                        {
                            converted = new IntPtr(checked((int)(uint)number));
                        }
                        else
                        {
                            converted = new IntPtr(number);
                        }
                    }
                    else if (checkOverflow)
                    {
                        // On 64-bit processes an Int32 is zero-extended, so -1 becomes 0xFFFFFFFF
                        // rather than -1.
                        converted = new IntPtr((long)checked((uint)number));
                    }
                    else
                    {
                        converted = new IntPtr((long)(uint)number);
                    }
                    break;
                }
            case 13:
                {
                    long number = ((Int64Value)value).Value();
                    if (is32Bit)
                    {
                        if (checkOverflow)
                        {
                            converted = new IntPtr(checked((int)(ulong)number));
                        }
                        else
                        {
                            // On 32-bit processes the unchecked form truncates to the low 32 bits,
                            // so 0x100000001 becomes 1.
                            converted = new IntPtr((int)number);
                        }
                    }
                    else if (checkOverflow)
                    {
                        converted = new IntPtr(checked((long)(ulong)number));
                    }
                    else
                    {
                        converted = new IntPtr(number);
                    }
                    break;
                }
            case 8:
                {
                    double number = ((DoubleValue)value).Value();
                    if (is32Bit)
                    {
                        if (checkOverflow)
                        {
                            converted = new IntPtr(checked((int)(ulong)number));
                        }
                        else
                        {
                            converted = new IntPtr((int)(ulong)number);
                        }
                    }
                    else if (checkOverflow)
                    {
                        converted = new IntPtr(checked((long)(ulong)number));
                    }
                    else
                    {
                        converted = new IntPtr((long)number);
                    }
                    break;
                }
            case 19:
                // Enums are always taken through Int64, with no overflow check.
                converted = new IntPtr(Convert.ToInt64(((EnumValue)value).Value()));
                break;
            default:
                throw new InvalidOperationException();
        }
        NativeIntValue result = new NativeIntValue();
        result.SetValue(converted);
        this.Push(result);
    }

    private static void HandleCheckOverflow(MethodInterpreter interpreter, ValueAdapter operand)
    {
        interpreter.ConvertToUInt64(true);
    }
}
