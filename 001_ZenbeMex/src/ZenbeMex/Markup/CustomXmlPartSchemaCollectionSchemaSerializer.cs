/*
 * Fills a CustomXmlPart's Id and Schemas list from a record-based binary stream. Read scans
 * records for the Id, then walks container records, passing matching ones to ReadSc, which passes
 * schema-id records to ReadSchemaId to add payloads to Schemas; other records are skipped.
 */
using System;
using System.IO;

namespace ZenbeMex.Markup
{
    /// <summary>
    /// Reads the schema collection of a custom XML part from a binary stream.
    /// </summary>
    internal static class CustomXmlPartSchemaCollectionSchemaSerializer
    {
        internal static void Read(Stream stream, CustomXmlPart part, IWarningCallback warningCallback)
        {
            // An empty stream leaves the part unchanged and raises no warning.
            if (stream.Length == 0)
            {
                return;
            }

            // Any exception ends reading with a single warning, and values read before the failure
            // stay on the part.
            try
            {
                InputStreamWrapper wrapper = new InputStreamWrapper(stream);
                while (wrapper.ReadRecord())
                {
                    if (wrapper.GetRecordType() == -527824306)
                    {
                        // A later record of this type overwrites an Id set earlier.
                        part.Id = wrapper.GetRecordPayload();
                    }
                }

                wrapper.NextRecord();
                while (wrapper.RecordStarted(-527824340))
                {
                    if (wrapper.GetRecordType() == -527824333)
                    {
                        ReadSc(wrapper, part);
                    }
                    else
                    {
                        // Skipping lets the loop move past records of other types.
                        wrapper.SkipCurrentRecord();
                    }
                }
            }
            catch (Exception)
            {
                WarningUtil.Warn(warningCallback, WarningSource.Unknown, ExceptionMessages.CustomXmlPartLoadError);
            }
        }

        private static void ReadSc(InputStreamWrapper wrapper, CustomXmlPart part)
        {
            while (wrapper.RecordStarted(-527824333))
            {
                if (wrapper.GetRecordType() == -110635332)
                {
                    ReadSchemaId(wrapper, part);
                }
                else
                {
                    wrapper.SkipCurrentRecord();
                }
            }
        }

        private static void ReadSchemaId(InputStreamWrapper wrapper, CustomXmlPart part)
        {
            // Only records of the matching type add a schema entry.
            while (wrapper.ReadRecord())
            {
                if (wrapper.GetRecordType() == -110632910)
                {
                    part.Schemas.Add(wrapper.GetRecordPayload());
                }
            }
        }
    }
}
