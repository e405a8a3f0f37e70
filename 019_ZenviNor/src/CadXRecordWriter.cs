/*
 * Serializes a CadXRecord's subclass section in a fixed sequence: the base data, the cloning flag
 * under code 280, optional raw xdata values, the 102-group values, the object code values, the 311
 * and 310 binary blocks, the application codes, and then each named attribute. The order of the
 * writes is the order in the output, so moving a call moves that group in the file.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadXRecordWriter : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923315848);
    }

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer)
    {
        // Base fields are written first so they come before everything this subclass adds.
        base.WriteSubclassData(cadObject, writer);
        CadXRecord cadXRecord = (CadXRecord)cadObject;
        writer.WriteAttribute(CadEntityAttribute.Cad280, cadXRecord.DuplicateCloningFlag);
        if (cadXRecord.XdataContainer.GetAcadData() != null)
        {
            // Xdata entries are written inline, value by value, only when the application data
            // exists, has no Name and at least one entry is present.
            if (cadXRecord.XdataContainer.GetAcadData().Name == null && cadXRecord.XdataContainer.Xdatas.Count > 0)
            {
                foreach (CadXdata xdata in cadXRecord.XdataContainer.Xdatas)
                {
                    foreach (CadCodeValue value in xdata.DataList)
                    {
                        writer.WriteCodeValue(value);
                    }
                }
            }
        }
        foreach (CadCodeValue value2 in cadXRecord.Attribute102Values)
        {
            writer.WriteCodeValue(value2);
        }
        foreach (CadCodeValue value3 in cadXRecord.Objects)
        {
            writer.WriteCodeValue(value3);
        }
        // An empty binary array writes nothing, and 311 is always emitted before 310.
        if (cadXRecord.BinaryData311.Length != 0)
        {
            writer.WriteBinary(cadXRecord.BinaryData311, CadEntityAttribute.Cad311);
        }
        if (cadXRecord.BinaryData310.Length != 0)
        {
            writer.WriteBinary(cadXRecord.BinaryData310, CadEntityAttribute.Cad310);
        }
        writer.WriteApplicationCodes(cadXRecord.ApplicationCodesContainer, GetSubclassName());
        this.WriteAttributes(cadXRecord.Attributes, GetSubclassName(), writer);
    }

    /// <summary>
    /// Each attribute becomes a code 2 name, then its code values, then its own application codes
    /// tagged with the same subclass name.
    /// </summary>
    private void WriteAttributes(List<CadObjectAttribute> attributes, string subclassName, CadFileWriter writer)
    {
        foreach (CadObjectAttribute cadObjectAttribute in attributes)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad002, cadObjectAttribute.Name);
            foreach (CadCodeValue value in cadObjectAttribute.AttributeValues)
            {
                writer.WriteCodeValue(value);
            }
            writer.WriteApplicationCodes(cadObjectAttribute.ApplicationCodesContainer, subclassName);
        }
    }
}
