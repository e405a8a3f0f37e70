/*
 * Block table writer whose default-flag step writes a single flag set to true, leaving the rest to
 * the base class.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttributeEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;


internal class FlaggedObjectTemplate : BlockTableWriter
{
    protected override void ApplyDefaultFlags()
    {
        WriteFlag(true);
    }
}
