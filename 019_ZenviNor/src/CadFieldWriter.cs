/*
 * Writes a CadField's subclass data as tagged attributes, after the base writer's data, in a fixed
 * order. The order is: evaluator and field code strings, a child field count followed by the child
 * ids, an object id count followed by the object ids, the optional numbered attributes, the
 * per-entry field data, and finally the format string with its length. The two counts come from
 * ChildFieldsNumber and ObjectIDsNumber, separately from the id lists that follow them. Values
 * that may be absent go through WriteOptionalAttribute, and all others go through WriteAttribute.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using System.Collections.Generic;

internal sealed class CadFieldWriter : CadObjectWriter2
{
    /// <summary>
    /// The type name is fetched from the resource strings by a numeric key.
    /// </summary>
    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923312885);
    }
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        // The base class data is written before any field-specific attributes.
        base.WriteSubclassData(obj, writer);

        CadField cadField = (CadField)(object)obj;
        writer.WriteAttribute(CadEntityAttribute.Cad001, cadField.EvaluatorId);
        writer.WriteAttribute(CadEntityAttribute.Cad002, cadField.FieldCodeString);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad003, cadField.FieldCodeStringOverflow);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadField.ChildFieldsNumber);
        string childFieldId;
        // Each child field id gets its own Cad360 attribute, in list order.
        foreach (string fieldId in cadField.ChildFieldIds)
        {
            childFieldId = fieldId;
            writer.WriteAttribute(CadEntityAttribute.Cad360, childFieldId);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad097, cadField.ObjectIDsNumber);
        // Each object id gets its own Cad331 attribute, in list order.
        foreach (string objectId in cadField.ObjectIds)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad331, objectId);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad091, cadField.Attribute91);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad092, cadField.Attribute92);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad094, cadField.Attribute94);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad095, cadField.Attribute95);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad096, cadField.Attribute96);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad300, cadField.Attribute300);
        // Cad093 appears here for the whole field, and again inside each field data entry.
        writer.WriteAttribute(CadEntityAttribute.Cad093, cadField.DataSetInTheField);
        WriteFieldData(cadField.CadFieldData, writer);
        writer.WriteAttribute(CadEntityAttribute.Cad301, cadField.FormatString);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad009, cadField.FormatStringOverflow);
        writer.WriteAttribute(CadEntityAttribute.Cad098, cadField.FormatStringLength);
    }

    /// <summary>
    /// The last entry writes its EvaluatedCacheKeyString under Cad007, and every earlier entry
    /// writes its FieldDataKeyString under Cad006. For example, three entries give Cad006, Cad006,
    /// Cad007. A single entry gives only Cad007, and an empty list writes nothing.
    /// </summary>
    private void WriteFieldData(List<CadFieldData> fieldData, CadFileWriter writer)
    {
        for (int i = 0; i < fieldData.Count; i++)
        {
            if (i == fieldData.Count - 1)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad007, fieldData[i].EvaluatedCacheKeyString);
            }
            else
            {
                writer.WriteAttribute(CadEntityAttribute.Cad006, fieldData[i].FieldDataKeyString);
            }
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad093, fieldData[i].Attribute93);
            writer.WriteAttribute(CadEntityAttribute.Cad090, fieldData[i].FieldValueDataType);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad001, fieldData[i].Attribute001);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad091, fieldData[i].LongValue);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad140, fieldData[i].DoubleValue);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad330, fieldData[i].ValueId);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad092, fieldData[i].BinaryDataBufferSize);
            // The binary data is written under Cad310, following the optional buffer size.
            writer.WriteBinary(fieldData[i].BinaryData, CadEntityAttribute.Cad310);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad094, fieldData[i].Attribute94);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad300, fieldData[i].Attribute300);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad302, fieldData[i].Attribute302);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad304, fieldData[i].Attribute304);
        }
    }
}
