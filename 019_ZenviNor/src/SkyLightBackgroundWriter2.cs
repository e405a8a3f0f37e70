/// <summary>
/// Writes a sky-light background object: after the base subclass data, it emits each entry of
/// SkyLightBackGroundParameterList as an attribute keyed by that entry's own Type, in list order.
/// An object of another type fails the cast with InvalidCastException.
/// </summary>
internal sealed class SkyLightBackgroundWriter2 : CadObjectWriter2 {
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetTypeName() {
        return ResourceStrings2.GetString(-923316102);
    }
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject a, CadFileWriter b) {
        base.WriteSubclassData(a, b);
        foreach (var c in ((ZenviNor.FileFormats.Cad.CadObjects.CadSkyLightBackGround)a).SkyLightBackGroundParameterList) {
            b.WriteAttribute(c.Type, c, false);
        }
    }
}
