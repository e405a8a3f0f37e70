/*
 * Builds at run time a subclass of a given type whose eligible properties are read lazily from a
 * BinaryReader. The generated constructor fills a private name-to-LazyBinaryValue dictionary with
 * one entry per proxied property, and every entry shares the same reader. The generated getters
 * fetch their entry by property name, and an ISchemaRegistry method forwards a position and a type
 * to the entry found by name. Both emission loops apply IsProxiedProperty to the same candidates,
 * so every getter has a matching entry. Each call defines a new dynamic assembly and type.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

internal static partial class DynamicProxyFactory
{
    public static Type CreateProxyType(Type baseType)
    {
        AssemblyName assemblyName = new AssemblyName(StringTable.DecodeString(2109622369));
        assemblyName.HashAlgorithm = AssemblyHashAlgorithm.SHA1;
        assemblyName.Flags = AssemblyNameFlags.PublicKey;
        assemblyName.SetPublicKey(ByteSignatures.GetEmptyBytes());
        assemblyName.SetPublicKeyToken(ByteSignatures.GetDefaultSignature());
        // Run-only access: the assembly lives in memory and cannot be saved.
        AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
        ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule(StringTable.DecodeString(2109624198));
        // The new type derives from baseType and is named after it with a suffix.
        TypeBuilder typeBuilder = moduleBuilder.DefineType(baseType.Name + StringTable.DecodeString(2109624225), TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit, baseType);
        typeBuilder.AddInterfaceImplementation(typeof(ISchemaRegistry));
        Type type = typeof(Dictionary<string, LazyBinaryValue>);
        // Private and init-only, so only the generated constructor may store it.
        FieldBuilder fieldBuilder = typeBuilder.DefineField(StringTable.DecodeString(2109624276), type, FieldAttributes.Private | FieldAttributes.InitOnly);
        ILGenerator ilgenerator = typeBuilder.DefineConstructor(MethodAttributes.Public,
            CallingConventions.Standard,
            new Type[]
            {
                typeof(BinaryReader)
            }).GetILGenerator();
        // Calls the base public parameterless constructor first; baseType must have one, since the
        // lookup returns null otherwise.
        ilgenerator.Emit(OpCodes.Ldarg_0);
        ilgenerator.Emit(OpCodes.Call,
            baseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null));
        ilgenerator.Emit(OpCodes.Nop);
        ilgenerator.Emit(OpCodes.Nop);
        // Creates the dictionary before any entry is added to it.
        ilgenerator.Emit(OpCodes.Ldarg_0);
        ilgenerator.Emit(OpCodes.Newobj, type.GetConstructor(Type.EmptyTypes));
        ilgenerator.Emit(OpCodes.Stfld, fieldBuilder);
        Type type2 = typeof(LazyBinaryValue);
        foreach (PropertyInfo candidate in GetCandidateProperties(baseType))
        {
            if (DynamicProxyFactory.IsProxiedProperty(candidate))
            {
                // For each proxied property this pushes the dictionary, the property name and a
                // new LazyBinaryValue over constructor argument 1, the BinaryReader. It then calls
                // the dictionary method with a (string, LazyBinaryValue) signature chosen by its
                // encoded name.
                ilgenerator.Emit(OpCodes.Ldarg_0);
                ilgenerator.Emit(OpCodes.Ldfld, fieldBuilder);
                ilgenerator.Emit(OpCodes.Ldstr, candidate.Name);
                ilgenerator.Emit(OpCodes.Ldarg_1);
                ilgenerator.Emit(OpCodes.Newobj, type2.GetConstructor(new Type[]
                {
                    typeof(BinaryReader)
                }));
                ilgenerator.Emit(OpCodes.Callvirt, type.GetMethod(StringTable.DecodeString(2109500979), new Type[]
                {
                    typeof(string),
                    type2
                }));
                ilgenerator.Emit(OpCodes.Nop);
            }
        }

        ilgenerator.Emit(OpCodes.Ret);
        foreach (PropertyInfo propertyInfo in GetCandidateProperties(baseType))
        {
            if (DynamicProxyFactory.IsProxiedProperty(propertyInfo))
            {
                PropertyBuilder propertyBuilder =
                    typeBuilder.DefineProperty(propertyInfo.Name, PropertyAttributes.None, propertyInfo.PropertyType, null);
                // Family and FamANDAssem are bits already contained in Public, so the accessors
                // stay public; Virtual without NewSlot lets a matching virtual base accessor be
                // overridden.
                MethodAttributes methodAttributes = MethodAttributes.Public | MethodAttributes.SpecialName |
                                                    MethodAttributes.HideBySig | MethodAttributes.Virtual |
                                                    MethodAttributes.Family | MethodAttributes.FamANDAssem;
                MethodBuilder methodBuilder = typeBuilder.DefineMethod(StringTable.DecodeString(2109624262) + propertyInfo.Name, methodAttributes, propertyInfo.PropertyType, Type.EmptyTypes);
                ILGenerator ilgenerator2 = methodBuilder.GetILGenerator();
                ilgenerator2.Emit(OpCodes.Nop);
                // The getter looks the entry up by property name, calls a parameterless
                // LazyBinaryValue method on it and casts the result to the property type.
                ilgenerator2.Emit(OpCodes.Ldarg_0);
                ilgenerator2.Emit(OpCodes.Ldfld, fieldBuilder);
                ilgenerator2.Emit(OpCodes.Ldstr, propertyInfo.Name);
                ilgenerator2.Emit(OpCodes.Callvirt, type.GetMethod(StringTable.DecodeString(2109624269), new Type[]
                {
                    typeof(string)
                }));
                ilgenerator2.Emit(OpCodes.Callvirt, type2.GetMethod(StringTable.DecodeString(2109501434), Type.EmptyTypes));
                ilgenerator2.Emit(OpCodes.Castclass, propertyInfo.PropertyType);
                ilgenerator2.Emit(OpCodes.Ret);
                propertyBuilder.SetGetMethod(methodBuilder);
                // Writable properties get a setter that always throws NotSupportedException, so
                // values only ever come from the reader.
                if (propertyInfo.CanWrite)
                {
                    MethodBuilder methodBuilder2 = typeBuilder.DefineMethod(StringTable.DecodeString(2109624316) + propertyInfo.Name, methodAttributes, null, new Type[]
                    {
                        propertyInfo.PropertyType
                    });
                    ILGenerator ilgenerator3 = methodBuilder2.GetILGenerator();
                    ilgenerator3.Emit(OpCodes.Nop);
                    ilgenerator3.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(Type.EmptyTypes));
                    ilgenerator3.Emit(OpCodes.Throw);
                    propertyBuilder.SetSetMethod(methodBuilder2);
                }
            }
        }

        // Implements the interface method with NewSlot and Final. It takes a name, a long and a
        // Type, and passes the last two to a LazyBinaryValue method on the entry found by name,
        // returning nothing.
        ILGenerator ilgenerator4 =
            typeBuilder.DefineMethod(StringTable.DecodeString(2109624299),
                MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, null,
                new Type[]
                {
                    typeof(string),
                    typeof(long),
                    typeof(Type)
                }).GetILGenerator();
        ilgenerator4.Emit(OpCodes.Nop);
        ilgenerator4.Emit(OpCodes.Ldarg_0);
        ilgenerator4.Emit(OpCodes.Ldfld, fieldBuilder);
        ilgenerator4.Emit(OpCodes.Ldarg_1);
        ilgenerator4.Emit(OpCodes.Callvirt, type.GetMethod(StringTable.DecodeString(2109624269), new Type[]
        {
            typeof(string)
        }));
        ilgenerator4.Emit(OpCodes.Ldarg_2);
        ilgenerator4.Emit(OpCodes.Ldarg_3);
        ilgenerator4.Emit(OpCodes.Callvirt, type2.GetMethod(StringTable.DecodeString(2109624074), new Type[]
        {
            typeof(long),
            typeof(Type)
        }));
        ilgenerator4.Emit(OpCodes.Nop);
        ilgenerator4.Emit(OpCodes.Ret);
        return typeBuilder.CreateType();
    }

    public static bool IsProxiedProperty(PropertyInfo property)
    {
        // A property qualifies if ObjectSerializer can handle its type, or if it is writable, has
        // a virtual getter and its type is a class with a public parameterless constructor.
        return DynamicProxyFactory.IsDirectlySerialized(property) || (property.CanWrite && property.GetGetMethod().IsVirtual && property.PropertyType.IsClass && property.PropertyType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null) != null);
    }

    public static bool IsDirectlySerialized(PropertyInfo property)
    {
        return ObjectSerializer.CanSerialize(property.PropertyType);
    }

    private static bool IsReadable(PropertyInfo property)
    {
        return property.CanRead;
    }

    private static Mapper<PropertyInfo, bool> propertyCache;
}
