using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Defines a block visibility control grip type entity
/// </summary>
[Label]
internal sealed class CadBlockVisibilityGripObject : CadEntityRegistrar2
{
    /// <summary>
    /// The object type is set here so that writers and visitors can identify this grip type.
    /// </summary>
    public CadBlockVisibilityGripObject()
    {
        SetObjectType(CadConsts.CadObjectTypeName.BLOCKVISIBILITYGRIP);
    }

    /// <summary>
    /// Accepts the specified <paramref name="visitor" />.
    /// </summary>
    /// <param name="visitor">
    /// <see cref="CadEntityVisitor" /> object visitor
    /// </param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity92(this);
    }
}
