/*
 * Exposes a source value converted to a binding's type. Create throws BindingException when the
 * binding has no value and the source is not assignable to it. The state queries forward to the
 * binding.
 */
using System;

internal sealed class ConvertingExpression : BindingSource3
{
    private readonly LookupBinding binding;
    private readonly BindingSource3 source;

    private ConvertingExpression(LookupBinding binding, BindingSource3 source) : base(binding.GetSourceType())
    {
        this.binding = binding;
        this.source = source;
    }

    internal static ConvertingExpression Create(LookupBinding binding, BindingSource3 source)
    {
        if (!binding.HasValue() && !TypeCompatibility.IsAssignable(source, binding))
        {
            throw new BindingException(string.Format(StringTable.GetString(1247196410),
                source.GetSourceType(), binding.GetSourceType()));
        }

        return new ConvertingExpression(binding, source);
    }

    public override object GetValue()
    {
        // The source is read before the HasValue check, so it is evaluated even when null is
        // returned.
        object value = source.GetValue();
        if (binding.HasValue())
        {
            return null;
        }

        return InvocationHelper.ConvertValue(value, source, binding);
    }

    internal override ArrayTypeKind GetNativeValue()
    {
        // This expression has no native value; the call always throws NotSupportedException.
        throw new NotSupportedException();
    }

    public override object GetRawValue()
    {
        return binding.GetSource();
    }

    public override object GetStoredValue()
    {
        return binding.GetTarget();
    }

    internal override bool IsBoxed()
    {
        return binding.IsMarked();
    }

    public override bool IsNull()
    {
        return binding.IsBound();
    }

    internal override object GetDefaultValue()
    {
        return binding.GetInnerValue();
    }

    public override bool IsEmpty()
    {
        return binding.HasValue();
    }
}
