/// <summary>
/// Maps the five EncodingKind2 members to resource strings and back, and adds two providers that
/// create IFC2X3 objects. Encode and TryParse use the same five resource keys. A value written by
/// Encode therefore parses back to the same member whenever its stored string is all lowercase,
/// because TryParse lowercases only the input.
/// </summary>
internal sealed class EncodingKindConverter : EnumConverterBase<EncodingKind2>
{
    public override string Encode(EncodingKind2 value)
    {
        switch (value) {
            case EncodingKind2.First: return ResourceStrings2.GetString(-923525110);
            case EncodingKind2.Second: return ResourceStrings2.GetString(-923525095);
            case EncodingKind2.Third: return ResourceStrings2.GetString(-923304159);
            case EncodingKind2.Fourth: return ResourceStrings2.GetString(-923524630);
            case EncodingKind2.Fifth: return ResourceStrings2.GetString(-923524666);
            // Any value outside the five named members, such as an undefined integer cast to the
            // enum, throws ArgumentException.
            default: throw new global::System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    /// <summary>
    /// The comparison ignores case. An unknown text returns false.
    /// </summary>
    public override bool TryParse(string text, out EncodingKind2 value)
    {
        // ToLower uses the current culture, and a null text throws NullReferenceException here.
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923525110)) {
            value = EncodingKind2.First;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923525095)) {
            value = EncodingKind2.Second;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923304159)) {
            value = EncodingKind2.Third;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524630)) {
            value = EncodingKind2.Fourth;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524666)) {
            value = EncodingKind2.Fifth;
            return true;
        }
        // The out value is reset to the enum default, so callers see a defined value even on
        // failure.
        value = default(EncodingKind2);
        return false;
    }
}
/// <summary>
/// Returns a new IFC2X3 ellipse profile definition entity on every call.
/// </summary>
internal sealed class EllipseProfileDefFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEllipseProfileDef2X3();
    }
}
/// <summary>
/// Implements the type provider rather than the entity provider, and returns a new IFC2X3 type
/// object.
/// </summary>
internal sealed class PointOrVertexPointFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPointOrVertexPoint2X3();
    }
}
