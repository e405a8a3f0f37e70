/*
 * Writes a raster-variables CAD object. After the base subclass data it emits class version,
 * display flags, image quality and units code under the attributes Cad090, Cad070, Cad071 and
 * Cad072, in that order.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadEntityHandler4 : CadObjectWriter2
{
    [SpecialName]
    protected override string GetClassName()
    {
        return ResourceStrings2.GetString(-923312363);
    }

    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        base.WriteSubclassData(obj, writer);
        // The cast throws InvalidCastException for any object that is not a
        // CadRasterVariablesObject.
        CadRasterVariablesObject rasterVariables = (CadRasterVariablesObject)obj;
        writer.WriteAttribute(CadEntityAttribute.Cad090, rasterVariables.ClassVersion);
        writer.WriteAttribute(CadEntityAttribute.Cad070, rasterVariables.DisplayFlags);
        writer.WriteAttribute(CadEntityAttribute.Cad071, rasterVariables.ImageQuality);
        writer.WriteAttribute(CadEntityAttribute.Cad072, rasterVariables.UnitsCode);
    }
}
