/*
 * Builds at runtime a non-public subclass of ProxyBase.ResolverBaseType whose overrides dispatch
 * by an integer jump index to constructors, methods, properties and fields of a target type.
 * BeginDefinition defines the type and a forwarding constructor; each EmitInvocation,
 * EmitGetterBody or EmitSetterBody call appends one case to the override for its MemberKind, kept
 * in setGenerators. A case runs only when local 0 equals its index. EmitThrowStubs closes each
 * override with a throw, then CreateInstance bakes and constructs the type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

[Metadata]
internal sealed partial class ProxyTypeEmitter : ProxyBase
{
    private TypeBuilder typeBuilder;
    /// <summary>
    /// One emitter per MemberKind, indexed by (int)kind; a null slot means no override of that kind
    /// has been started yet.
    /// </summary>
    private readonly MethodBodyEmitter[] setGenerators = new MethodBodyEmitter[8];

    internal ProxyTypeEmitter(Type source) : base(source) { }
    #region MethodInfos
    /// <summary>
    /// Shared by every instance, so each type name passed to BeginDefinition must be new to this
    /// module, since DefineType rejects a duplicate name.
    /// </summary>
    private static readonly ModuleBuilder moduleBuilder = BuildModuleBuilder();
    private static readonly ConstructorInfo baseConstructor = BuildBaseConstructor();
    /// <summary>
    /// Slots are filled by ProxyBase.GetMethodIndex but read by (int)kind in
    /// BuildFieldKindGenerator, so the two must agree for every kind.
    /// </summary>
    private static readonly MethodInfo[] getMethods = BuildGetMethods();
    /// <summary>
    /// Both lookups throw InvalidOperationException during type initialization, surfacing as
    /// TypeInitializationException, if InvocationBase has no method with a matching attribute.
    /// </summary>
    private static readonly MethodInfo hasPropMethod = BuildHasPropMethod(AttributeValue.Prop);
    private static readonly MethodInfo hasAddMethod = BuildHasPropMethod(AttributeValue.Add);
    /// <summary>
    /// The Array.Copy(Array, int, Array, int, int) overload, called by the code that
    /// PushRemainingVariables emits.
    /// </summary>
    private static readonly MethodInfo countMethod = typeof(Array).GetMethod(
        "Copy", BindingFlags.Public | BindingFlags.Static, null,
        new Type[] { typeof(Array), typeof(int), typeof(Array), typeof(int), typeof(int) }, null);
    /// <summary>
    /// Parameterless constructor used by the throw that EmitThrowStubs appends.
    /// </summary>
    private static readonly ConstructorInfo exceptionConstructor = typeof(InvalidOperationException).GetConstructor(Type.EmptyTypes);

    /// 
    /// Build the module builder.
    ///
    /// Created module builder.
    private static ModuleBuilder BuildModuleBuilder()
    {
        // The dynamic assembly takes the executing assembly's name plus a suffix and its public
        // key and token; Run access keeps it in memory only.
        AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
        AssemblyName name = new AssemblyName(assemblyName.Name + ".ReportingDynamics");
        name.SetPublicKey(assemblyName.GetPublicKey());
        name.SetPublicKeyToken(assemblyName.GetPublicKeyToken());
        return AppDomain.CurrentDomain.DefineDynamicAssembly(
            name, AssemblyBuilderAccess.Run, null, true, null).DefineDynamicModule(name.Name);
    }

    /// 
    /// Build the base constructor.
    ///
    /// The build constuctor.
    private static ConstructorInfo BuildBaseConstructor()
    {
        // GetConstructor yields null if no non-public instance constructor takes exactly (Type,
        // ReflectedMemberSet).
        return ProxyBase.ResolverBaseType.GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance,
                null, new Type[] { typeof(Type), typeof(ReflectedMemberSet) }, null);
    }

    /// 
    /// Builds the get methods.
    ///
    /// The get methods.
    private static MethodInfo[] BuildGetMethods()
    {
        MethodInfo[] methods = new MethodInfo[8];
        // Only methods with exactly one MetadataAttribute2 fill a slot; a later match for the same
        // slot overwrites an earlier one.
        foreach (var x in ProxyBase.ResolverBaseType.GetMethods(
            BindingFlags.NonPublic | BindingFlags.Instance))
        {
            var attr = BuildAttribute(x);
            if (attr != null) methods[ProxyBase.GetMethodIndex(attr)] = x;
        }
        return methods;
    }

    /// 
    /// Builds the has process method.
    ///
    /// The process kind.
    ///The has process method
    private static MethodInfo BuildHasPropMethod(AttributeValue kind)
    {
        foreach (var x in typeof(InvocationBase).GetMethods(
            BindingFlags.NonPublic | BindingFlags.Instance))
        {
            var attr = BuildAttribute(x);
            if (attr != null && attr.Source == kind)
                return x;
        }

        throw new InvalidOperationException();
    }

    /// 
    /// Builds the attribute.
    ///
    /// The member.
    ///The builded attribute.
    private static MetadataAttribute2 BuildAttribute(MemberInfo member)
    {
        object[] attributes = member.GetCustomAttributes(typeof(MetadataAttribute2), true);
        // Zero attributes and several attributes are both treated as none.
        if (attributes.Length != 1)
            return null;

        return (MetadataAttribute2)attributes[0];
    }

    #endregion

    protected override void BeginDefinition(String typeName)
    {
        // Must run before any Emit call, since every generator defines its method on typeBuilder.
        BuildTypeBuilder(typeName);
        BuildConstructor();
    }
    /// 
    /// Begins the definition.
    ///
    /// Name of the built class.
    private void BuildTypeBuilder(String typeName)
    {
        typeBuilder = moduleBuilder.DefineType(typeName, TypeAttributes.NotPublic, ProxyBase.ResolverBaseType);
    }

    /// 
    /// Builds the constructor.
    ///
    private void BuildConstructor()
    {
        // The constructor takes the base constructor's parameters and passes this, argument 1 and
        // argument 2 straight to it; CreateInstance finds it again with NonPublic binding flags
        // and the same parameter types.
        var generator = typeBuilder.DefineConstructor(MethodAttributes.PrivateScope, baseConstructor.CallingConvention,
            GetParameterTypes(baseConstructor)).GetILGenerator();
        generator.Emit(OpCodes.Ldarg_0);
        generator.Emit(OpCodes.Ldarg_1);
        generator.Emit(OpCodes.Ldarg_2);
        generator.Emit(OpCodes.Call, baseConstructor);
        generator.Emit(OpCodes.Ret);
    }

    /// 
    /// Gets the parameter types.
    ///
    /// The method.
    ///The type of the parameter.
    private static Type[] GetParameterTypes(MethodBase method)
    {
        var parameters = method.GetParameters();
        Type[] types = new Type[parameters.Length];
        for (int i = 0; i < types.Length; ++i)
            types[i] = parameters[i].ParameterType;

        return types;
    }
    protected override void EmitInvocation(DescriptorBase description, Int32 jumpTableIndex, MemberInfo member, MemberKind kind)
    {
        MethodBodyEmitter generator = GetFieldKindGenerator(kind, true);
        PushJumpTable(generator, jumpTableIndex);
        // With no member, the case just yields the default of the result type, which PushRet then
        // boxes.
        if (member == null)
        {
            generator.GetEmitter().EmitDefault(description.GetResultBinding().GetValueType());
        }
        else
        {
            switch (description.GetBindingKind())
            {
                // Constructors need no target, so only arguments precede newobj.
                case BindingKind.Constructor:
                    PushExceptionFlags(generator, description, kind);
                    PushNewObject(generator, (ConstructorInfo)member);
                    break;
                case BindingKind.Method:
                case BindingKind.Function:
                    PushObject(generator, description);
                    PushExceptionFlags(generator, description, kind);
                    PushMethod(generator, description, (MethodInfo)member);
                    break;
                case BindingKind.Property:
                case BindingKind.ReadOnlyProperty:
                    PushObject(generator, description);
                    PushExceptionFlags(generator, description, kind);
                    PushMethod(generator, description, ((PropertyInfo)member).GetGetMethod());
                    break;
                case BindingKind.Field:
                    // Fields take no arguments; only the target is pushed before the load.
                    PushObject(generator, description);
                    PushLoadField(generator, description, (FieldInfo)member);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("binding");
            }
        }

        PushRet(generator, description, true);
    }

    private MethodBodyEmitter GetFieldKindGenerator(
        MemberKind kind,
        bool create)
    {
        // The first fetch of a kind builds its override and later fetches reuse it; Reset runs on
        // every fetch, before the next case is appended.
        MethodBodyEmitter generator = setGenerators[(int)kind];
        if (generator == null)
        {
            // EmitThrowStubs passes false here, so it never adds an override that has no cases.
            if (!create)
                return null;

            generator = BuildFieldKindGenerator(kind);
            setGenerators[(int)kind] = generator;
        }

        generator.Reset();
        return generator;
    }

    /// 
    /// Builds the property kind generator.
    ///
    /// The kind.
    ///The build process generator.
    private MethodBodyEmitter BuildFieldKindGenerator(
        MemberKind kind)
    {
        MethodInfo info = getMethods[(int)kind];
        // The new method has the base method's name, calling convention, return type and parameter
        // types and is virtual without NewSlot, so it overrides that method.
        MethodBodyEmitter generator = new MethodBodyEmitter(typeBuilder.DefineMethod(info.Name,
            MethodAttributes.Assembly | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig,
            info.CallingConvention, info.ReturnType, GetParameterTypes(info)));
        // Prologue shared by all cases: argument 2 (after this) holds a boxed Int32 jump index,
        // unboxed once into local 0 for every case to test.
        generator.GetEmitter().EmitOpCode(OpCodes.Ldarg_2);
        generator.GetEmitter().EmitOpCodeType(OpCodes.Unbox_Any, typeof(Int32));
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Stloc_0, generator.GetEmitter().DeclareLocal(typeof(Int32)));
        return generator;
    }

    /// 
    /// Pushes the index jump table.
    ///
    /// The generator.
    /// Index of the jump table.
    private static void PushJumpTable(MethodBodyEmitter generator, Int32 jumpTableIndex)
    {
        // Compares local 0 with this case's index; with local 0 = 5 against index 2, Ceq yields 0
        // and Brfalse jumps to the end label, skipping the case.
        generator.GetEmitter().EmitOpCode(OpCodes.Ldloc_0);
        generator.GetEmitter().EmitInt(jumpTableIndex);
        generator.GetEmitter().EmitOpCode(OpCodes.Ceq);
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Brfalse, generator.GetEndLabel());
    }

    /// 
    /// Pushes the object.
    ///
    /// The generator.
    /// The method fields.
    private void PushObject(MethodBodyEmitter generator, DescriptorBase method)
    {
        // With IsRequired set, no target is pushed; the emitted code then uses Call, Ldsfld and
        // Stsfld, the static forms.
        if (method.IsRequired()) return;
        // Argument 3 holds the target as object: a value type is unboxed to a pointer, which ldfld
        // and a constrained call accept, and a reference type is cast, while an Object target type
        // needs no conversion.
        generator.GetEmitter().EmitOpCode(OpCodes.Ldarg_3);
        if (GetTargetType() != typeof(Object))
            generator.GetEmitter().EmitOpCodeType(GetTargetType().IsValueType ? OpCodes.Unbox : OpCodes.Castclass, GetTargetType());
    }

    /// 
    /// Pushes the arguments.
    ///
    /// The generator.
    /// The method.
    /// The kind.
    private static void PushExceptionFlags(
        MethodBodyEmitter generator,
        DescriptorBase method,
        MemberKind kind)
    {
        // Parameters past the count this kind supplies get their defaults; with a count of 2 and
        // three plain parameters, arguments 4 and 5 are passed and the third gets its default
        // value.
        int count = ProxyBase.GetArgumentCount(kind);
        for (int i = 0; i < method.GetArguments().Length; ++i)
        {
            ArgumentBinding variable = method.GetArguments()[i];
            if (variable.IsParamArray())
                PushWriteVariable(generator, method, variable, i, count);
            else if (i < count)
                PushArgument(generator, i, variable.GetValueType());
            else
                PushDefaultValue(generator, variable);
        }
    }

    /// 
    /// Pushes the parameter array.
    ///
    /// The generator.
    /// The method.
    /// The parameter.
    /// Index of the parameter.
    /// The argument count.
    private static void PushWriteVariable(
        MethodBodyEmitter generator,
        DescriptorBase method,
        ArgumentBinding parameter,
        int parameterIndex,
        int count)
    {
        // A params array at any position other than the last supplied one is always built from the
        // call's remaining values.
        if (parameterIndex != count - 1)
        {
            PushGetVariables(generator, method, parameter, count);
            return;
        }

        Label elsePartLabel = generator.GetEmitter().DefineLabel();
        Label endIfLabel = generator.GetEmitter().DefineLabel();
        // At the last supplied position, the hasProp method on argument 1 picks the path: false
        // passes the argument as the array itself, true builds a new array.
        generator.GetEmitter().EmitOpCode(OpCodes.Ldarg_1);
        generator.GetEmitter().EmitOpCodeMethod(OpCodes.Callvirt, hasPropMethod);
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Brtrue, elsePartLabel);
        PushArgument(generator, parameterIndex, parameter.GetValueType());
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Br, endIfLabel);
        generator.GetEmitter().MarkLabel(elsePartLabel);
        PushGetVariables(generator, method, parameter, count);
        generator.GetEmitter().MarkLabel(endIfLabel);
    }

    /// 
    /// Pushes the get values.
    ///
    /// The generator.
    /// The method.
    /// The parameter.
    /// The argument count.
    private static void PushGetVariables(
        MethodBodyEmitter generator,
        DescriptorBase method,
        ArgumentBinding parameter,
        int count)
    {
        // The context carries the generator, the count, the slot from GetArgumentSlot(count) and
        // the element type into the Action<int> callback that EmitNewArray receives.
        ArgumentLoadContext context = new ArgumentLoadContext();
        context.owner = generator;
        context.index = count;
        context.argumentSlot = method.GetArgumentSlot(context.index);
        context.argumentType = parameter.GetElementBinding().GetValueType();
        context.owner.GetEmitter().EmitNewArray(context.argumentType, context.argumentSlot, new Action<int>(context.EmitElement));
    }

    private static void PushArgument(MethodBodyEmitter generator, int parameterIndex, Type type)
    {
        // Call arguments start at IL argument 4, after this and arguments 1 to 3, so parameter 0
        // loads argument 4.
        generator.GetEmitter().EmitLdarg(4 + parameterIndex);
        PushGetTypeCode(generator, type);
    }

    private static void PushGetTypeCode(MethodBodyEmitter generator, Type type)
    {
        // Value types get unbox.any and reference types get castclass; an Object type is left
        // unconverted.
        if (type != typeof(Object))
            generator.GetEmitter().EmitOpCodeType(type.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, type);
    }

    private static void PushDefaultValue(MethodBodyEmitter generator, ArgumentBinding variable)
    {
        // EmitValue pushes the binding's default value, typed as the parameter's value type.
        object value = variable.GetDefaultValue();
        generator.GetEmitter().EmitValue(value, variable.GetValueType());
    }

    private static void PushNewObject(MethodBodyEmitter generator, ConstructorInfo constructor)
    {
        generator.GetEmitter().EmitOpCodeConstructor(OpCodes.Newobj, constructor);
    }

    private void PushMethod(MethodBodyEmitter generator, DescriptorBase method, MethodInfo info)
    {
        // Callvirt is used unless IsRequired is set or the declaring type is a value type; those
        // cases get a plain call.
        bool isVirtual = !method.IsRequired() && !method.GetDeclaringType().IsValueType;
        if (isVirtual)
        {
            // A value-type target reaching a method declared on a reference type, such as
            // Object.ToString on Int32, needs the constrained prefix to call through the unboxed
            // pointer.
            if (GetTargetType().IsValueType)
                generator.GetEmitter().EmitOpCodeType(OpCodes.Constrained, GetTargetType());
        }
        generator.GetEmitter().EmitOpCodeMethod(isVirtual ? OpCodes.Callvirt : OpCodes.Call, info);
    }

    private static void PushLoadField(MethodBodyEmitter generator, DescriptorBase method, FieldInfo field)
    {
        // A literal field has no storage, so its raw constant value is emitted instead of a load.
        if (field.IsLiteral)
        {
            generator.GetEmitter().EmitValue(field.GetRawConstantValue(), field.FieldType);
            return;
        }
        generator.GetEmitter().EmitOpCodeField(method.IsRequired() ? OpCodes.Ldsfld : OpCodes.Ldfld, field);
    }

    private static void PushRet(MethodBodyEmitter generator, DescriptorBase method, bool boxResult)
    {
        // Value-type results are boxed before returning; reference results pass through unchanged.
        if (boxResult)
        {
            Type type = method.GetResultBinding().GetValueType();
            if (type.IsValueType)
                generator.GetEmitter().EmitOpCodeType(OpCodes.Box, type);
        }
        generator.GetEmitter().EmitOpCode(OpCodes.Ret);
    }

    protected override void EmitGetterBody(DescriptorBase method, Int32 jumpTableIndex, MemberInfo member)
    {
        // Getter cases read packed arguments: argument 4 is an array indexed per parameter, not a
        // run of separate call arguments.
        MethodBodyEmitter generator = GetFieldKindGenerator(MemberKind.Get, true);
        PushJumpTable(generator, jumpTableIndex);
        switch (method.GetBindingKind())
        {
            case BindingKind.Constructor:
                PushPackedArguments(generator, method);
                PushNewObject(generator, (ConstructorInfo)member);
                break;
            case BindingKind.Method:
                PushObject(generator, method);
                PushPackedArguments(generator, method);
                PushMethod(generator, method, (MethodInfo)member);
                break;
            case BindingKind.ReadOnlyProperty:
                PushObject(generator, method);
                PushPackedArguments(generator, method);
                PushMethod(generator, method, ((PropertyInfo)member).GetGetMethod());
                break;
            default:
                throw new ArgumentOutOfRangeException("binding");
        }

        PushRet(generator, method, true);
    }

    private static void PushPackedArguments(MethodBodyEmitter generator, DescriptorBase method)
    {
        // Each parameter takes its own path: a params array, an optional parameter that may lie
        // past the packed length, or a plain parameter read as element i.
        for (int i = 0; i < method.GetArguments().Length; ++i)
        {
            ArgumentBinding parameter = method.GetArguments()[i];
            if (parameter.IsParamArray())
                PushPackedParamArray(generator, i, parameter);
            else if (parameter.IsOptional())
                PushOptionalArgument(generator, i, parameter);
            else
                PushWriteVariable(generator, i, parameter);
        }
    }

    private static void PushPackedParamArray(MethodBodyEmitter generator, int parameterIndex, ArgumentBinding parameter)
    {
        Label elsePartLabel = generator.GetEmitter().DefineLabel();
        Label endIfLabel = generator.GetEmitter().DefineLabel();
        // If hasProp on argument 1 is false, element i is taken as the params array itself;
        // otherwise the array is rebuilt from trailing elements.
        generator.GetEmitter().EmitOpCode(OpCodes.Ldarg_1);
        generator.GetEmitter().EmitOpCodeMethod(OpCodes.Callvirt, hasPropMethod);
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Brtrue, elsePartLabel);
        PushWriteVariable(generator, parameterIndex, parameter);
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Br, endIfLabel);
        generator.GetEmitter().MarkLabel(elsePartLabel);
        PushRemainingVariables(generator, parameter);
        generator.GetEmitter().MarkLabel(endIfLabel);
    }

    /// 
    /// Pushes the remaining values.
    ///
    /// The generator.
    /// The parameter.
    private static void PushRemainingVariables(
        MethodBodyEmitter generator,
        ArgumentBinding parameter)
    {
        Label startGetValuesLabel = generator.GetEmitter().DefineLabel();
        LocalBuilder flagsLocalBuilder = generator.GetEmitter().AcquireLocal(typeof(Int32));
        LocalBuilder valuesLocalBuilder = generator.GetEmitter().AcquireLocal(parameter.GetValueType());
        // Calls the hasAdd method on argument 1 with the packed array's length and keeps the
        // result as the element count of a new typed array.
        generator.GetEmitter().EmitOpCode(OpCodes.Ldarg_1);
        PushRank(generator);
        generator.GetEmitter().EmitOpCodeMethod(OpCodes.Callvirt, hasAddMethod);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Stloc, flagsLocalBuilder);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Ldloc, flagsLocalBuilder);
        generator.GetEmitter().EmitOpCodeType(OpCodes.Newarr, parameter.GetElementBinding().GetValueType());

        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Stloc, valuesLocalBuilder);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Ldloc, flagsLocalBuilder);
        // With a count of 0 the copy is skipped and the empty array is returned.
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Brfalse, startGetValuesLabel);
        // Copies the last count elements: with length 5 and count 2, elements 3 and 4 land at
        // positions 0 and 1.
        generator.GetEmitter().EmitLdarg(4);
        PushRank(generator);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Ldloc, flagsLocalBuilder);
        generator.GetEmitter().EmitOpCode(OpCodes.Sub);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Ldloc, valuesLocalBuilder);
        generator.GetEmitter().EmitInt(0);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Ldloc, flagsLocalBuilder);
        generator.GetEmitter().EmitOpCodeMethod(OpCodes.Call, countMethod);
        generator.GetEmitter().MarkLabel(startGetValuesLabel);
        generator.GetEmitter().EmitOpCodeLocal(OpCodes.Ldloc, valuesLocalBuilder);
        // The locals go back to the emitter so later cases can reuse them.
        generator.GetEmitter().ReleaseLocal(flagsLocalBuilder);
        generator.GetEmitter().ReleaseLocal(valuesLocalBuilder);
    }

    private static void PushOptionalArgument(MethodBodyEmitter generator, int parameterIndex, ArgumentBinding parameter)
    {
        Label elsePartLabel = generator.GetEmitter().DefineLabel();
        Label endIfLabel = generator.GetEmitter().DefineLabel();
        // Emits "if i < length load element i, else push the default"; with length 1 and an
        // optional parameter at index 2, the default is taken.
        generator.GetEmitter().EmitInt(parameterIndex);
        PushRank(generator);
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Blt, elsePartLabel);
        PushDefaultValue(generator, parameter);
        generator.GetEmitter().EmitOpCodeLabel(OpCodes.Br, endIfLabel);
        generator.GetEmitter().MarkLabel(elsePartLabel);
        PushWriteVariable(generator, parameterIndex, parameter);
        generator.GetEmitter().MarkLabel(endIfLabel);
    }

    /// 
    /// Pushes the rank.
    ///
    /// The generator.
    private static void PushRank(MethodBodyEmitter generator)
    {
        // ldlen yields a native unsigned int, so the length is converted to Int32 for the
        // comparisons and subtraction that use it.
        generator.GetEmitter().EmitLdarg(4);
        generator.GetEmitter().EmitOpCode(OpCodes.Ldlen);
        generator.GetEmitter().EmitOpCode(OpCodes.Conv_I4);
    }

    /// 
    /// Pushes the write variable.
    ///
    /// The generator.
    /// Index of the parameter.
    /// The parameter.
    private static void PushWriteVariable(
        MethodBodyEmitter generator,
        int parameterIndex,
        ArgumentBinding parameter)
    {
        // Loads element i of argument 4 as a reference, then converts it to the parameter type.
        generator.GetEmitter().EmitLdarg(4);
        generator.GetEmitter().EmitInt(parameterIndex);
        generator.GetEmitter().EmitOpCode(OpCodes.Ldelem_Ref);
        PushGetTypeCode(generator, parameter.GetValueType());
    }
    protected override void EmitSetterBody(DescriptorBase method, Int32 jumpTableIndex, MemberInfo member)
    {
        MethodBodyEmitter generator = GetFieldKindGenerator(MemberKind.Set, true);
        PushJumpTable(generator, jumpTableIndex);
        PushObject(generator, method);
        // Setters take the value directly in argument 4, unlike the packed array getters use,
        // typed as the member's result type.
        PushArgument(generator, 0, method.GetResultBinding().GetValueType());
        switch (method.GetBindingKind())
        {
            case BindingKind.Property:
                PushMethod(generator, method, ((PropertyInfo)member).GetSetMethod());
                break;
            case BindingKind.Field:
                PushField(generator, method, (FieldInfo)member);
                break;
            default:
                throw new ArgumentOutOfRangeException("binding");
        }

        // The result is not boxed for a setter call or a field store.
        PushRet(generator, method, false);
    }
    private static void PushField(
        MethodBodyEmitter generator,
        DescriptorBase method,
        FieldInfo field)
    {
        // A static store when IsRequired is set, otherwise an instance store into the pushed
        // target.
        generator.GetEmitter().EmitOpCodeField(method.IsRequired() ? OpCodes.Stsfld : OpCodes.Stfld, field);
    }
    ///
    /// Ends the read.
    ///
    protected override void EmitThrowStubs()
    {
        // Every kind up to Set is visited, but only overrides that received cases get the throw;
        // an index that matched no case ends here with InvalidOperationException.
        for (MemberKind i = 0; i <= MemberKind.Set; ++i)
        {
            MethodBodyEmitter generator = GetFieldKindGenerator(i, false);
            if (generator != null)
            {
                PushNewObject(generator, exceptionConstructor);
                generator.GetEmitter().EmitOpCode(OpCodes.Throw);
            }
        }
    }

    protected override BindingResolverBase CreateInstance(ReflectedMemberSet builder)
    {
        // CreateType bakes the type, after which no further cases can be added.
        ConstructorInfo constructor = typeBuilder.CreateType().GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
            null, GetParameterTypes(baseConstructor), null);
        // The arguments match the forwarding constructor: the target type and the member set.
        return (BindingResolverBase)constructor.Invoke(new Object[] { GetTargetType(), builder });
    }

    private sealed partial class MethodBodyEmitter
    {
        /// <summary>
        /// Wraps the method's IL generator; all emission for one override goes through it.
        /// </summary>
        private readonly ILEmitter emitter;
        private Label? endLabel;

        internal MethodBodyEmitter(MethodBuilder method)
        {
            emitter = new ILEmitter(method.GetILGenerator());
        }
    }

    private sealed partial class ArgumentLoadContext
    {
        /// <summary>
        /// Carries PushGetVariables' state into the EmitElement callback.
        /// </summary>
        public MethodBodyEmitter owner;
        public int index;
        public int argumentSlot;
        public Type argumentType;
    }
}
