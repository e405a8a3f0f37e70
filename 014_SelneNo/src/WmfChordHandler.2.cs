/// <summary>
/// Passes a chord's geometry to border settings: with areaOnly only its rectangle is set as the
/// area, otherwise the rectangle and both radials go to the settings' style. A non-chord object
/// throws ArgumentException naming both types.
/// </summary>
internal sealed class WmfChordHandler : WmfObjectHandler
{
    public WmfChordHandler()
    {
    }

    public override void ProcessObject(global::SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool areaOnly, IBorderSettings settings)
    {
        global::SelneNo.FileFormats.Wmf.Objects.WmfChord chord = (wmfObject as global::SelneNo.FileFormats.Wmf.Objects.WmfChord);
        
        if (chord == null)
            throw new global::System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);

        if (areaOnly)
        {
            settings.SetArea(chord.Rectangle);
        }
        else
        {
            settings.GetStyle().czuc(chord.Rectangle, chord.Radial1, chord.Radial2);
        }
        return ;
    }
}
