/*
 * Writes the subclass data of a render-environment object to a CAD file. The base writer's fields
 * go first, then twelve values in a fixed sequence covering sort index, fog, shadow, ambient,
 * display and background settings.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;

internal sealed class CadEntityWriter5 : CadObjectWriter2
{
    protected override string __nccee5204db7a81a8c7f43a5f() => ResourceStrings2.GetString(-923315989);

    protected override void WriteSubclassData(CadBaseObject a, CadFileWriter b)
    {
        // Base data must come before this class's attributes, so this call stays first.
        base.WriteSubclassData(a, b);
        // The cast throws if the object passed in is not a RenderEnvironment.
        RenderEnvironment environment = (RenderEnvironment) a;
        b.WriteAttribute(CadEntityAttribute.Cad090, environment.GetSortIndex());
        // Several values share a group code, so their order here is what separates them, and
        // reordering these calls changes the written record.
        b.WriteAttribute(CadEntityAttribute.Cad290, environment.GetIsFogEnabled());
        b.WriteAttribute(CadEntityAttribute.Cad290, environment.GetIsLocked());
        b.WriteAttribute(CadEntityAttribute.Cad280, environment.GetFogMode());
        b.WriteAttribute(CadEntityAttribute.Cad280, environment.GetShadowMode());
        b.WriteAttribute(CadEntityAttribute.Cad280, environment.GetAmbientMode());
        b.WriteAttribute(CadEntityAttribute.Cad040, environment.GetFogDensity(), false);
        b.WriteAttribute(CadEntityAttribute.Cad040, environment.GetFogNearDistance(), false);
        b.WriteAttribute(CadEntityAttribute.Cad040, environment.GetFogFarDistance(), false);
        b.WriteAttribute(CadEntityAttribute.Cad040, environment.GetAmbientIntensity(), false);
        b.WriteAttribute(CadEntityAttribute.Cad290, environment.GetIsDisplayEnabled());
        b.WriteAttribute(CadEntityAttribute.Cad001, environment.GetBackgroundName());
    }
}
