/// <summary>
/// Applies a WmfSetWindowOrg record, and any other record type throws ArgumentException naming both
/// types. When isRight is true, it first sets the right flag. Then, unless GetBottom returns true,
/// it converts the record's point and passes it to cbvm on the style's bpbf.
/// </summary>
internal sealed class SetWindowOrgHandler : WmfObjectHandler
{
    public SetWindowOrgHandler()
    {
    }
    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool isRight, IBorderSettings settings)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetWindowOrg setWindowOrg = record as SelneNo.FileFormats.Wmf.Objects.WmfSetWindowOrg;
        if (setWindowOrg == null)
        {
            throw new System.ArgumentException(this.GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
        }
        if (isRight)
        {
            settings.SetRight(true);
        }
        if (settings.GetBottom())
        {
            return;
        }
        settings.GetStyle().bpbf().cbvm(GraphicsConversions.ToDrawing(setWindowOrg.Point));
    }
}
