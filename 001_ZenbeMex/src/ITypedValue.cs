/// <summary>
/// Type info that also carries a value and reports whether one is present.
/// </summary>
internal interface ITypedValue : ITypeInfo
{
    object GetValue();

    bool HasValue();
}
