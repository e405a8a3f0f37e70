using System;
using ZenbeMex.Settings;
using ZenbeMex.Tables;


namespace ZenbeMex
{
    /// <summary>
    /// Base for readers of the mail merge settings; subclasses may override how recipient records
    /// are read.
    /// </summary>
    abstract class gUO 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="gUO" /> class.
        /// </summary>
        protected gUO()
        {
        }

        /// <summary>
        /// Reads mail merge settings of a Word document.
        /// </summary>
        /// <param name="reader">The reader positioned at the mail merge element.</param>
        /// <param name="settings">The <see cref="MailMergeSettings" /> that is filled with values from <paramref name="reader" />.</param>
        internal void ReadMailMergeSettings(CUC reader, MailMergeSettings settings)
        {
            KUb props = reader.hUCiFv();
            // Form letters is set first so it stays the main document type whenever the element
            // carries no mainDocumentType entry.
            settings.MainDocumentType = MailMergeMainDocumentType.FormLetters;

            // Each pass reads one child entry until the enclosing element ends; the switch
            // dispatches on its name.
            while (props.t(YFP.O(-746394166)))
            {
                switch (props.s())
                {
                    case "activeRecord":
                        settings.ActiveRecord = props.X();
                        break;
                    case "addressFieldName":
                        settings.AddressFieldName = props.U();
                        break;
                    case "checkErrors":
                        settings.CheckErrors = (MailMergeCheckErrors)props.X();
                        break;
                    case "connectString":
                        string newConnectString = props.U();
                        // A null or empty connect string leaves any value already in the settings
                        // untouched.
                        if (!String.IsNullOrEmpty(newConnectString)) settings.ConnectString = newConnectString;
                        break;
                    case "dataSource":
                        // When CUCiFq3() is true the value is read through V() and converted by
                        // hUCiFb; otherwise it is taken as plain text.
                        settings.DataSource = reader.CUCiFq3() ? (reader.hUCiFb(props.V())) : props.U();
                        break;
                    case "dataType":
                        settings.DataType = LCb.B(props.U());
                        break;
                    case "destination":
                        settings.Destination = LCb.t(props.U());
                        break;
                    case "doNotSuppressBlankLines":
                        settings.DoNotSupressBlankLines = props.I();
                        break;
                    case "headerSource":
                        settings.HeaderSource = reader.CUCiFq3() ? (reader.hUCiFb(props.V())) : props.U();
                        break;
                    case "linkToQuery":
                        settings.LinkToQuery = props.I();
                        break;
                    case "mailAsAttachment":
                        settings.MailAsAttachment = props.I();
                        break;
                    case "mailSubject":
                        settings.MailSubject = props.U();
                        break;
                    case "mainDocumentType":
                        settings.MainDocumentType = LCb.v(props.U());
                        break;
                    case "odso":
                        // The nested odso element is read in place, so the loop continues after
                        // its end.
                        ReadOdso(reader, settings.Odso);
                        break;
                    case "query":
                        settings.Query = props.U();
                        break;
                    case "viewMergedData":
                        settings.ViewMergedData = props.I();
                        break;
                    default:
                        // Unknown entries are passed to TUbiFb so the next entry can still be
                        // read.
                        props.TUbiFb();
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a recipient record inside the ODSO element.
        /// </summary>
        /// <param name="reader">The reader positioned at the recipient data element.</param>
        /// <param name="odso">The <see cref="Odso" /> object that is filled with values from <paramref name="reader" />.</param>
        /// <remarks>
        /// The method reads ‘recipientData’ subelement of the ‘odso’ element.
        /// </remarks>
        protected virtual void ReadOdsoRecord(CUC reader, Odso odso)
        {
            KUb props = reader.hUCiFv();
            // Exactly one record is added per call, even when the element has no children, so
            // empty entries still count.
            OdsoRecipientData record = new OdsoRecipientData();

            while (props.t("recipientData"))
            {
                switch (props.s())
                {
                    case "active":
                        record.Active = props.I();
                        break;
                    case "column":
                        record.Column = props.X();
                        break;
                    case "uniqueTag":
                        // In the CUCiFq3 form the tag is base64 text; otherwise the raw string is
                        // stored as its UTF-16 little-endian bytes.
                        if (reader.CUCiFq3())
                            record.UniqueTag = Convert.FromBase64String(props.U());
                        else
                            record.UniqueTag = System.Text.Encoding.Unicode.GetBytes(props.U());
                        break;
                    case "hash":
                        record.Hash = props.X();
                        break;
                    default:
                        props.TUbiFb();
                        break;
                }
            }

            // Records are appended in document order, so their positions match the order of the
            // recipient entries.
            odso.RecipientDatas.Add(record);
        }

        /// <summary>
        /// Reads an ODSO element inside the <c>mailMerge</c> element.
        /// </summary>
        /// <param name="reader">The reader positioned at the ODSO element.</param>
        /// <param name="odso">The <see cref="Odso" /> object that is filled with values from <paramref name="reader" />.</param>
        private void ReadOdso(CUC reader, Odso odso)
        {
            KUb props = reader.hUCiFv();

            while (props.t("odso"))
            {
                string name = props.s();
                // Names are compared by chained if statements because several are produced by
                // YFP.O calls rather than literals, which a switch cannot use.
                if (name == YFP.O(-745914857))
                    odso.DataSource = reader.CUCiFq3() ? IN.V(reader.hUCiFb(props.V())) : props.U();
                else if (name == YFP.O(-745852908))
                    odso.TableName = props.U();
                else if (name == YFP.O(-746531646))
                    odso.ColumnDelimiter = (char)props.X();
                else if (name == YFP.O(-746531680))
                    odso.FirstRowContainsColumnNames = props.I();
                else if (name == "fieldMapData")
                    ReadOdsoFieldMapData(reader, odso);
                else if (name == "recipientData")
                    ReadOdsoRecord(reader, odso);
                else if (name == YFP.O(-746531663) || name == "type")
                    odso.DataSourceType = LCb.m(props.U());
                else if (name == YFP.O(-746531703))
                    odso.UdlConnectString = props.U();
                else
                    props.TUbiFb();
            }
        }

        /// <summary>
        /// Reads a field mapping inside the ODSO element.
        /// </summary>
        /// <param name="reader">The reader positioned at the field map data element.</param>
        /// <param name="odso">The <see cref="Odso" /> object that is filled with values from <paramref name="reader" />.</param>
        /// <remarks>
        /// The method reads ‘fieldMapData’ subelements of the ‘odso’ element.
        /// </remarks>
        private static void ReadOdsoFieldMapData(CUC reader, Odso odso)
        {
            KUb props = reader.hUCiFv();
            // Each call builds one mapping, and it is added even when no children were read.
            OdsoFieldMapData fieldMap = new OdsoFieldMapData();

            while (props.t("fieldMapData"))
            {
                switch (props.s())
                {
                    case "column":
                        fieldMap.b(props.X());
                        break;
                    case "dynamicAddress":
                        fieldMap.u(props.I());
                        break;
                    case "lid":
                        string lid = props.U();
                        // The lid text is parsed by NJ.B or NJ.b depending on CUCiFq3, then cast
                        // to mJ.
                        int value = reader.CUCiFq3() ? NJ.B(lid) : NJ.b(lid);
                        fieldMap.e((mJ)value);
                        break;
                    case "mappedName":
                        fieldMap.MappedName = props.U();
                        break;
                    case "name":
                        fieldMap.Name = props.U();
                        break;
                    case "type":
                        fieldMap.Type = LCb.u(props.U());
                        break;
                    default:
                        props.TUbiFb();
                        break;
                }
            }
            // Mappings keep document order, so a mapping's index is its position among the
            // fieldMapData entries.
            odso.FieldMapDatas.Add(fieldMap);
        }
    }
}
