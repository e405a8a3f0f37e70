/*
 * Accepts every type and builds a converter around the constructor that AssemblyTypeNames picks
 * for it. No constructor, an abstract type or no parameters gives ObjectWriter; one to four
 * parameters give Converter5 with the parameter types padded out by ArgOrNullType; five or more
 * give GenericConverterFallback. The converter is created through its public parameterless
 * constructor and then given the chosen constructor.
 */
using System;
using System.Reflection;

[LookupName("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class ObjectFactoryResolver : TypeResolverBase
{
    private readonly bool canIgnoreErrors;

    [ResourceKey("JSON serialization and deserialization might require types that cannot be statically analyzed. Use the overload that takes a JsonTypeInfo or JsonSerializerContext, or make sure all of the required types are preserved.")]
    public ObjectFactoryResolver(bool ignoreErrors = true)
    {
        canIgnoreErrors = ignoreErrors;
    }

    ///<inheritdoc/>
    public override bool IsSupported(Type typeToConvert)
    {
        return true;
    }

    ///<inheritdoc/>
    [Metadata("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Label = "The ctor is marked RequiresUnreferencedCode.")]
    [Metadata("ReflectionAnalysis", "IL2067:UnrecognizedReflectionPattern", Label = "The ctor is marked RequiresUnreferencedCode.")]
    public override ValueConverter2 CreateConverter(Type typeToConvert, SerializationContext options)
    {
        // Error tolerance applies only when the flag is set and the type is not one of the special
        // types.
        bool ignoreErrors = canIgnoreErrors && !AssemblyTypeNames.IsSpecialType(typeToConvert);
        ConstructorInfo ctors;
        if (!AssemblyTypeNames.TryGetConstructor(typeToConvert, ignoreErrors, out ctors))
            ErrorReporter3.ThrowMissingAttribute<ConstructorOnlyAttribute>(typeToConvert);
        // When no constructor was found, parms stays null; the null test on ctors below comes
        // first, so parms.Length is not read in that case.
        ParameterInfo[] parms = ((object)ctors != null) ? ctors.GetParameters() : null;

        Type converterType;
        if (ctors == null || typeToConvert.IsAbstract || parms.Length == 0)
            converterType = typeof(ObjectWriter<>).MakeGenericType(typeToConvert);
        else
        {
            int parmCount = parms.Length;
            foreach (ParameterInfo parm in parms)
                DelegateFactories.ValidateType(parm.ParameterType);

            if (parmCount <= 4)
            {
                Type argOrNullType = DelegateFactories.ArgOrNullType;

                // Example: a type T with constructor (int, string) yields Converter5<T, int,
                // string, ArgOrNullType, ArgOrNullType>.
                Type[] typeArgs = new Type[5];
                typeArgs[0] = typeToConvert;
                for (int i = 0; i < 4; i++)
                    typeArgs[i + 1] = i < parmCount ? parms[i].ParameterType : argOrNullType;

                converterType = typeof(Converter5<,,,,>).MakeGenericType(typeArgs);
            }
            else
                converterType = typeof(GenericConverterFallback<>).MakeGenericType(typeToConvert);
        }

        ValueConverter2 instance = (ValueConverter2)Activator.CreateInstance(converterType,
                       BindingFlags.Instance | BindingFlags.Public, null, null, null);

        // In the ObjectWriter case this may pass null.
        instance.SetConstructor(ctors);
        return instance;
    }
}
