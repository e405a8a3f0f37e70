/*
 * Builds at run time a subclass of a given type whose selected properties are backed by
 * per-property state objects kept in a private readonly Dictionary<string, IPropertyState>. The
 * emitted constructor takes a BinaryReader and creates one state object per proxied property;
 * overriding getters return the cast result of a call on the matching state object, setters throw,
 * and one extra method forwards a long and a Type to a state object named by a string. Constructor
 * and accessors are emitted from the same filtered property sequence, so their entries line up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Configuration.Assemblies;
internal static class TypeProxyFactory
{
    public static Type EmitProxyType(Type baseType)
    {
        AssemblyName assemblyName = new AssemblyName(ResourceStrings.GetString(-1405869057))
        {
            HashAlgorithm = System.Configuration.Assemblies.AssemblyHashAlgorithm.SHA1, Flags = AssemblyNameFlags.PublicKey
        };
        assemblyName.SetPublicKey(KeyMaterial.PublicKeyBlob());
        assemblyName.SetPublicKeyToken(KeyMaterial.KeyBytes());
        ILGenerator ctorIl, setValueIl;
        // Run access keeps the assembly in memory, and nothing caches the result, so each call
        // creates a separate type, named baseType.Name plus a resource suffix.
        TypeBuilder typeBuilder = AssemblyBuilder.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run).DefineDynamicModule(ResourceStrings.GetString(-1405869288)).DefineType(baseType.Name + ResourceStrings.GetString(-1405869241), TypeAttributes.BeforeFieldInit | TypeAttributes.AutoClass, baseType);
        typeBuilder.AddInterfaceImplementation(typeof(IStateful));
        ILGenerator getterIl;
        Type dictionaryType = typeof(Dictionary<string, IPropertyState>);
        FieldBuilder stateField = typeBuilder.DefineField(ResourceStrings.GetString(-1405869230), dictionaryType, FieldAttributes.InitOnly | FieldAttributes.Private);
        ctorIl = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new Type[]
        {
            typeof(BinaryReader)
        }).GetILGenerator();
        ctorIl.Emit(OpCodes.Ldarg_0);
        // The base type needs a public parameterless constructor; otherwise the lookup returns
        // null and emitting the call fails.
        ctorIl.Emit(OpCodes.Call, baseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null));
        ctorIl.Emit(OpCodes.Nop);
        ctorIl.Emit(OpCodes.Nop);
        ctorIl.Emit(OpCodes.Ldarg_0);
        // The dictionary is assigned only after the base constructor returns, so an overridden
        // getter reached from base constructor code would see a null field.
        ctorIl.Emit(OpCodes.Newobj, dictionaryType.GetConstructor(Type.EmptyTypes));
        ctorIl.Emit(OpCodes.Stfld, stateField);
        Type stateType = typeof(IPropertyState);
        // Every state object is built from the same BinaryReader argument, in the order
        // GetReadableProperties yields properties; the stack then holds dictionary, name and state
        // object for the dictionary method with (string, IPropertyState) parameters.
        foreach(PropertyInfo property in GetReadableProperties(baseType))
        {
            if(IsProxiedProperty(property))
            {
                ctorIl.Emit(OpCodes.Ldarg_0);
                ctorIl.Emit(OpCodes.Ldfld, stateField);
                ctorIl.Emit(OpCodes.Ldstr, property.Name);
                ctorIl.Emit(OpCodes.Ldarg_1);
                ctorIl.Emit(OpCodes.Newobj, stateType.GetConstructor(new Type[]
                {
                    typeof(BinaryReader)
                }));
                ctorIl.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(ResourceStrings.GetString(-1405736609), new Type[]
                {
                    typeof(string), stateType
                }));
                ctorIl.Emit(OpCodes.Nop);
            }
        }

        ctorIl.Emit(OpCodes.Ret);
        foreach(PropertyInfo property in GetReadableProperties(baseType))
        {
            if(IsProxiedProperty(property))
            {
                PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, null);
                // Family plus FamANDAssem sets the access bits to 6, which is Public; Virtual
                // without NewSlot reuses the slot of a same-named base virtual accessor when one
                // exists.
                MethodAttributes accessorAttributes = MethodAttributes.SpecialName | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem;
                MethodBuilder getter = typeBuilder.DefineMethod(ResourceStrings.GetString(-1405869212) + property.Name, accessorAttributes, property.PropertyType, Type.EmptyTypes);
                getterIl = getter.GetILGenerator();
                getterIl.Emit(OpCodes.Nop);
                getterIl.Emit(OpCodes.Ldarg_0);
                getterIl.Emit(OpCodes.Ldfld, stateField);
                getterIl.Emit(OpCodes.Ldstr, property.Name);
                getterIl.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(ResourceStrings.GetString(-1405869205), new Type[]
                {
                    typeof(string)
                }));
                // The looked-up state object's parameterless method result is cast to the property
                // type, so a result of another type throws InvalidCastException.
                getterIl.Emit(OpCodes.Callvirt, stateType.GetMethod(ResourceStrings.GetString(-1405735269), Type.EmptyTypes));
                getterIl.Emit(OpCodes.Castclass, property.PropertyType);
                getterIl.Emit(OpCodes.Ret);
                propertyBuilder.SetGetMethod(getter);
                if(property.CanWrite)
                {
                    MethodBuilder setter = typeBuilder.DefineMethod(ResourceStrings.GetString(-1405869190) + property.Name, accessorAttributes, null, new Type[]
                    {
                        property.PropertyType
                    });
                    ILGenerator setterIl = setter.GetILGenerator();
                    setterIl.Emit(OpCodes.Nop);
                    // Writable base properties get a setter that always throws
                    // NotSupportedException.
                    setterIl.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(Type.EmptyTypes));
                    setterIl.Emit(OpCodes.Throw);
                    propertyBuilder.SetSetMethod(setter);
                }
            }
        }

        setValueIl = typeBuilder.DefineMethod(ResourceStrings.GetString(-1405862783), MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.Final | MethodAttributes.NewSlot | MethodAttributes.Family | MethodAttributes.FamANDAssem, null, new Type[]
        {
            typeof(string), typeof(long), typeof(Type)
        }).GetILGenerator();
        setValueIl.Emit(OpCodes.Nop);
        setValueIl.Emit(OpCodes.Ldarg_0);
        setValueIl.Emit(OpCodes.Ldfld, stateField);
        setValueIl.Emit(OpCodes.Ldarg_1);
        // The string argument selects the state object, which then receives the long and Type
        // arguments.
        setValueIl.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(ResourceStrings.GetString(-1405869205), new Type[]
        {
            typeof(string)
        }));
        setValueIl.Emit(OpCodes.Ldarg_2);
        setValueIl.Emit(OpCodes.Ldarg_3);
        setValueIl.Emit(OpCodes.Callvirt, stateType.GetMethod(ResourceStrings.GetString(-1405862752), new Type[]
        {
            typeof(long), typeof(Type)
        }));
        setValueIl.Emit(OpCodes.Nop);
        setValueIl.Emit(OpCodes.Ret);
        return typeBuilder.CreateTypeInfo().AsType();
    }

    public static IEnumerable<PropertyInfo> GetReadableProperties(Type type)
    {
        // The selector passed to m returns CanRead and is built once, on first use, then kept in
        // CachedFilter.
        return Sequences.d<PropertyInfo>((IEnumerable<PropertyInfo>)type.GetProperties(BindingFlags.Instance | BindingFlags.Public)).m(PropertyReadFilter.CachedFilter ?? (PropertyReadFilter.CachedFilter = new Selector<PropertyInfo, bool>(PropertyReadFilter.Instance.IsReadable)));
    }

    public static bool IsProxiedProperty(PropertyInfo property)
    {
        // Whatever ObjectSerializer.IsGenericListType accepts qualifies without the later checks.
        if(IsPrimitiveProperty(property))
        {
            return true;
        }
        // Otherwise the property must be writable, have a virtual public getter, and be a class
        // type with a public parameterless constructor; the chain stops at the first failed test.
        return property.CanWrite && property.GetGetMethod().IsVirtual && property.PropertyType.IsClass && property.PropertyType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null) != null;
    }

    public static bool IsPrimitiveProperty(PropertyInfo property)
    {
        return ObjectSerializer.IsGenericListType(property.PropertyType);
    }

    [Serializable]
    private sealed class PropertyReadFilter
    {
        public static Selector<PropertyInfo, bool> CachedFilter;
        public static readonly PropertyReadFilter Instance = new PropertyReadFilter();
        public PropertyReadFilter()
        {
        }

        internal bool IsReadable(PropertyInfo property)
        {
            return property.CanRead;
        }
    }
}
