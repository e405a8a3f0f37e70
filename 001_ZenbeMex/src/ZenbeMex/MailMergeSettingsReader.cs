/*
 * Fills a MailMergeSettings object from an element reader taken from the BEa context. Read walks
 * the children of the settings element and sends each local name to a typed setter. It hands the
 * nested Odso element to ReadOdso, which in turn hands its own nested elements to ReadFieldMapData
 * and the overridable ReadRecipientData. Each loop calls d with the key of the element it owns and
 * stops when d returns false, and control then goes back to the caller's loop. The flag from
 * context.BEa1RIGa() switches several values between two encodings, and unrecognised elements are
 * skipped with Lua1RIg.
 */
using System;
using System.Text;
using ZenbeMex.Settings;

namespace ZenbeMex
{
    internal abstract class MailMergeSettingsReader
    {
        protected MailMergeSettingsReader()
        {
        }

        internal void Read(BEa context, MailMergeSettings settings)
        {
            Mua reader = context.AEa1RIb();
            // Set before the loop so that FormLetters stays in place when no main document type
            // element is present.
            settings.MainDocumentType = MailMergeMainDocumentType.FormLetters;
            while (reader.d(iEb.i(-613301855)))
            {
                string localName = reader.z();
                if (localName == iEb.i(-612423597))
                {
                    settings.ActiveRecord = reader.u();
                }
                else if (localName == iEb.i(-612427863))
                {
                    settings.AddressFieldName = reader.t();
                }
                else if (localName == iEb.i(-612427796))
                {
                    // The integer is cast directly, so a value with no named MailMergeCheckErrors
                    // member is stored as it is.
                    settings.CheckErrors = (MailMergeCheckErrors)reader.u();
                }
                else if (localName == iEb.i(-612427996))
                {
                    string text = reader.t();
                    // An empty or missing value leaves any connect string already set unchanged.
                    if (!string.IsNullOrEmpty(text))
                    {
                        settings.ConnectString = text;
                    }
                }
                else if (localName == iEb.i(-613131372))
                {
                    // With the flag set, the value comes from reader.s() translated by
                    // context.AEa1RIg; otherwise the text is stored unchanged. HeaderSource
                    // follows the same rule.
                    settings.DataSource = context.BEa1RIGa() ? context.AEa1RIg(reader.s()) : reader.t();
                }
                else if (localName == iEb.i(-612427909))
                {
                    settings.DataType = Uua.f(reader.t());
                }
                else if (localName == iEb.i(-612427810))
                {
                    settings.Destination = Uua.d(reader.t());
                }
                else if (localName == iEb.i(-612427928))
                {
                    settings.DoNotSupressBlankLines = reader.r();
                }
                else if (localName == iEb.i(-612423612))
                {
                    settings.HeaderSource = context.BEa1RIGa() ? context.AEa1RIg(reader.s()) : reader.t();
                }
                else if (localName == iEb.i(-612427840))
                {
                    settings.LinkToQuery = reader.r();
                }
                else if (localName == iEb.i(-612427874))
                {
                    settings.MailAsAttachment = reader.r();
                }
                else if (localName == iEb.i(-612427982))
                {
                    settings.MailSubject = reader.t();
                }
                else if (localName == iEb.i(-612427897))
                {
                    settings.MainDocumentType = Uua.b(reader.t());
                }
                else if (localName == iEb.i(-612427946))
                {
                    // The Odso children are read into the object already held by settings, not
                    // into a new one.
                    ReadOdso(context, settings.Odso);
                }
                else if (localName == iEb.i(-613183302))
                {
                    settings.Query = reader.t();
                }
                else if (localName == iEb.i(-612427965))
                {
                    settings.ViewMergedData = reader.r();
                }
                else if (localName == iEb.i(-612428024))
                {
                    // This element is consumed and discarded in exactly the same way as an unknown
                    // one.
                    reader.Lua1RIg();
                }
                else
                {
                    reader.Lua1RIg();
                }
            }
        }

        /// <summary>
        /// A subclass can override this to read recipient entries differently. Each call appends
        /// one new entry after its loop ends, so an element with no recognised children still adds
        /// an entry with default values.
        /// </summary>
        protected virtual void ReadRecipientData(BEa context, Odso odso)
        {
            Mua reader = context.AEa1RIb();
            OdsoRecipientData recipientData = new OdsoRecipientData();
            while (reader.d(iEb.i(-613297240)))
            {
                string localName = reader.z();
                if (localName == iEb.i(-612481835))
                {
                    recipientData.Active = reader.r();
                }
                else if (localName == iEb.i(-613115575))
                {
                    recipientData.Column = reader.u();
                }
                else if (localName == iEb.i(-612428106))
                {
                    // The same flag chooses between Base64 decoding, which throws FormatException
                    // on malformed text, and the UTF-16 little-endian bytes of the raw text.
                    if (context.BEa1RIGa())
                    {
                        recipientData.UniqueTag = Convert.FromBase64String(reader.t());
                    }
                    else
                    {
                        recipientData.UniqueTag = Encoding.Unicode.GetBytes(reader.t());
                    }
                }
                else if (localName == iEb.i(-613299030))
                {
                    recipientData.Hash = reader.u();
                }
                else
                {
                    reader.Lua1RIg();
                }
            }
            odso.RecipientDatas.Add(recipientData);
        }

        private void ReadOdso(BEa context, Odso odso)
        {
            Mua reader = context.AEa1RIb();
            while (reader.d(iEb.i(-612427946)))
            {
                string localName = reader.z();
                if (localName == iEb.i(-612428122))
                {
                    // The integer is narrowed to a char code unit; for example, 9 becomes a tab.
                    odso.ColumnDelimiter = (char)reader.u();
                }
                else if (localName == iEb.i(-612428156))
                {
                    odso.FirstRowContainsColumnNames = reader.r();
                }
                else if (localName == iEb.i(-612428054))
                {
                    ReadFieldMapData(context, odso);
                }
                else if (localName == iEb.i(-613297240))
                {
                    ReadRecipientData(context, odso);
                }
                else if (localName == iEb.i(-612903067))
                {
                    // Unlike the top-level DataSource, the translated value is also passed through
                    // XO.o.
                    odso.DataSource = context.BEa1RIGa() ? XO.o(context.AEa1RIg(reader.s())) : reader.t();
                }
                else if (localName == iEb.i(-613390301))
                {
                    odso.TableName = reader.t();
                }
                else if (localName == iEb.i(-612428137) || localName == iEb.i(-612944724))
                {
                    odso.DataSourceType = Uua.h(reader.t());
                }
                else if (localName == iEb.i(-612428065))
                {
                    odso.UdlConnectString = reader.t();
                }
                else if (localName == iEb.i(-612428047) || localName == iEb.i(-612923216))
                {
                    // Both of these names are consumed and discarded like unknown elements.
                    reader.Lua1RIg();
                }
                else
                {
                    reader.Lua1RIg();
                }
            }
        }

        /// <summary>
        /// Called once per field-map element. Like ReadRecipientData, it appends exactly one entry
        /// after its loop, whatever children were found.
        /// </summary>
        private static void ReadFieldMapData(BEa context, Odso odso)
        {
            Mua reader = context.AEa1RIb();
            OdsoFieldMapData fieldMapData = new OdsoFieldMapData();
            while (reader.d(iEb.i(-612428054)))
            {
                string localName = reader.z();
                if (localName == iEb.i(-613115575))
                {
                    fieldMapData.g(reader.u());
                }
                else if (localName == iEb.i(-612428087))
                {
                    fieldMapData.j(reader.r());
                }
                else if (localName == iEb.i(-613295616))
                {
                    string text = reader.t();
                    // The text is parsed by Es.f when the flag is set and by Es.g otherwise, and
                    // the integer result is cast to zs.
                    int language = context.BEa1RIGa() ? Es.f(text) : Es.g(text);
                    fieldMapData.l((zs)language);
                }
                else if (localName == iEb.i(-612428228))
                {
                    fieldMapData.MappedName = reader.t();
                }
                else if (localName == iEb.i(-612926691))
                {
                    fieldMapData.Name = reader.t();
                }
                else if (localName == iEb.i(-612944724))
                {
                    fieldMapData.Type = Uua.j(reader.t());
                }
                else
                {
                    reader.Lua1RIg();
                }
            }
            odso.FieldMapDatas.Add(fieldMapData);
        }
    }
}
