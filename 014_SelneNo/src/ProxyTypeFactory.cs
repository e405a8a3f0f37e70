/*
 * Builds at run time a subclass of a given base type whose proxiable properties are served from
 * DeferredValue entries built from a BinaryReader. Each call defines a fresh dynamic assembly
 * holding one type that derives from baseType and implements IElementContainer. Its constructor
 * takes the reader, runs the base parameterless constructor, then fills a private dictionary with
 * one DeferredValue per proxiable property, keyed by property name. Generated getters fetch an
 * entry by name and cast its value, setters throw NotSupportedException, and one more method
 * forwards a long and a Type to a named entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

internal static partial class ProxyTypeFactory
{
    public static Type CreateProxyType(Type baseType)
    {
        PropertyInfo property;
        PropertyInfo storedProperty;
        PropertyBuilder propertyBuilder;
        // The assembly gets a public key and token from StrongNameKeys, giving the generated
        // assembly a strong name.
        AssemblyName assemblyName = new AssemblyName(StringDecoder.DecodeString(312512570))
        {
            HashAlgorithm = System.Configuration.Assemblies.AssemblyHashAlgorithm.SHA1,
            Flags = AssemblyNameFlags.PublicKey,
        };
        assemblyName.SetPublicKey(StrongNameKeys.bdvf());
        assemblyName.SetPublicKeyToken(StrongNameKeys.bdve());
        // Run access keeps the assembly in memory only; since each call defines a new assembly,
        // repeated calls for one base type yield distinct types.
        TypeBuilder typeBuilder = AssemblyBuilder.
            DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run).
            DefineDynamicModule(StringDecoder.DecodeString(312513495)).
            DefineType(baseType.Name + StringDecoder.DecodeString(312513522),
                TypeAttributes.BeforeFieldInit | TypeAttributes.AutoClass, baseType);
        typeBuilder.AddInterfaceImplementation(typeof(IElementContainer));
        ILGenerator il;
        Type dictionaryType = typeof(Dictionary<string, DeferredValue>);
        // This read-only private dictionary is shared by the constructor, every getter and the
        // final method; its keys are property names.
        FieldBuilder valuesField = typeBuilder.DefineField(StringDecoder.DecodeString(312513409), dictionaryType, FieldAttributes.Private | FieldAttributes.InitOnly);
        ILGenerator ctorIl = typeBuilder.DefineConstructor(MethodAttributes.Public,
            CallingConventions.Standard, new[] {typeof(BinaryReader)}).GetILGenerator();
        ctorIl.Emit(OpCodes.Ldarg_0);
        // baseType needs a public parameterless instance constructor, and the generated
        // constructor chains to it before anything else.
        ctorIl.Emit(OpCodes.Call, baseType.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, new Type[0], null));
        ctorIl.Emit(OpCodes.Nop);
        ctorIl.Emit(OpCodes.Nop);
        ctorIl.Emit(OpCodes.Ldarg_0);
        ctorIl.Emit(OpCodes.Newobj, dictionaryType.GetConstructor(Type.EmptyTypes));
        ctorIl.Emit(OpCodes.Stfld, valuesField);
        Type valueType = typeof(DeferredValue);
        // Adds one entry per proxiable property, each DeferredValue built from the same reader
        // argument, in the order til yields the properties.
        foreach (PropertyInfo candidate in til(baseType))
        {
            storedProperty = candidate;
            if (!IsProxiable(storedProperty))
                continue;

            ctorIl.Emit(OpCodes.Ldarg_0);
            ctorIl.Emit(OpCodes.Ldfld, valuesField);
            ctorIl.Emit(OpCodes.Ldstr, storedProperty.Name);
            ctorIl.Emit(OpCodes.Ldarg_1);
            ctorIl.Emit(OpCodes.Newobj, valueType.GetConstructor(new[] {typeof(BinaryReader)}));
            // Stores the new DeferredValue under the property name through a dictionary method
            // that takes a string and a DeferredValue.
            ctorIl.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(StringDecoder.DecodeString(312689687), new[] {typeof(string), valueType}));
            ctorIl.Emit(OpCodes.Nop);
        }

        ctorIl.Emit(OpCodes.Ret);
        // This loop filters with the same IsProxiable test as the constructor loop, so each
        // generated getter looks up a name the constructor stored.
        foreach (PropertyInfo candidate in til(baseType))
        {
            property = candidate;
            if (!IsProxiable(property))
                continue;

            propertyBuilder =
                typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, default(Type[]));
            // Virtual without NewSlot lets each accessor take a matching virtual slot of the base
            // type instead of opening a new one.
            MethodAttributes accessorAttributes = MethodAttributes.Public | MethodAttributes.Virtual
                                                                          | MethodAttributes.HideBySig
                                                                          | MethodAttributes.SpecialName;
            MethodBuilder getter = typeBuilder.DefineMethod(StringDecoder.DecodeString(312513427) + property.Name, accessorAttributes, property.PropertyType, Type.EmptyTypes);
            il = getter.GetILGenerator();
            il.Emit(OpCodes.Nop);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, valuesField);
            il.Emit(OpCodes.Ldstr, property.Name);
            // The entry is fetched by property name, a parameterless DeferredValue method supplies
            // the value, and castclass converts it to the property type.
            il.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(StringDecoder.DecodeString(312513446), new[] {typeof(string)}));
            il.Emit(OpCodes.Callvirt, valueType.GetMethod(StringDecoder.DecodeString(312689619), Type.EmptyTypes));
            il.Emit(OpCodes.Castclass, property.PropertyType);
            il.Emit(OpCodes.Ret);
            propertyBuilder.SetGetMethod(getter);
            // Read-only properties get only a getter; writable ones get a setter that always
            // throws, so values on the proxy cannot be assigned.
            if (!property.CanWrite)
                continue;

            MethodBuilder setter = typeBuilder.DefineMethod(StringDecoder.DecodeString(312513465) + property.Name, accessorAttributes, default(Type),
                new[] {property.PropertyType});
            ILGenerator setterIl = setter.GetILGenerator();
            setterIl.Emit(OpCodes.Nop);
            setterIl.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(Type.EmptyTypes));
            setterIl.Emit(OpCodes.Throw);
            propertyBuilder.SetSetMethod(setter);
        }

        // This public, final, new-slot void method takes a string, a long and a Type, looks up the
        // entry named by the string and passes the long and Type to a DeferredValue method.
        il = typeBuilder.DefineMethod(
                StringDecoder.DecodeString(312513356),
                MethodAttributes.Public | MethodAttributes.Virtual
                                        | MethodAttributes.HideBySig
                                        | MethodAttributes.Final | MethodAttributes.NewSlot, default(Type),
                new[] {typeof(string), typeof(long), typeof(Type)})
            .GetILGenerator();
        il.Emit(OpCodes.Nop);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, valuesField);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(StringDecoder.DecodeString(312513446), new[] {typeof(string)}));
        il.Emit(OpCodes.Ldarg_2);
        il.Emit(OpCodes.Ldarg_3);
        il.Emit(OpCodes.Callvirt, valueType.GetMethod(StringDecoder.DecodeString(312513391), new[] {typeof(long), typeof(Type)}));
        il.Emit(OpCodes.Nop);
        il.Emit(OpCodes.Ret);
        // Creating the type completes the builder, so nothing more can be added to this type
        // afterwards.
        return typeBuilder.CreateTypeInfo().AsType();
    }

    /// <summary>
    /// Generic list properties qualify outright; any other property must be writable, have a
    /// virtual getter and have a class type with a public parameterless constructor, so an int or a
    /// string property returns false.
    /// </summary>
    public static bool IsProxiable(PropertyInfo property)
    {
        if (HasSerializableType(property)) return true;

        if (property.CanWrite && property.GetGetMethod().IsVirtual)
            return property.PropertyType.IsClass &&
                   property.PropertyType.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null,
                       new Type[0], null) != null;

        return false;
    }

    /// <summary>
    /// Delegates the check to ObjectSerializer.IsGenericListType on the property's declared type.
    /// </summary>
    public static bool HasSerializableType(PropertyInfo property) => ObjectSerializer.IsGenericListType(property.PropertyType);
}
