using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

internal sealed partial class ProxyEmitter : nfr
{
    /// <summary>
    /// Assigned by CreateTypeBuilder inside DefineType. Every Emit method and CreateProxyInstance
    /// build on it, so DefineType has to run before any of them.
    /// </summary>
    private TypeBuilder typeBuilder;
    /// <summary>
    /// Holds one emitter per nfr.nfv kind, indexed by (int)kind. GetEmitter fills each slot the
    /// first time that kind is needed, so a kind that is never used keeps a null slot. The size of
    /// 8 matches the baseMethods table.
    /// </summary>
    private readonly MethodEmitter[] methodEmitters = new MethodEmitter[8];

    internal ProxyEmitter(Type targetType)
        : base(targetType)
    {
    }

    /// <summary>
    /// Static initializers run in textual order. All proxy types built by this class are defined in
    /// this one shared module.
    /// </summary>
    private static readonly ModuleBuilder moduleBuilder = CreateModule();
    private static readonly ConstructorInfo baseConstructor = GetBaseConstructor();
    private static readonly MethodInfo[] baseMethods = GetBaseMethods();
    /// <summary>
    /// If CallSiteBase has no matching method, FindCallSiteMethod throws InvalidOperationException
    /// here, and type initialization of ProxyEmitter fails.
    /// </summary>
    private static readonly MethodInfo expandedCheckMethod = FindCallSiteMethod(VersionLevel.ExpandedCheck);
    private static readonly MethodInfo expandedCountMethod = FindCallSiteMethod(VersionLevel.ExpandedCount);
    private static readonly MethodInfo arrayCopyMethod = GetArrayCopyMethod();
    private static readonly ConstructorInfo invalidOperationConstructor = GetInvalidOperationConstructor();

    private static ModuleBuilder CreateModule()
    {
        // The dynamic assembly takes the executing assembly's name plus a suffix and copies its
        // public key and key token, so both share one key identity. It is defined for Run only,
        // and the true flag asks for a synchronized builder.
        AssemblyName executingName = Assembly.GetExecutingAssembly().GetName();
        AssemblyName dynamicName = new AssemblyName(executingName.Name + StringTable.cgza(1247198904));
        dynamicName.SetPublicKey(executingName.GetPublicKey());
        dynamicName.SetPublicKeyToken(executingName.GetPublicKeyToken());
        return AppDomain.CurrentDomain.DefineDynamicAssembly(dynamicName, AssemblyBuilderAccess.Run, null, true, null).DefineDynamicModule(dynamicName.Name);
    }

    private static ConstructorInfo GetBaseConstructor()
    {
        // Finds the non-public instance constructor of nfr.cyer that takes (Type,
        // ReflectedMemberSet). The generated constructor forwards to it. GetConstructor returns
        // null when no such constructor exists.
        return nfr.cyer.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[2]
        {
            typeof(Type),
            typeof(ReflectedMemberSet)
        }, null);
    }

    private static MethodInfo[] GetBaseMethods()
    {
        // The slot for each method is nfr.cyes(attribute). Methods without exactly one
        // SortOrderAttribute are skipped. If two methods map to the same slot, the later one in
        // GetMethods order overwrites the earlier.
        MethodInfo[] methods = new MethodInfo[8];
        foreach (MethodInfo method in nfr.cyer.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            SortOrderAttribute attribute = GetSortOrder(method);
            if (attribute != null)
                methods[nfr.cyes(attribute)] = method;
        }
        return methods;
    }

    private static MethodInfo FindCallSiteMethod(VersionLevel level)
    {
        // Returns the first non-public instance method of CallSiteBase whose
        // SortOrderAttribute.Provider equals the requested level.
        foreach (MethodInfo method in typeof(CallSiteBase).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            SortOrderAttribute attribute = GetSortOrder(method);
            if (attribute != null && attribute.Provider == level)
                return method;
        }
        throw new InvalidOperationException();
    }

    private static SortOrderAttribute GetSortOrder(MemberInfo member)
    {
        // Inherited attributes count too. Both zero attributes and more than one attribute give
        // null.
        object[] attributes = member.GetCustomAttributes(typeof(SortOrderAttribute), true);
        if (attributes.Length != 1)
            return null;
        return (SortOrderAttribute)attributes[0];
    }

    private static MethodInfo GetArrayCopyMethod()
    {
        return typeof(System.Array).GetMethod(StringTable.cgza(1247198887), BindingFlags.Static | BindingFlags.Public, null, new Type[5]
        {
            typeof(System.Array),
            typeof(int),
            typeof(System.Array),
            typeof(int),
            typeof(int)
        }, null);
    }

    private static ConstructorInfo GetInvalidOperationConstructor()
    {
        return typeof(InvalidOperationException).GetConstructor(Type.EmptyTypes);
    }

    protected override void DefineType(System.String name)
    {
        // The type must exist before its constructor can be defined, so this order is fixed.
        CreateTypeBuilder(name);
        EmitConstructor();
    }

    private void CreateTypeBuilder(System.String name)
    {
        // The proxy is a non-public type deriving from nfr.cyer. The overrides made in
        // CreateEmitter are defined on it.
        this.typeBuilder = moduleBuilder.DefineType(name, TypeAttributes.NotPublic, nfr.cyer);
    }

    private void EmitConstructor()
    {
        // The constructor copies the base constructor's parameter list. Ldarg_0 to Ldarg_2 pass
        // this, the Type and the member set straight through. It is non-public, which is why
        // CreateProxyInstance looks it up with NonPublic.
        ILGenerator generator = this.typeBuilder.DefineConstructor(MethodAttributes.PrivateScope, baseConstructor.CallingConvention, GetParameterTypes(baseConstructor)).GetILGenerator();
        generator.Emit(OpCodes.Ldarg_0);
        generator.Emit(OpCodes.Ldarg_1);
        generator.Emit(OpCodes.Ldarg_2);
        generator.Emit(OpCodes.Call, baseConstructor);
        generator.Emit(OpCodes.Ret);
    }

    private static System.Type[] GetParameterTypes(MethodBase method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        System.Type[] types = new System.Type[parameters.Length];
        for (int i = 0; i < types.Length; i++)
            types[i] = parameters[i].ParameterType;
        return types;
    }

    protected override void EmitMemberCall(ElementNode2 node, System.Int32 index, MemberInfo member, nfr.nfv kind)
    {
        // Each call appends one guarded block to the shared method for this kind. The block starts
        // with an index check, and every path through it ends in EmitReturn. Many members
        // therefore share one generated method, chosen at run time by index.
        MethodEmitter emitter = GetEmitter(kind, true);
        EmitIndexCheck(emitter, index);
        if (member == null)
        {
            // With no resolved member, no target or arguments are loaded. bmot receives the binder
            // info's type, and the block still ends in EmitReturn.
            emitter.dqaz().bmot(node.GetBinderInfo().bcwo());
        }
        else
        {
            switch (node.GetBinder())
            {
                case Binder.Constructor:
                    EmitArguments(emitter, node, kind);
                    EmitNewObject(emitter, (ConstructorInfo)member);
                    break;
                case Binder.Method:
                case Binder.ExtensionMethod:
                    EmitTarget(emitter, node);
                    EmitArguments(emitter, node, kind);
                    EmitCall(emitter, node, (MethodInfo)member);
                    break;
                case Binder.Property:
                case Binder.Indexer:
                    EmitTarget(emitter, node);
                    EmitArguments(emitter, node, kind);
                    // For an indexer, the loaded arguments are the index arguments of the getter.
                    EmitCall(emitter, node, ((PropertyInfo)member).GetGetMethod());
                    break;
                case Binder.Field:
                    EmitTarget(emitter, node);
                    // A field read takes no arguments, so only the target is loaded.
                    EmitFieldLoad(emitter, node, (FieldInfo)member);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.cgza(1247198876));
            }
        }
        // Value-type results are boxed, so every block returns a reference.
        EmitReturn(emitter, node, true);
    }

    private MethodEmitter GetEmitter(nfr.nfv kind, System.Boolean create)
    {
        // With create false, a kind that was never used yields null. EmitThrowStubs relies on this
        // to skip those kinds. dqay() runs on every fetch, for new and existing emitters alike.
        MethodEmitter emitter = this.methodEmitters[(int)kind];
        if (emitter == null)
        {
            if (!create)
                return null;
            emitter = CreateEmitter(kind);
            this.methodEmitters[(int)kind] = emitter;
        }
        emitter.dqay();
        return emitter;
    }

    private MethodEmitter CreateEmitter(nfr.nfv kind)
    {
        MethodInfo baseMethod = baseMethods[(int)kind];
        // The method overrides the base method with the same name, calling convention, return type
        // and parameters. Private (1) | FamANDAssem (2) gives 3, the Assembly access value, so the
        // override is internal. It is also Final and Virtual.
        MethodEmitter emitter = new MethodEmitter(this.typeBuilder.DefineMethod(baseMethod.Name, MethodAttributes.Private | MethodAttributes.FamANDAssem | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig, baseMethod.CallingConvention, baseMethod.ReturnType, GetParameterTypes(baseMethod)));
        // Method prologue: argument 2 is unboxed to Int32 and stored in local 0, which every index
        // check then reads. A null there makes Unbox_Any throw NullReferenceException, and a box
        // of another type makes it throw InvalidCastException.
        emitter.dqaz().bmop(OpCodes.Ldarg_2);
        emitter.dqaz().bmop(OpCodes.Unbox_Any, typeof(System.Int32));
        emitter.dqaz().bmop(OpCodes.Stloc_0, emitter.dqaz().bmop(typeof(System.Int32)));
        return emitter;
    }

    private static void EmitIndexCheck(MethodEmitter emitter, System.Int32 index)
    {
        // Compares local 0 with this block's index and jumps to the label from dqax() when they
        // differ. For example, with index 3 the block runs only when the caller passed a boxed 3.
        emitter.dqaz().bmop(OpCodes.Ldloc_0);
        emitter.dqaz().bmos(index);
        emitter.dqaz().bmop(OpCodes.Ceq);
        emitter.dqaz().bmop(OpCodes.Brfalse, emitter.dqax());
    }

    private void EmitTarget(MethodEmitter emitter, ElementNode2 node)
    {
        // When node.bzcj() is true, no instance is loaded. The same flag picks Ldsfld/Stsfld and a
        // non-virtual call further down.
        if (node.bzcj())
            return;
        // Argument 3 carries the target as an object. For object, no conversion is needed. Unbox
        // yields a managed pointer to a value type, which field access and calls on a struct need.
        // Castclass checks a reference type.
        emitter.dqaz().bmop(OpCodes.Ldarg_3);
        if (cyez() == typeof(System.Object))
            return;
        emitter.dqaz().bmop(cyez().IsValueType ? OpCodes.Unbox : OpCodes.Castclass, cyez());
    }

    private static void EmitArguments(MethodEmitter emitter, ElementNode2 node, nfr.nfv kind)
    {
        // nfr.cyes(kind) gives how many arguments this kind passes as separate parameters from
        // slot 4 on. Arguments beyond that count fall back to their default values unless they are
        // params.
        int fixedCount = nfr.cyes(kind);
        for (int i = 0; i < node.GetArguments().Length; i++)
        {
            ArgumentAttribute argument = node.GetArguments()[i];
            if (argument.badd())
                EmitParamsArgument(emitter, node, argument, i, fixedCount);
            else if (i < fixedCount)
                EmitFixedArgument(emitter, i, argument.bcwo());
            else
                EmitDefaultArgument(emitter, argument);
        }
    }

    private static void EmitParamsArgument(MethodEmitter emitter, ElementNode2 node, ArgumentAttribute argument, System.Int32 position, System.Int32 fixedCount)
    {
        // A params argument outside the last fixed slot is always built from the collected
        // arguments. In the last slot, expandedCheckMethod on the call site in argument 1 decides
        // at run time. True builds the collected array, false passes the slot as it is. For
        // example, with fixedCount 3, only position 2 gets the run-time test.
        if (position != fixedCount - 1)
        {
            EmitCollectedArguments(emitter, node, argument, fixedCount);
            return;
        }
        Label expandedLabel = emitter.dqaz().bmop();
        Label endLabel = emitter.dqaz().bmop();
        emitter.dqaz().bmop(OpCodes.Ldarg_1);
        emitter.dqaz().bmop(OpCodes.Callvirt, expandedCheckMethod);
        emitter.dqaz().bmop(OpCodes.Brtrue, expandedLabel);
        EmitFixedArgument(emitter, position, argument.bcwo());
        emitter.dqaz().bmop(OpCodes.Br, endLabel);
        emitter.dqaz().bmop(expandedLabel);
        EmitCollectedArguments(emitter, node, argument, fixedCount);
        emitter.dqaz().bmop(endLabel);
    }

    private static void EmitCollectedArguments(MethodEmitter emitter, ElementNode2 node, ArgumentAttribute argument, System.Int32 fixedCount)
    {
        // The state carries the emitter, the first index (fixedCount), the count from
        // node.GetOverflowIndex and the element type. bmop receives these together with state.dqau
        // as its per-element callback.
        EmitState state = new EmitState();
        state.emitter = emitter;
        state.index = fixedCount;
        state.count = node.GetOverflowIndex(state.index);
        state.elementType = argument.bade().bcwo();
        state.emitter.dqaz().bmop(state.elementType, state.count, new Action<int>(state.dqau));
    }

    private static void EmitFixedArgument(MethodEmitter emitter, System.Int32 position, System.Type type)
    {
        // Argument slots start at 4, after this, the call site, the boxed index and the target, so
        // position 0 loads argument 4.
        emitter.dqaz().bmop(4 + position);
        EmitConversion(emitter, type);
    }

    private static void EmitConversion(MethodEmitter emitter, System.Type type)
    {
        // For object, no instruction is needed. Unbox_Any copies a value type out of its box, and
        // Castclass passes null through but throws on a wrong type.
        if (type == typeof(System.Object))
            return;
        emitter.dqaz().bmop(type.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, type);
    }

    private static void EmitDefaultArgument(MethodEmitter emitter, ArgumentAttribute argument)
    {
        // The argument's default value badg() is emitted as a constant of the argument's declared
        // type.
        System.Object value = argument.badg();
        emitter.dqaz().bmop(value, argument.bcwo());
    }

    private static void EmitNewObject(MethodEmitter emitter, ConstructorInfo constructor)
    {
        emitter.dqaz().bmop(OpCodes.Newobj, constructor);
    }

    private void EmitCall(MethodEmitter emitter, ElementNode2 node, MethodInfo method)
    {
        // The call is virtual for instance members unless bzcm() is a value type. When the target
        // type is a struct but the call is virtual, the Constrained prefix lets Callvirt work on
        // the managed pointer from Unbox without boxing the struct.
        Boolean virtualCall = !node.bzcj() && !node.bzcm().IsValueType;
        if (virtualCall && cyez().IsValueType)
            emitter.dqaz().bmop(OpCodes.Constrained, cyez());
        emitter.dqaz().bmop(virtualCall ? OpCodes.Callvirt : OpCodes.Call, method);
    }

    private static void EmitFieldLoad(MethodEmitter emitter, ElementNode2 node, FieldInfo field)
    {
        // Literal (const) fields have no storage that Ldfld/Ldsfld could read, so their raw
        // constant value is emitted instead.
        if (field.IsLiteral)
        {
            emitter.dqaz().bmop(field.GetRawConstantValue(), field.FieldType);
            return;
        }
        emitter.dqaz().bmop(node.bzcj() ? OpCodes.Ldsfld : OpCodes.Ldfld, field);
    }

    private static void EmitReturn(MethodEmitter emitter, ElementNode2 node, Boolean boxResult)
    {
        // Stores pass false, since nothing is left to box once the value has been stored.
        if (boxResult)
        {
            System.Type resultType = node.GetBinderInfo().bcwo();
            if (resultType.IsValueType)
                emitter.dqaz().bmop(OpCodes.Box, resultType);
        }
        emitter.dqaz().bmop(OpCodes.Ret);
    }

    protected override void EmitInvokeStub(ElementNode2 node, System.Int32 index, MemberInfo member)
    {
        // This kind receives all call arguments as one array in slot 4 instead of separate
        // parameters. Only constructors, methods and indexers are handled. Any other binder throws
        // at emit time.
        MethodEmitter emitter = GetEmitter(nfr.nfv.ArgumentArray, true);
        EmitIndexCheck(emitter, index);
        switch (node.GetBinder())
        {
            case Binder.Constructor:
                EmitArrayArguments(emitter, node);
                EmitNewObject(emitter, (ConstructorInfo)member);
                break;
            case Binder.Method:
                EmitTarget(emitter, node);
                EmitArrayArguments(emitter, node);
                EmitCall(emitter, node, (MethodInfo)member);
                break;
            case Binder.Indexer:
                EmitTarget(emitter, node);
                EmitArrayArguments(emitter, node);
                EmitCall(emitter, node, ((PropertyInfo)member).GetGetMethod());
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247198857));
        }
        EmitReturn(emitter, node, true);
    }

    private static void EmitArrayArguments(MethodEmitter emitter, ElementNode2 node)
    {
        // Each argument is a params argument (badd), an optional argument (badf) that may lie past
        // the array's end, or a plain element at its own position.
        for (int i = 0; i < node.GetArguments().Length; i++)
        {
            ArgumentAttribute argument = node.GetArguments()[i];
            if (argument.badd())
                EmitArrayParamsArgument(emitter, i, argument);
            else if (argument.badf())
                EmitOptionalArrayArgument(emitter, i, argument);
            else
                EmitArrayElement(emitter, i, argument);
        }
    }

    private static void EmitArrayParamsArgument(MethodEmitter emitter, System.Int32 position, ArgumentAttribute argument)
    {
        // Same run-time test as EmitParamsArgument. When the call is not expanded, the element at
        // position is used as the params array itself. Otherwise, the tail of the argument array
        // is copied into a new array.
        Label expandedLabel = emitter.dqaz().bmop();
        Label endLabel = emitter.dqaz().bmop();
        emitter.dqaz().bmop(OpCodes.Ldarg_1);
        emitter.dqaz().bmop(OpCodes.Callvirt, expandedCheckMethod);
        emitter.dqaz().bmop(OpCodes.Brtrue, expandedLabel);
        EmitArrayElement(emitter, position, argument);
        emitter.dqaz().bmop(OpCodes.Br, endLabel);
        emitter.dqaz().bmop(expandedLabel);
        EmitRemainingArguments(emitter, argument);
        emitter.dqaz().bmop(endLabel);
    }

    private static void EmitRemainingArguments(MethodEmitter emitter, ArgumentAttribute argument)
    {
        Label emptyLabel = emitter.dqaz().bmop();
        // expandedCountMethod receives the call site and the argument count and gives the number
        // of trailing elements. A new array of the element type gets that length. The Array method
        // with signature (Array, int, Array, int, int) then copies the last count arguments into
        // it from index argCount - count. For example, 5 arguments and a count of 3 copy elements
        // 2 to 4. A count of 0 skips the copy and leaves an empty array.
        LocalBuilder countLocal = emitter.dqaz().bmos(typeof(System.Int32));
        LocalBuilder arrayLocal = emitter.dqaz().bmos(argument.bcwo());
        emitter.dqaz().bmop(OpCodes.Ldarg_1);
        EmitArgumentCount(emitter);
        emitter.dqaz().bmop(OpCodes.Callvirt, expandedCountMethod);
        emitter.dqaz().bmop(OpCodes.Stloc, countLocal);
        emitter.dqaz().bmop(OpCodes.Ldloc, countLocal);
        emitter.dqaz().bmop(OpCodes.Newarr, argument.bade().bcwo());
        emitter.dqaz().bmop(OpCodes.Stloc, arrayLocal);
        emitter.dqaz().bmop(OpCodes.Ldloc, countLocal);
        emitter.dqaz().bmop(OpCodes.Brfalse, emptyLabel);
        emitter.dqaz().bmop(4);
        EmitArgumentCount(emitter);
        emitter.dqaz().bmop(OpCodes.Ldloc, countLocal);
        emitter.dqaz().bmop(OpCodes.Sub);
        emitter.dqaz().bmop(OpCodes.Ldloc, arrayLocal);
        emitter.dqaz().bmos(0);
        emitter.dqaz().bmop(OpCodes.Ldloc, countLocal);
        emitter.dqaz().bmop(OpCodes.Call, arrayCopyMethod);
        emitter.dqaz().bmop(emptyLabel);
        emitter.dqaz().bmop(OpCodes.Ldloc, arrayLocal);
        emitter.dqaz().bmop(countLocal);
        emitter.dqaz().bmop(arrayLocal);
    }

    private static void EmitOptionalArrayArgument(MethodEmitter emitter, System.Int32 position, ArgumentAttribute argument)
    {
        // Pushes position and the argument count, and Blt branches when position < count. For
        // example, with a 2-element array, position 1 reads element 1, while position 2 emits the
        // default value.
        Label presentLabel = emitter.dqaz().bmop();
        Label endLabel = emitter.dqaz().bmop();
        emitter.dqaz().bmos(position);
        EmitArgumentCount(emitter);
        emitter.dqaz().bmop(OpCodes.Blt, presentLabel);
        EmitDefaultArgument(emitter, argument);
        emitter.dqaz().bmop(OpCodes.Br, endLabel);
        emitter.dqaz().bmop(presentLabel);
        EmitArrayElement(emitter, position, argument);
        emitter.dqaz().bmop(endLabel);
    }

    private static void EmitArgumentCount(MethodEmitter emitter)
    {
        // Ldlen yields a native unsigned int, so Conv_I4 turns it into Int32 for the comparison
        // and subtraction that follow.
        emitter.dqaz().bmop(4);
        emitter.dqaz().bmop(OpCodes.Ldlen);
        emitter.dqaz().bmop(OpCodes.Conv_I4);
    }

    private static void EmitArrayElement(MethodEmitter emitter, System.Int32 position, ArgumentAttribute argument)
    {
        // Loads element position of the argument array in slot 4 as an object reference, then
        // converts it to the argument's type.
        emitter.dqaz().bmop(4);
        emitter.dqaz().bmos(position);
        emitter.dqaz().bmop(OpCodes.Ldelem_Ref);
        EmitConversion(emitter, argument.bcwo());
    }

    protected override void EmitMemberStore(ElementNode2 node, System.Int32 index, MemberInfo member)
    {
        // The stored value is fixed slot 0 (argument 4), converted to the binder info's type. The
        // target goes first because Stfld and a setter call both expect the instance below the
        // value.
        MethodEmitter emitter = GetEmitter(nfr.nfv.Store, true);
        EmitIndexCheck(emitter, index);
        this.EmitTarget(emitter, node);
        EmitFixedArgument(emitter, 0, node.GetBinderInfo().bcwo());
        switch (node.GetBinder())
        {
            case Binder.Property:
                this.EmitCall(emitter, node, ((PropertyInfo)member).GetSetMethod());
                break;
            case Binder.Field:
                EmitFieldStore(emitter, node, (FieldInfo)member);
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247198854));
        }
        EmitReturn(emitter, node, false);
    }

    private static void EmitFieldStore(MethodEmitter emitter, ElementNode2 node, FieldInfo field)
    {
        emitter.dqaz().bmop(node.bzcj() ? OpCodes.Stsfld : OpCodes.Stfld, field);
    }

    protected override void EmitThrowStubs()
    {
        // After all member blocks, each kind that got an emitter is closed with new
        // InvalidOperationException followed by Throw. That code runs when the passed index
        // matched none of the blocks. This must happen before CreateProxyInstance, because
        // CreateType finalizes the type.
        for (nfr.nfv kind = nfr.nfv.NoArguments; kind <= nfr.nfv.Store; kind++)
        {
            MethodEmitter emitter = GetEmitter(kind, false);
            if (emitter != null)
            {
                EmitNewObject(emitter, invalidOperationConstructor);
                emitter.dqaz().bmop(OpCodes.Throw);
            }
        }
    }

    protected override jgh CreateProxyInstance(ReflectedMemberSet members)
    {
        // CreateType finalizes the TypeBuilder, so no more methods can be added afterwards. The
        // generated non-public constructor is invoked with the target type from cyez() and the
        // member set, and the result is cast to jgh.
        return (jgh)this.typeBuilder.CreateType().GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, GetParameterTypes(baseConstructor), null).Invoke(new object[2]
        {
            cyez(),
            members
        });
    }

    private sealed partial class EmitState
    {
        /// <summary>
        /// These fields carry the values the dqau callback reads while EmitCollectedArguments emits
        /// each element.
        /// </summary>
        public MethodEmitter emitter;
        public int index;
        public int count;
        public System.Type elementType;

        public EmitState()
        {
        }
    }

    private sealed partial class MethodEmitter
    {
        private readonly fwi ilWriter;
        private Label? skipLabel;

        internal MethodEmitter(MethodBuilder builder)
        {
            // All IL for the method is written through this wrapper around the MethodBuilder's
            // ILGenerator.
            ilWriter = new fwi(builder.GetILGenerator());
        }
    }
}

/// <summary>
/// Lays out one table cell. Its layout kind, taken from the cell's merge state or set to Split,
/// decides whether it draws its own borders and fill or only takes part in neighbour borders.
/// </summary>
internal sealed class CellLayout : LayoutNode3
{
    /// <summary>
    /// Set only by the first constructor. InitializeLayoutKind uses it to decide whether a
    /// MergedPart cell is suppressed, and the split constructor leaves it false.
    /// </summary>
    private readonly bool isStandalone;
    private float offset;
    private ulr layoutKind;
    /// <summary>
    /// Empty means not yet measured. RectangleF.IsEmpty is also true when the width or height is 0
    /// or less, so bounds like that are measured again on each call.
    /// </summary>
    private RectangleF cachedBounds = RectangleF.Empty;

    internal CellLayout(CellNode cell, System.Boolean standalone)
        : base(cell)
    {
        this.isStandalone = standalone;
        // The merge state is read from the cell's style, which base(cell) has already attached.
        InitializeLayoutKind();
    }

    internal CellLayout(CellNode cell, CellNode origin)
        : base(cell)
    {
        // A split cell always draws its own borders, and InitializeLayoutKind is not run for it.
        // The offsets that GetOffsetBounds adds (apyz for X, apza for Y) are reduced by converted
        // differences between the origin cell's row and this node's aqhs().
        this.layoutKind = ulr.Split;
        ajlq(apyz() - UnitConverter4.doru(origin.GetRow().brpo() - apzm().aqhs().brpo()));
        apyz(apza() - UnitConverter4.doru(origin.GetRow().GetChildCount() - apzm().aqhs().GetChildCount()));
    }

    internal override void ajlq(LayoutVisitor visitor)
    {
        // abcb and abcc bracket the visit. Border and fill children are visited only for kinds
        // that draw their own borders (Whole, Split).
        visitor.abcb(this);
        if (this.HasOwnBorders())
        {
            LayoutNode3.apzg(visitor, this.GetCellData().byda());
            LayoutNode3.apzg(visitor, (IEnumerable<EditContext>)this.GetCellData().EnsureFillFormat(false), int.MinValue);
        }
        visitor.abcc(this);
    }

    internal override RectangleF Bounds
    {
        get
        {
            return this.ComputeBounds();
        }
    }

    internal RectangleF ComputeBounds()
    {
        // Measured once from the cell data and reused after that, unless the rectangle is empty
        // (see cachedBounds).
        if (this.cachedBounds.IsEmpty)
            this.cachedBounds = BorderMeasure.aiid(this.GetCellData());
        return this.cachedBounds;
    }

    internal RectangleF GetOffsetBounds()
    {
        RectangleF bounds = ComputeBounds();
        // Same size as the measured bounds, shifted by the X/Y offsets apyz() and apza().
        return new RectangleF(bounds.X + apyz(), bounds.Y + apza(), bounds.Width, bounds.Height);
    }

    internal System.Boolean HasCustomFlag()
    {
        return this.GetCellData().GetStyle().HasTextOrientation();
    }

    internal ZenbeMex.Shading CreateShading()
    {
        // The three shading values come from one BorderCollection2 in the cell style.
        BorderCollection2 colors = this.GetCellData().GetStyle().etnj().aldx();
        ZenbeMex.Shading shading = new ZenbeMex.Shading();
        shading.firh(colors.aepc());
        shading.firb(colors.aepd());
        shading.Texture = colors.aepb();
        return shading;
    }

    internal CellNode GetCellData()
    {
        return (CellNode)apzm();
    }

    internal ulr GetLayoutKind()
    {
        return this.layoutKind;
    }

    internal System.Boolean HasOwnBorders()
    {
        // Whole and Split cells draw their own borders and fill. MergedPart and Suppressed cells
        // do not.
        return this.GetLayoutKind() == ulr.Whole || this.GetLayoutKind() == ulr.Split;
    }

    internal System.Boolean HasNeighbourBorders()
    {
        // A row whose cached start is 0 or less never has neighbour borders. Otherwise Whole,
        // MergedPart and Suppressed cells have them, and Split cells do not.
        if (this.GetCellData().GetRow().GetCachedStart() <= 0)
            return false;
        return this.GetLayoutKind() == ulr.Whole || this.GetLayoutKind() == ulr.MergedPart || this.GetLayoutKind() == ulr.Suppressed;
    }

    internal static ZenbeMex.Border GetCellBorder(CellNode cell, ZenbeMex.BorderType borderType)
    {
        TableCell cellStyle = cell.GetStyle();
        BorderFormat2 format = ResolveBorderStyle(borderType, cell);
        // Nested-table cells convert their border with the NestedTable part kind, and all other
        // cells with Table.
        DocumentPartKinds partKind = cellStyle.baid().bwxq() ? DocumentPartKinds.NestedTable : DocumentPartKinds.Table;
        return BorderConverter.epmc(format, borderType, partKind);
    }

    internal static BorderFormat2 ResolveBorderStyle(ZenbeMex.BorderType borderType, CellNode cell)
    {
        Boolean isNested = cell.GetStyle().baid().bwxq();
        // Starts from the cell's own border of this type. Top and bottom are always replaced, and
        // left and right only in the nested case below. Any other border type is returned
        // unchanged.
        BorderFormat2 format = cell.GetStyle().etnj().aldy()[borderType];
        // True when azwj() on aqhz over the column, header/footer, text box, comment and note
        // kinds is false. Only the bottom edge uses it.
        Boolean outsideStory = !cell.aqhz(DocumentPartKinds.Column | DocumentPartKinds.HeaderFooter | DocumentPartKinds.TextBox | DocumentPartKinds.Comment | DocumentPartKinds.Note).azwj();
        CellKind mergeState = cell.GetStyle().GetMergeState();
        switch (borderType)
        {
            case ZenbeMex.BorderType.Top:
                {
                    // A Continued or Hidden cell loses its own top border unless the row has
                    // baja() set and bajg() clear.
                    Boolean hasOwnEdge = cell.GetRow().baja() && !cell.GetRow().bajg();
                    Boolean isMerged = (mergeState == CellKind.Continued || mergeState == CellKind.Hidden);
                    format = ResolveEdgeBorder(borderType, cell.GetStyle(), hasOwnEdge, isMerged);
                    break;
                }
            case ZenbeMex.BorderType.Bottom:
                {
                    // A First or Continued cell (one that merges further down) loses its own
                    // bottom border unless the row has bajb() or the cell is outside those parts.
                    // A shifted nested cell always gets Default.
                    Boolean hasOwnEdge = (cell.GetRow().bajb() || outsideStory);
                    Boolean isMerged = (mergeState == CellKind.Continued || mergeState == CellKind.First);
                    format = IsBorderShifted(cell) ? BorderFormat2.Default : ResolveEdgeBorder(borderType, cell.GetStyle(), hasOwnEdge, isMerged);
                    break;
                }
            case ZenbeMex.BorderType.Left:
                // In a nested table, a framed left border on the first cell of a run is replaced
                // by the table-level Vertical border. The right edge does the same at the end of a
                // run.
                if (isNested && format.IsFramed() && cell.GetStyle().IsStartOfRun())
                    format = cell.GetStyle().baid().bwxx().eflf()[ZenbeMex.BorderType.Vertical];
                break;
            case ZenbeMex.BorderType.Right:
                if (isNested && format.IsFramed() && cell.GetStyle().IsEndOfRun())
                    format = cell.GetStyle().baid().bwxx().eflf()[ZenbeMex.BorderType.Vertical];
                break;
        }
        return format;
    }

    internal static Boolean IsBorderShifted(CellNode cell)
    {
        TableCell cellStyle = cell.GetStyle();
        // True only for nested cells whose aldq() is below bwxv().baiz() of the cell's context.
        return cellStyle.baid().bwxq() && cellStyle.etnj().aldq() < cellStyle.baid().bwxv().baiz();
    }

    private static BorderFormat2 ResolveEdgeBorder(ZenbeMex.BorderType borderType, TableCell cellStyle, Boolean hasOwnEdge, Boolean isMerged)
    {
        // A merged cell without its own edge starts from Default, and every other cell starts from
        // its own border. A framed result is then replaced by a table-level border: Horizontal
        // when there is no own edge or the table is nested, otherwise the same edge type. For
        // example, a framed top with its own edge in an outer table takes the table's Top entry.
        BorderFormat2 format = (!hasOwnEdge && isMerged) ? BorderFormat2.Default : cellStyle.etnj().aldy()[borderType];
        if (format.IsFramed())
        {
            ZenbeMex.BorderType inheritedType = borderType;
            if (!hasOwnEdge || cellStyle.baid().bwxq())
                inheritedType = ZenbeMex.BorderType.Horizontal;
            format = cellStyle.baid().bwxx().eflf()[inheritedType];
        }
        return format;
    }

    private void InitializeLayoutKind()
    {
        // None maps to Whole. First maps to Whole if aqhs().dicr(), otherwise MergedPart.
        // Continued maps to Suppressed if dicr(), otherwise MergedPart. Hidden always maps to
        // Suppressed, and any other state throws.
        CellKind mergeState = this.GetCellData().GetStyle().GetMergeState();
        switch (mergeState)
        {
            case CellKind.None:
                this.layoutKind = ulr.Whole;
                break;
            case CellKind.First:
                this.layoutKind = this.GetCellData().aqhs().dicr() ? ulr.Whole : ulr.MergedPart;
                break;
            case CellKind.Continued:
                this.layoutKind = this.GetCellData().aqhs().dicr() ? ulr.Suppressed : ulr.MergedPart;
                break;
            case CellKind.Hidden:
                this.layoutKind = ulr.Suppressed;
                break;
            default:
                throw new InvalidOperationException(StringTable.cgza(1246943988));
        }
        CellContext context = this.GetCellData().GetStyle().baid();
        // A MergedPart standalone cell is demoted to Suppressed when its context has bwxz(), lacks
        // azwt() and its bwxt() lacks bwxz().
        if (this.layoutKind == ulr.MergedPart && context.bwxz() && this.IsStandaloneCell() && !context.azwt() && !context.bwxt().bwxz())
            this.layoutKind = ulr.Suppressed;
        if (this.layoutKind == ulr.MergedPart)
        {
            // Scans the following siblings until the first one whose row has a cached start above
            // 0. If a Hidden sibling or a sibling whose row has dicr() comes before that, the cell
            // becomes Suppressed.
            for (TableCell next = this.GetCellData().GetStyle().GetNextSibling(); next != null; next = next.GetNextSibling())
            {
                if (next.etnc().GetRow().GetCachedStart() > 0)
                    break;
                if (next.GetMergeState() == CellKind.Hidden || next.etnc().GetRow().dicr())
                {
                    this.layoutKind = ulr.Suppressed;
                    return;
                }
            }
        }
    }

    internal System.Boolean IsStandaloneCell()
    {
        return this.isStandalone;
    }

    internal System.Single GetOffset()
    {
        return this.offset;
    }

    internal void SetOffset(System.Single value)
    {
        this.offset = value;
    }
}

/// <summary>
/// Base for converters of T0 that work through two accessors. GetSourceType reports T1 and
/// GetTargetType reports T2.
/// </summary>
internal abstract class AccessorConverter<T0, T1, T2> : cjc<T0>
{
    protected ConverterBase<T1> firstAccessor;
    protected ConverterBase<T2> secondAccessor;

    /// <summary>
    /// Implemented by each derived converter to combine a source of type T1 with a value of type T2
    /// into the writer state.
    /// </summary>
    protected abstract void ConvertValue(T1 source, in T2 value, SerializationContext context, ref WriterState state);

    protected AccessorConverter()
    {
    }

    protected virtual void ResetState(ref WriterState state, SerializationContext context)
    {
    }

    protected virtual void ResolveTarget(ref ValueReader reader, [CollectionBuilder] ref WriterState state)
    {
        // A handler from bwes() can take over by returning true from dlpx. Otherwise the target is
        // created through the fkpr factory, after ErrorReporter3.epis runs when fkpr is null.
        if (state.bwes() != null && state.bwes().dlpx(ref state))
            return;
        DelegateFactories factories = state.bwei.cpcn;
        if (factories.fkpr == null)
        {
            ErrorReporter3.epis(factories, ref reader, ref state);
        }
        state.bwei.cpcm = factories.fkpr();
    }

    [SpecialName]
    internal override System.Type GetTargetType()
    {
        return typeof(T2);
    }

    [SpecialName]
    internal override System.Type GetSourceType()
    {
        return typeof(T1);
    }

    protected static ConverterBase<T> ExtractAccessor<T>(DelegateFactories factories)
    {
        // Throws InvalidCastException when the factories are not an ElementSource<T>.
        return ((ElementSource<T>)factories).fkur;
    }

    internal sealed override System.Boolean ProcessNode(JsonWriter2 writer, T0 value, SerializationContext context, ref SerializationState state)
    {
        // A null value is written through dmvf and counts as complete.
        if (value == null)
        {
            writer.dmvf();
            return true;
        }
        DelegateFactories factories = state.bjop.ehfb;
        // The ehfd flag makes the start steps (fkpt callback, dmuw, optional ByteChecker pass,
        // ehez setup) run once per value. A call that returns false can resume later without
        // repeating them.
        if (!state.bjop.ehfd)
        {
            state.bjop.ehfd = true;
            if (factories.fkpt != null)
            {
                factories.fkpt(value);
            }
            writer.dmuw();
            if (state.bjpj() && this.HasDirectWriter())
                ByteChecker.bsje(this, ref state, writer);
            state.bjop.ehez = factories.elbn().fkqd;
        }
        // apzo does the actual writing and may return false before it finishes. The end steps run
        // only once it reports completion.
        System.Boolean completed = this.apzo(writer, value, context, ref state);
        if (completed)
        {
            // ehfe guards dmuz so it runs at most once. The fkpu callback runs on each completed
            // call.
            if (!state.bjop.ehfe)
            {
                state.bjop.ehfe = true;
                writer.dmuz();
            }
            if (factories.fkpu != null)
            {
                factories.fkpu(value);
            }
        }
        return completed;
    }

    internal static T1 ReadValue(ConverterBase<T1> converter, ref ValueReader reader, [CollectionBuilder] ref WriterState state, SerializationContext context)
    {
        // The raw text is kept in cpcj whichever path follows. A cacheable converter targeting
        // string returns that text directly, without going through ReadChecked.
        System.String text = reader.anbj();
        state.bwei.cpcj = text;
        if (converter.IsCacheable() && converter.GetTargetType() == typeof(System.String))
        {
            return (T1)(object)text;
        }
        return (T1)converter.ReadChecked(ref reader, converter.GetTargetType(), context);
    }
}
