/*
 * Writes an image's class entities as group-code/value pairs through CadFileWriter: an opening
 * pair under codes 0 and 2, one block per class, then a closing code 0 value. Nothing at all is
 * written when the list is null or empty.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using System;

internal sealed class CadClassListWriter : IEldeTixRenderer
{
    public void Render(EldeTix image, CadFileWriter writer)
    {
        CadClassEntity cadClassEntity = default(CadClassEntity);
        CadClassList classEntities = image.ClassEntities;
        if (classEntities != null && classEntities.Count > 0)
        {
            writer.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
            writer.WriteAttribute(2, ResourceStrings2.GetString(-923320235));
            foreach (CadClassEntity cadClassEntity2 in classEntities)
            {
                cadClassEntity = cadClassEntity2;
                this.WriteClass(cadClassEntity, writer);
            }
            writer.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
        }
    }

    private void WriteClass(CadClassEntity classEntity, CadFileWriter writer)
    {
        // Each class block opens with its own code 0 marker, then name, C++ name, application name
        // and the proxy flag.
        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320281));
        writer.WriteAttribute(CadEntityAttribute.Cad001, classEntity.Name);
        writer.WriteAttribute(CadEntityAttribute.Cad002, classEntity.CppName);
        writer.WriteAttribute(CadEntityAttribute.Cad003, classEntity.ApplicationName);
        writer.WriteAttribute(CadEntityAttribute.Cad090, classEntity.ProxyCapabilitiesFlag);
        // int.MinValue in fond stands for no value, so the count under Cad091 is then left out.
        if (classEntity.fond != int.MinValue)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad091, classEntity.CountForCustomClass);
        }
        // Booleans are written as 16-bit 0 or 1.
        writer.WriteAttribute(CadEntityAttribute.Cad280, Convert.ToInt16(classEntity.WasProxy));
        writer.WriteAttribute(CadEntityAttribute.Cad281, Convert.ToInt16(classEntity.IsEntity));
    }
}
