/*
 * Builds serializers for F# types through reflection. CanHandle accepts a type only when the
 * accessor marks it as F# and can classify its kind. CreateConverter classifies the type again and
 * closes a generic converter over the type and its generic arguments. Option kinds also get the
 * element converter from the context. Records go through a cached object resolver, unions get an
 * unsupported-type converter, and any other kind throws.
 */
using System;

[LookupName("Uses Reflection to access FSharp.Core components at runtime.")]
internal sealed class ReflectionConverterFactory : TypeResolverBase
{
    private ObjectFactoryResolver objectResolver;

    /// <summary>Uses Reflection to access FSharp.Core components at runtime.</summary>
    [ResourceKey("Uses Reflection to access FSharp.Core components at runtime.")]
    public ReflectionConverterFactory()
    { }

    [Metadata("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Label = "The ctor is marked RequiresUnreferencedCode.")]
    public override bool CanHandle(Type t)
    {
        // Both tests must pass, so an F# type whose kind is Unrecognized is turned down here and
        // never reaches the throwing default case.
        return FSharpCoreAccessor.IsFSharpType(t) && FSharpCoreAccessor.GetInstance().DetectKind(t) != FSharpCoreAccessor.FSharpKind.Unrecognized;
    }

    [Metadata("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Label = "The ctor is marked RequiresUnreferencedCode.")]
    [Metadata("ReflectionAnalysis", "IL2055:MakeGenericType", Label = "The ctor is marked RequiresUnreferencedCode.")]
    public override ValueConverter2 CreateConverter(Type t, SerializationContext f)
    {
        object[] ctorArgs = null;
        FSharpCoreAccessor.FSharpKind kind = FSharpCoreAccessor.GetInstance().DetectKind(t);

        switch (kind)
        {
            case FSharpCoreAccessor.FSharpKind.Option:
                {
                    // For example, with an option of int as t, this builds
                    // ReferenceConverter<t,int> and passes it the context's int converter as the
                    // only constructor argument.
                    var elementType = t.GetGenericArguments()[0];
                    var toClassType = typeof(ReferenceConverter<,>).MakeGenericType(t, elementType);
                    ctorArgs = new object[]
                    {
                        f.GetConverter(elementType)
                    };
                    return (ValueConverter2)Activator.CreateInstance(toClassType, ctorArgs);
                }
            case FSharpCoreAccessor.FSharpKind.ValueOption:
                {
                    var elementType = t.GetGenericArguments()[0];
                    var toClassType = typeof(MappedHandler<,>).MakeGenericType(t, elementType);
                    ctorArgs = new object[]
                    {
                        f.GetConverter(elementType)
                    };
                    return (ValueConverter2)Activator.CreateInstance(toClassType, ctorArgs);
                }
            case FSharpCoreAccessor.FSharpKind.List:
                {
                    var elementType = t.GetGenericArguments()[0];
                    var toClassType = typeof(CollectionBuilder<,>).MakeGenericType(t, elementType);
                    // List, Set and Map converters are created with parameterless constructors, so
                    // they receive no element converter from the context.
                    return (ValueConverter2)Activator.CreateInstance(toClassType);
                }
            case FSharpCoreAccessor.FSharpKind.Set:
                {
                    var elementType = t.GetGenericArguments()[0];
                    var toClassType = typeof(ListCollector<,>).MakeGenericType(t, elementType);
                    return (ValueConverter2)Activator.CreateInstance(toClassType);
                }
            case FSharpCoreAccessor.FSharpKind.Map:
                {
                    var types = t.GetGenericArguments();
                    var elementType1 = types[0];
                    var elementType2 = types[1];
                    // For a map from string to int, this builds DictionaryConverter<t,string,int>.
                    var toClassType = typeof(DictionaryConverter<,,>).MakeGenericType(t, elementType1, elementType2);
                    return (ValueConverter2)Activator.CreateInstance(toClassType);
                }
            case FSharpCoreAccessor.FSharpKind.Record:
                // The resolver is created on first use and then kept in the field for later record
                // types.
                return (objectResolver ?? (objectResolver = new ObjectFactoryResolver(false))).CreateConverter(t, f);
            case FSharpCoreAccessor.FSharpKind.Union:
                {
                    return UnsupportedConverterFactory.Create(t, ResourceHelper.GetText1246183848());
                }
            default:
                // Reached for any kind not listed above, including Unrecognized when CanHandle was
                // skipped.
                throw new Exception();
        }
    }
}
