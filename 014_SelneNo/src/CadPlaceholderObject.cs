using static SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// The placeholder object.
/// </summary>
/// <seealso cref="CadEntity8" />
[Label]
internal sealed class CadPlaceholderObject : CadEntity8
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadPlaceholderObject"/> class.
    /// </summary>
    public CadPlaceholderObject(): base()
    {
        // The object type is set in the constructor, so every instance carries it from the start.
        this.SetObjectType(CadObjectTypeName.ACDBPLACEHOLDER);
    }

    /// <summary>
    /// Accepts the specified visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity104(this);
    }
}
