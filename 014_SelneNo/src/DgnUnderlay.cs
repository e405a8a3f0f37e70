/*
 * Concrete underlay entity whose constructor sets its mode to the DGNUNDERLAY entity type.
 */
using SelneNo;

[TagAttribute]
internal sealed class DgnUnderlay : DgnUnderlayBase
{
    public DgnUnderlay()
    {
        SetMode(DxfEntityType.DGNUNDERLAY);
    }
}
