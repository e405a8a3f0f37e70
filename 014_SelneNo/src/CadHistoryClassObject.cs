using System.Collections.Generic;
using static SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// The history class object.
/// </summary>
/// <seealso cref="CadEntity8" />
[Label]
internal sealed class CadHistoryClassObject : CadEntity8
{
    /// <summary>
    /// The entities.
    /// </summary>
    private List<CadObjectBase> entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadHistoryClassObject"/> class.
    /// </summary>
    public CadHistoryClassObject(): base()
    {
        this.SetObjectType(CadObjectTypeName.ACSH_HISTORY_CLASS);
        // The list starts empty rather than null. SetEntries can still replace it with null.
        entries = new List<CadObjectBase>();
    }

    /// <summary>
    /// Gets the dxf entities.
    /// </summary>
    /// <returns>The dxf entities.</returns>
    public List<CadObjectBase> GetEntries()
    {
        // This returns the live list, so a caller's changes alter this object directly.
        return entries;
    }

    /// <summary>
    /// Sets the dxf entities.
    /// </summary>
    /// <param name="value">The dxf entities.</param>
    public void SetEntries(List<CadObjectBase> value)
    {
        entries = value;
    }

    /// <summary>
    /// Accepts the specified visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        // Dispatch goes to VisitEntity97, so the visitor handles this type through that method.
        visitor.VisitEntity97(this);
    }
}
