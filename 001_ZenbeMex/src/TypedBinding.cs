/*
 * Binds an ITypedValue on top of a TypedPair. Its kind is worked out once in the constructor from
 * the value and the target type, and the target type itself is not kept. ignoreCase, isStrict,
 * allowNull and defaultValue are stored exactly as given.
 */
using System;
internal sealed partial class TypedBinding : FieldProcessor2
{
    private readonly ITypedValue value;
    private readonly TypedBinding.BindingKind kind;
    private readonly bool ignoreCase;
    private readonly bool isStrict;
    private readonly bool allowNull;
    private readonly object defaultValue;
    internal TypedBinding(TypedPair pair, ITypedValue value, Type targetType, bool ignoreCase, bool isStrict, bool allowNull, object defaultValue) : base(pair)
    {
        this.value = value;
        kind = ResolveKind(value, targetType);
        this.ignoreCase = ignoreCase;
        this.isStrict = isStrict;
        this.allowNull = allowNull;
        this.defaultValue = defaultValue;
    }
}
