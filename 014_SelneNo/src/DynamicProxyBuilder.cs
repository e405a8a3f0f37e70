/*
 * Generates at run time a subclass of a given base type that implements IRecordWriter and backs
 * selected properties with BinaryValueStore objects kept in a private string-keyed dictionary. The
 * emitted constructor takes a BinaryReader, calls the base public parameterless constructor,
 * creates the dictionary, and stores one new store per proxied property, each built from the same
 * reader and keyed by property name. Each proxied property gets a getter that fetches its store by
 * name and casts the result; writable ones get a setter that throws. The write method forwards a
 * long and a Type to the store named by its string argument.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Configuration.Assemblies;

internal static partial class DynamicProxyBuilder
{
    public static Type BuildProxyType(Type baseType)
    {
        // The dynamic assembly gets a strong name whose public key and token come from
        // KeyMaterial, with SHA1 set as the hash algorithm.
        AssemblyName assemblyName = new AssemblyName(StringTable.GetString(1522911638));
        assemblyName.HashAlgorithm = AssemblyHashAlgorithm.SHA1;
        assemblyName.Flags = AssemblyNameFlags.PublicKey;
        assemblyName.SetPublicKey(KeyMaterial.GetPublicKeyBlob());
        assemblyName.SetPublicKeyToken(KeyMaterial.GetSaltBytes());
        // Run access keeps the assembly in memory only, and each call defines a fresh assembly and
        // a fresh proxy type.
        AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
        ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule(StringTable.GetString(1522911357));
        // The base type must be inheritable, or CreateType fails.
        TypeBuilder typeBuilder = moduleBuilder.DefineType(baseType.Name + StringTable.GetString(1522911326), TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit, baseType);
        typeBuilder.AddInterfaceImplementation(typeof(IRecordWriter));
        Type storeMapType = typeof(Dictionary<string, BinaryValueStore>);
        FieldBuilder storeField = typeBuilder.DefineField(StringTable.GetString(1522911307), storeMapType, FieldAttributes.Private | FieldAttributes.InitOnly);
        ConstructorBuilder constructor = typeBuilder.DefineConstructor(MethodAttributes.Public,
            CallingConventions.Standard, new Type[] {typeof(BinaryReader)});
        ILGenerator ctorIl = constructor.GetILGenerator();
        ctorIl.Emit(OpCodes.Ldarg_0);
        // The base type needs a public parameterless instance constructor; otherwise
        // GetConstructor yields null and emitting the call fails.
        ctorIl.Emit(OpCodes.Call, baseType.GetConstructor(BindingFlags.Public |
                                              BindingFlags.Instance,
            null, new Type[0], null));
        ctorIl.Emit(OpCodes.Nop);
        ctorIl.Emit(OpCodes.Nop);
        // The dictionary must exist before any store is added to it, so it is assigned right after
        // the base constructor call.
        ctorIl.Emit(OpCodes.Ldarg_0);
        ctorIl.Emit(OpCodes.Newobj, storeMapType.GetConstructor(Type.EmptyTypes));
        ctorIl.Emit(OpCodes.Stfld, storeField);
        Type storeType = typeof(BinaryValueStore);
        // GetCandidateProperties is walked twice with the same filter. The constructor loop and
        // the property loop must see the same properties, or a getter would look up a name that
        // was never stored.
        foreach (PropertyInfo property in GetCandidateProperties(baseType))
        {
            if (IsProxiedProperty(property))
            {
                ctorIl.Emit(OpCodes.Ldarg_0);
                ctorIl.Emit(OpCodes.Ldfld, storeField);
                ctorIl.Emit(OpCodes.Ldstr, property.Name);
                // Stack for the call: the map, the property name, and a new store built from
                // argument 1, the BinaryReader; the map method named by the string table takes
                // (string, BinaryValueStore).
                ctorIl.Emit(OpCodes.Ldarg_1);
                ctorIl.Emit(OpCodes.Newobj, storeType.GetConstructor(new Type[] {typeof(BinaryReader)}));
                ctorIl.Emit(OpCodes.Callvirt, storeMapType.GetMethod(StringTable.GetString(1522932630), new Type[] {typeof(string), storeType}));
                ctorIl.Emit(OpCodes.Nop);
            }
        }

        ctorIl.Emit(OpCodes.Ret);
        foreach (PropertyInfo property in GetCandidateProperties(baseType))
        {
            if (IsProxiedProperty(property))
            {
                // Accessors are Virtual without NewSlot, so they override a base virtual accessor
                // with the same name and signature; their name prefixes come from the string
                // table.
                PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, null);
                MethodAttributes accessorAttributes = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
                MethodBuilder getter =
                    typeBuilder.DefineMethod(StringTable.GetString(1522911289) + property.Name, accessorAttributes, property.PropertyType, Type.EmptyTypes);
                ILGenerator getterIl = getter.GetILGenerator();
                getterIl.Emit(OpCodes.Nop);
                getterIl.Emit(OpCodes.Ldarg_0);
                getterIl.Emit(OpCodes.Ldfld, storeField);
                getterIl.Emit(OpCodes.Ldstr, property.Name);
                // Fetches the store by property name, calls its parameterless method, and casts
                // the result to the property type; Castclass throws InvalidCastException if the
                // object is of another type.
                getterIl.Emit(OpCodes.Callvirt, storeMapType.GetMethod(StringTable.GetString(1522911266), new Type[] {typeof(string)}));
                getterIl.Emit(OpCodes.Callvirt, storeType.GetMethod(StringTable.GetString(1522932485), Type.EmptyTypes));
                getterIl.Emit(OpCodes.Castclass, property.PropertyType);
                getterIl.Emit(OpCodes.Ret);
                propertyBuilder.SetGetMethod(getter);
                // Only properties writable in the base get a setter here, and that setter always
                // throws NotSupportedException, so proxied properties are read-only through the
                // proxy.
                if (property.CanWrite)
                {
                    MethodBuilder setter = typeBuilder.DefineMethod(StringTable.GetString(1522911251) + property.Name, accessorAttributes, null,
                        new Type[] {property.PropertyType});
                    ILGenerator setterIl = setter.GetILGenerator();
                    setterIl.Emit(OpCodes.Nop);
                    setterIl.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(Type.EmptyTypes));
                    setterIl.Emit(OpCodes.Throw);
                    propertyBuilder.SetSetMethod(setter);
                }
            }
        }

        // Final, Virtual and NewSlot give this method its own slot, which implements an
        // IRecordWriter member taking (string, long, Type); its name from the string table must
        // match that member for CreateType to succeed.
        MethodBuilder writeMethod = typeBuilder.DefineMethod(StringTable.GetString(1522911236),
            MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, null,
            new Type[] {typeof(string), typeof(long), typeof(Type)});
        ILGenerator writeIl = writeMethod.GetILGenerator();
        writeIl.Emit(OpCodes.Nop);
        writeIl.Emit(OpCodes.Ldarg_0);
        writeIl.Emit(OpCodes.Ldfld, storeField);
        // Argument 1 selects the store by name; arguments 2 and 3 are passed on to the store's
        // (long, Type) method.
        writeIl.Emit(OpCodes.Ldarg_1);
        writeIl.Emit(OpCodes.Callvirt, storeMapType.GetMethod(StringTable.GetString(1522911266), new Type[] {typeof(string)}));
        writeIl.Emit(OpCodes.Ldarg_2);
        writeIl.Emit(OpCodes.Ldarg_3);
        writeIl.Emit(OpCodes.Callvirt, storeType.GetMethod(StringTable.GetString(1522911461), new Type[] {typeof(long), typeof(Type)}));
        writeIl.Emit(OpCodes.Nop);
        writeIl.Emit(OpCodes.Ret);
        return typeBuilder.CreateType();
    }

    /// <summary>
    /// Example: a writable, virtual string property fails because string has no public
    /// parameterless constructor, while any property whose type IsGenericList accepts passes,
    /// whatever its setter or getter.
    /// </summary>
    public static bool IsProxiedProperty(PropertyInfo property)
    {
        if (IsSimpleProperty(property))
        {
            return true;
        }

        return property.CanWrite && property.GetGetMethod().IsVirtual && property.PropertyType.IsClass &&
               property.PropertyType.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, new Type[0], null) !=
               null;
    }

    public static bool IsSimpleProperty(PropertyInfo property)
    {
        return TypedObjectSerializer.IsGenericList(property.PropertyType);
    }
}
