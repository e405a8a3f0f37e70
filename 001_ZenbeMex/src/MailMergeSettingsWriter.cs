/*
 * Writes mail merge settings as attributes and recipient elements by implementing the write hooks
 * of MailMergeSettingsBase. Write stores the document writer's element writer in a field before
 * calling WriteSettings. Each hook writes through that field, so the hooks work only after Write
 * has set it.
 */
using System.Text;

internal sealed class MailMergeSettingsWriter : MailMergeSettingsBase
{
    private ElementWriter3 writer;

    internal void Write(ZenbeMex.Settings.MailMergeSettings settings, WordMlWriter documentWriter)
    {
        this.writer = documentWriter.GetLoader();
        this.WriteSettings(settings, documentWriter);
    }

    protected override void WriteQuery(string query)
    {
        this.writer.WriteAttribute(StringTable2.Lookup(-2076423532), query);
    }

    protected override void WriteDataSourcePath(string path)
    {
        this.writer.WriteAttribute(StringTable2.Lookup(-2076423495), path);
    }

    protected override void WriteTableName(string tableName)
    {
        this.writer.WriteAttribute(StringTable2.Lookup(-2076423508), tableName);
    }

    protected override void WriteDataSourceOptions(ZenbeMex.Settings.Odso odso)
    {
        this.writer.WriteAttribute(StringTable2.Lookup(-2076662960), MailMergeEnumMapper.FormatDataSourceType(odso.DataSourceType, false));
        // The first-row flag is written as 1 only when it is set; a false value produces no
        // attribute.
        if (odso.FirstRowContainsColumnNames)
        {
            this.writer.WriteAttribute(StringTable2.Lookup(-2076423486), 1);
        }
    }

    protected override void WriteRecipients(ZenbeMex.Settings.Odso odso)
    {
        foreach (ZenbeMex.Settings.OdsoRecipientData item in odso.RecipientDatas)
        {
            this.writer.StartElement(StringTable2.Lookup(-2076423464));
            // Active recipients leave this attribute out; only inactive recipients get it, with
            // the value 0.
            if (!item.Active)
            {
                this.writer.WriteAttribute(StringTable2.Lookup(-2076422806), 0);
            }

            this.writer.WriteAttribute(StringTable2.Lookup(-2076422757), item.Column, 0);
            this.writer.WriteAttribute(StringTable2.Lookup(-2076412381), item.Hash, 0);
            byte[] uniqueTag = item.UniqueTag;
            // The unique tag bytes are decoded as UTF-16 little-endian text before writing. A null
            // tag leaves the attribute out.
            if (uniqueTag != null)
            {
                this.writer.WriteAttribute(StringTable2.Lookup(-2076422764), System.Text.Encoding.Unicode.GetString(uniqueTag));
            }

            this.writer.EndElement();
        }
    }
}
