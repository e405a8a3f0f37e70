/*
 * Serializes an attribute-definition entity as a sequence of group-code/value pairs through a
 * CadFileWriter. WriteCommonFields first lets the base writer emit the shared entity groups, then
 * writes a subclass marker, the text fields, a second subclass marker and the definition's own
 * fields, and finally any attached multiline text. The order of the calls is the order of the
 * groups in the output, so moving a line moves its group within the record.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.Primitives;

internal sealed class CadAttDefWriter : EntityWriterBase2
{
    /// <summary>
    /// Sets the CAD entity properties.
    /// </summary>
    /// <param name="cadEntity">The CAD entity.</param>
    /// <param name="dataWriter">The data writer.</param>
    protected override void WriteCommonFields(CadEntityBase cadEntity, CadFileWriter dataWriter)
    {
        var attdef = (CadAttDef)cadEntity;
        // The base fields must come before the group-100 marker, because every pair written below
        // belongs to the subclass that marker opens.
        base.WriteCommonFields(cadEntity, dataWriter);
        dataWriter.WriteAttribute(100, ResourceStrings2.GetString(-923319441));

        // A NaN double means the group is left out: with fnym set to NaN, no Cad039 pair is
        // written at all.
        if (!double.IsNaN(attdef.fnym))
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad039, attdef.fnym, false);
        }

        dataWriter.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, attdef.FirstAlignment);
        dataWriter.WriteAttribute(CadEntityAttribute.Cad040, attdef.TextHeight, false);
        dataWriter.WriteAttribute(CadEntityAttribute.Cad001, attdef.DefaultString);

        if (!double.IsNaN(attdef.fnyn))
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad050, attdef.fnyn, false);
        }

        if (!double.IsNaN(attdef.fnyo))
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad041, attdef.fnyo, false);
        }

        if (!double.IsNaN(attdef.fnyp))
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad051, attdef.fnyp, false);
        }

        dataWriter.WriteOptionalAttribute(CadEntityAttribute.Cad007, attdef.fnyq);

        // Short fields use -32768 as the skip value, so only another number, such as 0 or 1,
        // produces a Cad071 pair.
        if (-32768 != attdef.fnyr)
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad071, attdef.fnyr);
        }

        if (-32768 != attdef.fnys)
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad072, attdef.fnys);
        }

        dataWriter.WriteOptionalAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, attdef.SecondAlignment);
        dataWriter.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, attdef.ExtrusionDirection);
        // A second group-100 marker opens the next subclass, and the definition's own fields that
        // follow are written under it.
        dataWriter.WriteAttribute(100, ResourceStrings2.GetString(-923319440));
        dataWriter.WriteOptionalAttribute(CadEntityAttribute.Cad280, attdef.VersionNumber);
        dataWriter.WriteAttribute(CadEntityAttribute.Cad003, attdef.PromptString);
        dataWriter.WriteAttribute(CadEntityAttribute.Cad002, attdef.Id);
        dataWriter.WriteAttribute(CadEntityAttribute.Cad070, attdef.Flags);

        if (-32768 != attdef.fnyt)
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad073, attdef.fnyt);
        }

        if (-32768 != attdef.fnyu)
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad074, attdef.fnyu);
        }

        if (-32768 != attdef.fnyv)
        {
            dataWriter.WriteAttribute(CadEntityAttribute.Cad280, attdef.fnyv);
        }

        // A fresh MTextEntityWriter writes into the same dataWriter, so the multiline text's
        // groups follow directly after this entity's last field.
        if (attdef.MultiText != null)
        {
            var datExp = new MTextEntityWriter();
            datExp.WriteEntity(attdef.MultiText, dataWriter);
        }
    }
}
