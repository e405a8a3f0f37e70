/*
 * Writes a block visibility parameter entity: the Block1PtEntityWriter data first, then the
 * AcDbBlockVisibilityParameter subclass marker, then every entry of its parameter list.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

/// <summary>
/// Writer for the CadBlockVisibilityParameter entities
/// </summary>
internal sealed class BlockVisibilityParameterWriter : Block1PtEntityWriter
{
    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter ew)
    {
        base.WriteSubclassData(baseObject, ew);
        CadBlockVisibilityParameter cadBlockVisibilityParameter = (CadBlockVisibilityParameter) baseObject;
        ew.WriteAttribute(CadEntityAttribute.Cad100, "AcDbBlockVisibilityParameter");
        foreach (CadParameter value in cadBlockVisibilityParameter.BlockVisibilityParameterList)
        {
            // Each parameter is written under the attribute code in its own Type, and list order
            // is kept.
            ew.WriteAttribute(value.Type, value, false);
        }
    }
}
