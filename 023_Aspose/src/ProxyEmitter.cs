/*
 * Generates, at run time, a subclass of a given type whose chosen public properties are served
 * from per-property StreamedValue objects built from a BinaryReader. CreateProxyType defines an
 * in-memory assembly that carries a public key, and a type that derives from baseType, implements
 * IProxyMarker and has a private dictionary keyed by property name. The emitted constructor fills
 * that dictionary, and each emitted getter reads its value back from it. Setters always throw, and
 * one extra method forwards a name, a long and a Type to the matching StreamedValue.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

internal static class ProxyEmitter
{
  public static Type CreateProxyType(Type baseType)
  {
    // The name gets SHA1 hashing and the PublicKey flag, and the key and token are set next.
    // AssemblyBuilderAccess.Run makes the assembly executable only in memory; it is never saved.
    AssemblyName name = new AssemblyName(ResourceCache.Lookup(596820844))
    {
      HashAlgorithm = System.Configuration.Assemblies.AssemblyHashAlgorithm.SHA1,
      Flags = AssemblyNameFlags.PublicKey
    };
    name.SetPublicKey(SigningKeys.PublicKeyBlob());
    name.SetPublicKeyToken(SigningKeys.PublicKeyToken());
    // The new type is named baseType.Name plus a suffix taken from ResourceCache, and it inherits
    // from baseType, so baseType must be a class that can be derived from.
    TypeBuilder typeBuilder = AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run).DefineDynamicModule(ResourceCache.Lookup(596820809)).DefineType(baseType.Name + ResourceCache.Lookup(596820628), TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit, baseType);
    typeBuilder.AddInterfaceImplementation(typeof (IProxyMarker));
    Type dictionaryType = typeof (Dictionary<string, StreamedValue>);
    // The field is InitOnly, so only the emitted constructor stores into it. It maps each proxied
    // property name to its StreamedValue.
    FieldBuilder field = typeBuilder.DefineField(ResourceCache.Lookup(596820611), dictionaryType, FieldAttributes.Private | FieldAttributes.InitOnly);
    ILGenerator constructorIl = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new Type[1]
    {
      typeof (BinaryReader)
    }).GetILGenerator();
    constructorIl.Emit(OpCodes.Ldarg_0);
    // baseType needs a public parameterless instance constructor, because GetConstructor returns
    // null otherwise and emitting the call fails. The base constructor runs before the dictionary
    // is created and stored.
    constructorIl.Emit(OpCodes.Call, baseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, (Binder) null, new Type[0], (ParameterModifier[]) null));
    constructorIl.Emit(OpCodes.Nop);
    constructorIl.Emit(OpCodes.Nop);
    constructorIl.Emit(OpCodes.Ldarg_0);
    constructorIl.Emit(OpCodes.Newobj, dictionaryType.GetConstructor(Type.EmptyTypes));
    constructorIl.Emit(OpCodes.Stfld, (FieldInfo) field);
    Type valueType = typeof (StreamedValue);
    // This filter pair, GetProxiableProperties then ShouldProxyProperty, must match the one in the
    // getter loop below, or a getter would look up a name that was never put in the dictionary.
    foreach (PropertyInfo property in ProxyEmitter.GetProxiableProperties(baseType))
    {
      if (ProxyEmitter.ShouldProxyProperty(property))
      {
        constructorIl.Emit(OpCodes.Ldarg_0);
        constructorIl.Emit(OpCodes.Ldfld, (FieldInfo) field);
        constructorIl.Emit(OpCodes.Ldstr, property.Name);
        constructorIl.Emit(OpCodes.Ldarg_1);
        // The stack now holds the dictionary, the property name and a new StreamedValue built from
        // the constructor's reader argument. Every entry gets the same reader instance,
        // constructed in property enumeration order.
        constructorIl.Emit(OpCodes.Newobj, valueType.GetConstructor(new Type[1]
        {
          typeof (BinaryReader)
        }));
        constructorIl.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(ResourceCache.Lookup(596694127), new Type[2]
        {
          typeof (string),
          valueType
        }));
        constructorIl.Emit(OpCodes.Nop);
      }
    }
    constructorIl.Emit(OpCodes.Ret);
    foreach (PropertyInfo property in ProxyEmitter.GetProxiableProperties(baseType))
    {
      if (ProxyEmitter.ShouldProxyProperty(property))
      {
        PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, (Type[]) null);
        // FamANDAssem (2) | Family (4) = 6, which is the Public access value. Virtual without
        // NewSlot lets these accessors override the base accessors of the same name and signature.
        MethodAttributes attributes = MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
        MethodBuilder getter = typeBuilder.DefineMethod(ResourceCache.Lookup(596820725) + property.Name, attributes, property.PropertyType, Type.EmptyTypes);
        ILGenerator getterIl = getter.GetILGenerator();
        getterIl.Emit(OpCodes.Nop);
        getterIl.Emit(OpCodes.Ldarg_0);
        getterIl.Emit(OpCodes.Ldfld, (FieldInfo) field);
        getterIl.Emit(OpCodes.Ldstr, property.Name);
        // The getter fetches the entry with the dictionary's one-string method, calls the
        // parameterless StreamedValue method on it and casts the result with Castclass to the
        // property type.
        getterIl.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(ResourceCache.Lookup(596820728), new Type[1]
        {
          typeof (string)
        }));
        getterIl.Emit(OpCodes.Callvirt, valueType.GetMethod(ResourceCache.Lookup(596693931), Type.EmptyTypes));
        getterIl.Emit(OpCodes.Castclass, property.PropertyType);
        getterIl.Emit(OpCodes.Ret);
        propertyBuilder.SetGetMethod(getter);
        // Only writable base properties get a setter, and it always throws NotSupportedException,
        // so a proxied value can't be changed through the proxy.
        if (property.CanWrite)
        {
          MethodBuilder setter = typeBuilder.DefineMethod(ResourceCache.Lookup(596820715) + property.Name, attributes, (Type) null, new Type[1]
          {
            property.PropertyType
          });
          ILGenerator setterIl = setter.GetILGenerator();
          setterIl.Emit(OpCodes.Nop);
          setterIl.Emit(OpCodes.Newobj, typeof (NotSupportedException).GetConstructor(Type.EmptyTypes));
          setterIl.Emit(OpCodes.Throw);
          propertyBuilder.SetSetMethod(setter);
        }
      }
    }
    // The access bits add up to Public as above. Final | Virtual | NewSlot makes this a new
    // virtual slot that derived types can't override. It returns nothing.
    ILGenerator il = typeBuilder.DefineMethod(ResourceCache.Lookup(596820702), MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, (Type) null, new Type[3]
    {
      typeof (string),
      typeof (long),
      typeof (Type)
    }).GetILGenerator();
    il.Emit(OpCodes.Nop);
    il.Emit(OpCodes.Ldarg_0);
    il.Emit(OpCodes.Ldfld, (FieldInfo) field);
    il.Emit(OpCodes.Ldarg_1);
    // The first argument selects the entry. The long and the Type are then passed to that
    // StreamedValue's (long, Type) method.
    il.Emit(OpCodes.Callvirt, dictionaryType.GetMethod(ResourceCache.Lookup(596820728), new Type[1]
    {
      typeof (string)
    }));
    il.Emit(OpCodes.Ldarg_2);
    il.Emit(OpCodes.Ldarg_3);
    il.Emit(OpCodes.Callvirt, valueType.GetMethod(ResourceCache.Lookup(596820529), new Type[2]
    {
      typeof (long),
      typeof (Type)
    }));
    il.Emit(OpCodes.Nop);
    il.Emit(OpCodes.Ret);
    // CreateTypeInfo completes the type, and the builder can no longer be changed after this call.
    return typeBuilder.CreateTypeInfo().AsType();
  }

  /// <summary>
  /// Returns the public instance properties that can be read. The CanRead delegate is created on
  /// first use and kept in FilterCache.
  /// </summary>
  public static IEnumerable<PropertyInfo> GetProxiableProperties(Type type) => Enumerable.d<PropertyInfo>((IEnumerable<PropertyInfo>) type.GetProperties(BindingFlags.Instance | BindingFlags.Public)).m(ProxyEmitter.ReadablePropertyFilter.FilterCache ?? (ProxyEmitter.ReadablePropertyFilter.FilterCache = new Converter2<PropertyInfo, bool>(ProxyEmitter.ReadablePropertyFilter.Instance.IsReadable)));

  /// <summary>
  /// Properties of primitive type always qualify, even read-only ones. Any other property needs a
  /// setter, a virtual getter and a class type with a public parameterless constructor; for
  /// example, a read-only property of class type is rejected.
  /// </summary>
  public static bool ShouldProxyProperty(PropertyInfo property)
  {
    if (ProxyEmitter.HasPrimitivePropertyType(property))
      return true;
    if (!property.CanWrite)
      return false;
    return property.GetGetMethod().IsVirtual && property.PropertyType.IsClass && property.PropertyType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, (Binder) null, new Type[0], (ParameterModifier[]) null) != (ConstructorInfo) null;
  }

  public static bool HasPrimitivePropertyType(PropertyInfo property) => PrimitiveTypeCheck.d(property.PropertyType);

  /// <summary>
  /// Singleton holder for the CanRead predicate that GetProxiableProperties caches.
  /// </summary>
  [Serializable]
  private sealed class ReadablePropertyFilter
  {
    public static Converter2<PropertyInfo, bool> FilterCache;
    public static readonly ProxyEmitter.ReadablePropertyFilter Instance = new ProxyEmitter.ReadablePropertyFilter();

    internal bool IsReadable(PropertyInfo property) => property.CanRead;
  }
}
