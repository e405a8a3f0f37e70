/*
 * Writes a multiline style object's fields as coded attributes after the base class's common data:
 * name, flags, description, optional fill colour and angles, element count, then each element's
 * offset, colour and linetype.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;

internal sealed class MLineStyleWriter2 : CadObjectWriter2
{
    protected override System.String __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923312533);
    }

    protected override void WriteSubclassData(CadBaseObject tableEntry, CadFileWriter dwgStreamWriter)
    {
        base.WriteSubclassData(tableEntry, dwgStreamWriter);
        // The cast throws InvalidCastException for any other object type, so this writer must be
        // given only multiline style objects.
        CadMLineStyleObject cadMLineStyleObject = (CadMLineStyleObject)tableEntry;
        dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad002, cadMLineStyleObject.StyleName);
        dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad070, cadMLineStyleObject.Flags);

        dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad003, cadMLineStyleObject.StyleDescription);

        // Fill colour and both angles go through WriteOptionalAttribute, unlike the other fields.
        dwgStreamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad062, cadMLineStyleObject.FillColor);
        dwgStreamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad051, cadMLineStyleObject.StartAngle);
        dwgStreamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad052, cadMLineStyleObject.EndAngle);
        dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad071, cadMLineStyleObject.ElementsNumber);

        // Elements are written in list order as offset, colour and linetype triples, and code 062
        // is used for element colour just as it is for the fill colour above.
        foreach (CadMLineStyleElement element in cadMLineStyleObject.MLineStyleElements)
        {
            dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad049, element.ElementOffset, false);
            dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad062, element.ElementColor);
            dwgStreamWriter.WriteAttribute(CadEntityAttribute.Cad006, element.ElementLinetype);
        }
    }
}
