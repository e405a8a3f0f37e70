/*
 * Writes a table-geometry object: the base subclass data first, then each entry of
 * TableGeometryParams in list order, each keyed by its own Type.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

internal sealed class TableGeometryWriter : CadObjectWriter2
{
    protected override string GetObjectNameForLogging()
    {
        return ResourceStrings2.GetString(-923315736);
    }

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter domWriter)
    {
        CadParameter p;

        base.WriteSubclassData(cadObject, domWriter);

        // The cast throws InvalidCastException for objects that are not CadTableGeometry.
        foreach (CadParameter cadTableTextstyleParam in ((CadTableGeometry)cadObject).TableGeometryParams)
        {
            p = cadTableTextstyleParam;
            domWriter.WriteAttribute(p.Type, p, false);
        }
    }
}
