/*
 * Named binding whose value is assigned later: static Create methods build it from another
 * binding, a type, or a type plus initial value, and SetValue stores a value, converted through a
 * target spec when one is present. A placeholder reports IsMarked, IsBound and HasValue as true,
 * refuses non-null values and hides its inner value. GetValue throws until SetValue has run, and
 * ClearValue returns it to that state; source and target are read through the source spec when
 * there is one.
 */
using ZenbeMex.Properties;
using System;
internal sealed class LookupBinding : BindingSource3, BindingInterface, IBindingDetails, IBindingInfo
{
    private readonly string key;
    private readonly ArgumentSpec source;
    private readonly ArgumentSpec targetSpec;
    private readonly bool isPlaceholder;
    private object value;
    private bool hasAssignedValue;
    internal static LookupBinding Create(BindingSource3 binding, Type type, string key, EvaluationContext context, bool strict)
    {
        // A binding that has a value, or is bound while the context's eyxf holds, yields an
        // object-typed placeholder with no specs.
        if (binding.HasValue() || (binding.IsBound() && context.eyxf()))
        {
            return new LookupBinding(key, typeof(object), null, null, true);
        }
        // Without an array spec, the binding's type must be enumerable or a BindingException is
        // thrown; the converter registry then supplies the spec.
        ArgumentSpec spec = InvocationHelper.ResolveArrayType(binding);
        ArgumentSpec typeReference;
        if (spec == null)
        {
            typeReference = InvocationHelper.ToTypeReference(binding, strict);
            if (!typeof(System.Collections.IEnumerable).IsAssignableFrom(typeReference.GetSourceType()))
            {
                throw new BindingException(string.Format(StringTable.cgza(1247196464), typeReference.GetSourceType()));
            }
            spec = TypeConverterRegistry.arzy(typeReference, context);
        }
        if (type != (Type)null)
        {
            // The spec becomes a target spec only when the requested type differs from its source
            // type, otherwise no conversion is set; an incompatible pair throws BindingException
            // naming both types.
            typeReference = ((!(type != spec.GetSourceType())) ? null : spec);
            LookupBinding result = new LookupBinding(key, type, null, typeReference);
            if (typeReference != null && !TypeCompatibility.etcz(typeReference, result))
            {
                throw new BindingException(string.Format(StringTable.cgza(1247196410), typeReference.GetSourceType(), result.GetSourceType()));
            }
            return result;
        }
        return Create(spec, key);
    }

    internal static LookupBinding Create(BindingSource3 binding, string key)
    {
        return new LookupBinding(key, binding.GetSourceType(), binding, null, binding.HasValue());
    }

    internal static LookupBinding Create(ArgumentSpec spec, string key)
    {
        return new LookupBinding(key, spec.GetSourceType(), spec, null);
    }

    /// <summary>
    /// A null initial value gives a plain binding of the type with no source spec.
    /// </summary>
    internal static LookupBinding Create(Type type, object initialValue, string key)
    {
        if (initialValue == null)
        {
            return Create(type, key);
        }
        return Create(BinderHelper.ains(type, initialValue), key);
    }

    internal static LookupBinding Create(Type type, string key)
    {
        return new LookupBinding(key, type, null, null);
    }

    private LookupBinding(string key, Type type, ArgumentSpec source, ArgumentSpec targetSpec)
        : this(key, type, source, targetSpec, false)
    {
    }

    private LookupBinding(string key, Type type, ArgumentSpec source, ArgumentSpec targetSpec, bool isPlaceholder)
        : base(type)
    {
        this.key = key;
        this.source = source;
        this.targetSpec = targetSpec;
        this.isPlaceholder = isPlaceholder;
    }

    /// <summary>
    /// A placeholder accepts only null. With a target spec the value is converted before storing,
    /// so a conversion that throws leaves the previous value and flag untouched.
    /// </summary>
    public void SetValue(object newValue)
    {
        if (isPlaceholder && newValue != null)
        {
            throw new InvalidOperationException();
        }
        value = ((targetSpec != null) ? InvocationHelper.ConvertValue(newValue, targetSpec, this) : newValue);
        hasAssignedValue = true;
    }

    public void ClearValue()
    {
        value = null;
        hasAssignedValue = false;
    }

    public override object GetValue()
    {
        if (!hasAssignedValue)
        {
            throw new InvalidOperationException(string.Format(StringTable.cgza(1247196332), key));
        }
        return value;
    }

    internal override string GetKey()
    {
        return key;
    }

    public string Key()
    {
        return key;
    }

    internal override ArrayTypeKind GetKind()
    {
        return ArrayTypeKind.epVariables;
    }

    public override object GetSource()
    {
        if (source != null)
        {
            return source.GetSource();
        }
        return null;
    }

    public override object GetTarget()
    {
        if (source != null)
        {
            return source.GetTarget();
        }
        return null;
    }

    internal override bool IsMarked()
    {
        return isPlaceholder;
    }

    public override bool IsBound()
    {
        return isPlaceholder;
    }

    /// <summary>
    /// A placeholder returns null here without consulting the base.
    /// </summary>
    internal override object GetInnerValue()
    {
        if (isPlaceholder)
        {
            return null;
        }
        return base.GetInnerValue();
    }

    public override bool HasValue()
    {
        return isPlaceholder;
    }
}
