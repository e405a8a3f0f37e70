using System;
using System.Diagnostics;

/// <summary>
/// Marks a type or member with the schema context its values are validated against.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class ValidatedValueAttribute : BaseMarkerAttribute
{
    public ValidatedValueAttribute(SchemaContext documentedTypes)
    {
        // Rejects a schema context that fails the resolver check when the attribute is
        // constructed.
        if (!ReferenceResolver.amdv(documentedTypes))
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077879450));

        mTargetType = documentedTypes;
    }

    public SchemaContext GetTargetType()
    {
        return mTargetType;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SchemaContext mTargetType;
}
