/*
 * Reads a TrueType font's table directory from a byte reader and builds a descriptor holding its
 * full names and PostScript names, keyed by language. Resolve stores the reader; ReadNameTable
 * then walks the directory to the name table and calls ReadName for each name record. ReadName
 * seeks into the string storage and returns to the record list. Errors are wrapped in
 * ParseException, but in lenient mode an early end of stream is ignored.
 */
namespace Aspose.Drawing.Imaging.FontLibrary
{
    using System;
    using System.IO;

    internal sealed class FileParser : IFormatResolver
    {
        #region Variables

        private ByteReader2 reader;
        private FontDescriptor descriptor;

        #endregion

        #region Constructor

        public FileParser()
        {
        }

        #endregion

        #region Methods
        public FontDescriptor Resolve(ByteReader2 source)
        {
            try
            {
                this.reader = source;
                this.Prepare();
                this.ReadNameTable();
            }
            catch (EndOfStreamException endOfStream)
            {
                // In lenient mode a truncated font is not an error, and the descriptor returned
                // may be null, or left from an earlier call, if reading stopped before it was
                // built.
                if (RuntimeOptions.GetInstance().GetErrorMode() != RuntimeOptions.ErrorMode.Lenient)
                {
                    throw new ParseException(StringTable.Get(2013339765), endOfStream);
                }
            }
            catch (FatalException)
            {
                // FatalException passes through unwrapped; this clause has to stay ahead of the
                // general one below.
                throw;
            }
            catch (System.Exception error)
            {
                throw new ParseException(StringTable.Get(2013339765), error);
            }

            return this.descriptor;
        }

        private void Prepare()
        {
        }

        private void ReadNameTable()
        {
            TableReader table = new TableReader(this.reader);

            try
            {
                // The directory start is kept so that the descriptor's source reference points
                // back at where this font begins.
                long position = this.reader.GetPosition();
                table.Seek(this.reader.GetPosition());

                ElementContext context = ElementContext.Create();
                // The header fields are the sfnt version followed by table count, search range,
                // entry selector and range shift.
                context.SetHeader(new HeaderInfo(table.ReadUInt32(), table.ReadUInt16(), table.ReadUInt16(), table.ReadUInt16(), table.ReadUInt16()));

                System.Collections.Hashtable fullNames = new System.Collections.Hashtable();
                System.Collections.Hashtable postScriptNames = new System.Collections.Hashtable();

                for (int tableIndex = 0; tableIndex < context.GetHeader().GetTableCount(); tableIndex++)
                {
                    string tag = table.ReadString(4);
                    // Each directory record holds tag, checksum, offset and length; only the
                    // offset is kept.
                    table.ReadUInt32();
                    uint tableOffset = table.ReadUInt32();
                    table.ReadUInt32();
                    if (tag.ToLower().Trim() == StringTable.Get(2013329274))
                    {
                        table.Seek(tableOffset);
                        table.ReadUInt16();
                        // The name table header gives the format, the record count and the offset
                        // of the string storage from the table start.
                        ushort recordCount = table.ReadUInt16();
                        ushort stringOffset = table.ReadUInt16();

                        for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
                        {
                            ushort platformId = table.ReadUInt16();
                            ushort encodingId = table.ReadUInt16();
                            ushort languageId = table.ReadUInt16();
                            ushort nameId = table.ReadUInt16();
                            int length = table.ReadUInt16();
                            int offset = table.ReadUInt16();

                            // Name ID 4 is the full font name and ID 6 is the PostScript name. For
                            // each language only the first non-empty string is kept, and later
                            // duplicates are dropped.
                            if (nameId == 4)
                            {
                                string fullName = ReadName(table, tableOffset, platformId, languageId, encodingId, stringOffset, offset, length);
                                if (!string.IsNullOrEmpty(fullName) && !fullNames.ContainsKey(languageId)) fullNames.Add(languageId, fullName);
                            }
                            else if (nameId == 6)
                            {
                                string postScriptName = ReadName(table, tableOffset, platformId, languageId, encodingId, stringOffset, offset, length);
                                if (!string.IsNullOrEmpty(postScriptName) && !postScriptNames.ContainsKey(languageId)) 
                                    postScriptNames.Add(languageId, postScriptName);
                            }
                        }

                        // Directory records after the name table are not read.
                        break;
                    }
                }


                NameMap fullNameMap = new NameMap();

                foreach (ushort language in fullNames.Keys) fullNameMap.Add((string)fullNames[language], (NameMap.LanguageId)language);

                NameMap postScriptNameMap = new NameMap();

                foreach (ushort language in postScriptNames.Keys) postScriptNameMap.Add((string)postScriptNames[language], (NameMap.LanguageId)language);

                this.descriptor = new FontDescriptor(fullNameMap, postScriptNameMap, FontFormat.TTF, new SourceRef((string)null, this.reader, position));
            }
            finally
            {
                table.Dispose();
            }
        }

        /// <summary>
        /// Only records from the platform chosen in RuntimeOptions are decoded; others yield an
        /// empty string, which the caller discards.
        /// </summary>
        private static string ReadName(TableReader reader, uint tableOffset, ushort platformId, ushort languageId, ushort encodingId, ushort stringOffset, int offset, int length)
        {
            string result = string.Empty;

            if (platformId == RuntimeOptions.GetInstance().GetPreferredPlatform())
            {
                long position = reader.GetPosition();
                string encoding = StringTable.Get(2013337435);

                // Platforms 0 and 3 use the same encoding and platform 1 keeps the default.
                // Platform 2 picks an encoding by encoding ID 0, 1 or 2, and other IDs keep the
                // default.
                if (platformId == 0)
                {
                    encoding = StringTable.Get(2013308199);
                }
                else if (platformId == 1)
                {
                }
                else if (platformId == 3)
                {
                    encoding = StringTable.Get(2013308199);
                }
                else if (platformId == 2)
                {
                    if (encodingId == 0)
                    {
                        encoding = StringTable.Get(2013333544);
                    }
                    else if (encodingId == 1)
                    {
                        encoding = StringTable.Get(2013337416);
                    }
                    else if (encodingId == 2)
                    {
                        encoding = StringTable.Get(2013337435);
                    }
                }

                // Strings are addressed from the name table start: a table offset of 300, string
                // offset of 54 and record offset of 10 read from byte 364.
                reader.Seek(tableOffset + stringOffset + offset);

                result = reader.ReadString(length, encoding, true);

                // Restoring the position lets the caller carry on with the next name record.
                reader.Seek(position);
            }

            return result;
        }

        #endregion
    }
}
