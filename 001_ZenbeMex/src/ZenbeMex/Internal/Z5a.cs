/*
 * Writes mail-merge settings through an I5a writer as nested blocks: a settings block, an optional
 * Odso block inside it, and inside that one block per field map and one per recipient. Each block
 * is opened with writer.z and closed with writer.r, so a nested block must close before its parent
 * does. Enum values go either through G5a converters or as int casts. Documents whose main type is
 * NotAMergeDocument produce no output.
 */
using System;
using System.Text;
using ZenbeMex.Settings;

namespace ZenbeMex.Internal
{
    internal static class Z5a
    {
        internal static void a(MailMergeSettings settings, I5a writer)
        {
            // Returning before the z call means no block is opened, so no matching r is needed.
            if (settings.MainDocumentType == MailMergeMainDocumentType.NotAMergeDocument)
                return;

            writer.z(iEb.i(-612545864));
            WriteIfNotEmpty(iEb.i(-612545875), settings.ConnectString, writer);
            WriteIfNotEmpty(iEb.i(-612583851), settings.DataSource, writer);
            WriteIfNotEmpty(iEb.i(-612583836), settings.Query, writer);
            WriteIfNotEmpty(iEb.i(-612584007), settings.HeaderSource, writer);
            WriteIfNotEmpty(iEb.i(-612584017), settings.AddressFieldName, writer);
            WriteIfNotEmpty(iEb.i(-612584043), settings.MailSubject, writer);
            writer.y(G5a.I(settings.MainDocumentType));

            // A DataType of None writes nothing; any other value goes through G5a.K.
            if (settings.DataType != MailMergeDataType.None)
                writer.y(G5a.K(settings.DataType));

            writer.y(G5a.M(settings.Destination));
            writer.E(iEb.i(-612585887), settings.ActiveRecord);
            writer.E(iEb.i(-612585903), (int)settings.CheckErrors);
            writer.N(iEb.i(-612585753), settings.DoNotSupressBlankLines);
            writer.N(iEb.i(-612585804), settings.LinkToQuery);
            writer.N(iEb.i(-612585919), settings.MailAsAttachment);
            writer.N(iEb.i(-612586063), settings.ViewMergedData);

            // The Odso block is written before the closing r below, so it is nested inside the
            // settings block.
            if (settings.Odso != null)
                Z5a.WriteOdso(settings.Odso, writer);

            // Closes the block opened by the z call at the top, so it must stay the last write.
            writer.r();
        }

        private static void WriteOdso(Odso odso, I5a writer)
        {
            writer.z(iEb.i(-612545901));
            Z5a.WriteIfNotEmpty(iEb.i(-612545917), odso.UdlConnectString, writer);
            Z5a.WriteIfNotEmpty(iEb.i(-612583988), odso.TableName, writer);
            Z5a.WriteIfNotEmpty(iEb.i(-612584143), odso.DataSource, writer);
            // Field map blocks come before the column delimiter and the recipient blocks, and the
            // writes appear in the output in call order.
            Z5a.WriteFieldMapDatas(odso.FieldMapDatas, writer);
            writer.E(iEb.i(-612586077), odso.ColumnDelimiter);
            writer.P(iEb.i(-612585989), odso.FirstRowContainsColumnNames);
            writer.E(iEb.i(-612586103), (int)odso.DataSourceType);
            Z5a.WriteRecipientDatas(odso.RecipientDatas, writer);
            writer.r();
        }

        private static void WriteRecipientDatas(OdsoRecipientDataCollection recipients, I5a writer)
        {
            // An empty collection writes no recipient blocks, and each recipient gets its own z/r
            // pair.
            foreach (OdsoRecipientData recipient in recipients)
            {
                writer.z(iEb.i(-612545804));
                writer.P(iEb.i(-612586031), recipient.Active);
                writer.G(iEb.i(-612586043), recipient.Hash, 0);
                writer.G(iEb.i(-612586003), recipient.Column, 0);

                // The tag bytes are decoded as UTF-16 little-endian, so bytes 41 00 42 00 become
                // "AB". A null tag leaves the value out.
                byte[] uniqueTag = recipient.UniqueTag;
                if (uniqueTag != null)
                    writer.J(iEb.i(-612584274), System.Text.Encoding.Unicode.GetString(uniqueTag));

                writer.r();
            }
        }

        private static void WriteFieldMapDatas(OdsoFieldMapDataCollection fieldMaps, I5a writer)
        {
            foreach (OdsoFieldMapData fieldMap in fieldMaps)
            {
                writer.z(iEb.i(-612545825));
                writer.J(iEb.i(-612584081), fieldMap.Name);
                writer.J(iEb.i(-612584111), fieldMap.MappedName);
                writer.P(iEb.i(-612586345), fieldMap.i());
                writer.y(G5a.O(fieldMap.Type));
                writer.E(iEb.i(-612586335), fieldMap.Column);
                writer.E(iEb.i(-612586246), (int)fieldMap.k());
                writer.r();
            }
        }

        /// <summary>
        /// Only a value exactly equal to string.Empty is skipped; null is not equal to it, so a
        /// null value is still passed to J.
        /// </summary>
        private static void WriteIfNotEmpty(string name, string value, I5a writer)
        {
            if (value != string.Empty)
                writer.J(name, value);
        }
    }
}
