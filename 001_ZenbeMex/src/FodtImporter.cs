/*
 * Reads font declarations from an XML reader into a document. Matched attributes of one element
 * set fonts on the document's default run properties, and each font entry becomes a FontInfo
 * appended to the document's FontInfos. LoadFonts drives the scan and hands each matched element
 * either to LoadDocumentFonts, which walks its attributes, or to LoadFontInfo, which walks the
 * following elements to fill one FontInfo. ReadUsbSig decodes signature attributes into that
 * FontInfo's 24-byte Sig buffer.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fonts;

    internal static class FodtImporter
    {
        /// <summary>
        /// These keys are passed to StyleLoader.LoadFont to choose which font slot of the run
        /// properties is set, one key per recognised attribute name.
        /// </summary>
        private const int AsciiFontKey = 230;
        private const int FarEastFontKey = 235;
        private const int HAnsiFontKey = 240;
        private const int ComplexScriptFontKey = 270;

        internal static void LoadFonts(OfficeReader reader)
        {
            IXmlReader xmlReader = reader.XmlReader;

            // An empty element has no content to scan, so the start tag is consumed and the method
            // returns with the reader already past it.
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.ReadStartElement();
                return;
            }

            DocumentBase doc = reader.Document;

            // Each match is dispatched on its local name, and unrecognised elements are skipped
            // whole so the next search starts after them.
            while (xmlReader.ReadToFollowing(StringTable.Get(-746398871)))
            {
                string name = xmlReader.LocalName;

                if (name == StringTable.Get(-746127437))
                    LoadDocumentFonts(xmlReader, reader.Document);
                else if (name == StringTable.Get(-745852918))
                    doc.FontInfos.Add(LoadFontInfo(xmlReader));
                else
                    xmlReader.Skip();
            }
        }

        internal static void LoadDocumentFonts(IXmlReader source, DocumentBase doc)
        {
            // Each attribute is offered in turn, and attributes whose names match none of the four
            // keys leave the run properties unchanged.
            while (source.MoveToNextAttribute())
            {
                TryLoadDocumentFont(source, doc);
            }
        }

        private static void TryLoadDocumentFont(IXmlReader source, DocumentBase doc)
        {
            RunPr defaultRunPr = doc.Styles.GetDefaultRunPr();
            string name = source.LocalName;

            if (name == StringTable.Get(-746397223))
                StyleLoader.LoadFont(defaultRunPr, AsciiFontKey, source.Value, false);
            else if (name == StringTable.Get(-745724712))
                StyleLoader.LoadFont(defaultRunPr, FarEastFontKey, source.Value, false);
            else if (name == StringTable.Get(-746127442))
                StyleLoader.LoadFont(defaultRunPr, HAnsiFontKey, source.Value, false);
            else if (name == StringTable.Get(-745852668))
                StyleLoader.LoadFont(defaultRunPr, ComplexScriptFontKey, source.Value, false);
        }

        private static FontInfo LoadFontInfo(IXmlReader reader)
        {
            // The name comes from an attribute, with string.Empty given as the fallback argument.
            FontInfo fontInfo = new FontInfo(reader.GetAttribute(StringTable.Get(-745893540), string.Empty));

            while (reader.ReadToFollowing(StringTable.Get(-745852918)))
            {
                string name = reader.LocalName;

                if (name == StringTable.Get(-746398883))
                {
                    fontInfo.AltName = reader.ReadContentAsString();
                }
                else if (name == StringTable.Get(-746556115))
                {
                    fontInfo.Panose = StyleLoader.HexToBytes(reader.ReadContentAsString(), 10);
                }
                else if (name == StringTable.Get(-746340280))
                {
                    fontInfo.Charset = StyleLoader.DecodeCharset(reader.ReadContentAsString());
                }
                else if (name == StringTable.Get(-746398927))
                {
                    fontInfo.Family = FontFamilyConverter.FromString(reader.ReadContentAsString());
                }
                else if (name == StringTable.Get(-746398938))
                {
                    // The stored flag is the negation of the element's boolean content, so content
                    // of true gives IsTrueType false.
                    fontInfo.IsTrueType = !reader.ReadBoolean();
                }
                else if (name == StringTable.Get(-746398974))
                {
                    fontInfo.Pitch = FontPitchConverter.FromString(reader.ReadContentAsString());
                }
                else if (name == StringTable.Get(-746399498))
                {
                    // A fresh 24-byte buffer replaces any earlier Sig, and ReadUsbSig then writes
                    // each recognised attribute into it.
                    fontInfo.Sig = new byte[24];

                    while (reader.MoveToNextAttribute())
                    {
                        ReadUsbSig(reader, fontInfo);
                    }
                }
                else
                {
                    reader.Skip();
                }
            }

            return fontInfo;
        }

        private static void ReadUsbSig(IXmlReader reader, FontInfo fontInfo)
        {
            string value = reader.Value;
            byte[] sig = fontInfo.Sig;
            string name = reader.LocalName;
            int num;

            // Offsets step by 4 across the 24-byte buffer, giving six four-byte slots: the third
            // name maps to 8, so its hex value is copied starting at sig[8]. Any other name
            // throws, which aborts the whole font load.
            if (name == StringTable.Get(-746127469))
                num = 0;
            else if (name == StringTable.Get(-746127481))
                num = 4;
            else if (name == StringTable.Get(-746127477))
                num = 8;
            else if (name == StringTable.Get(-746127489))
                num = 12;
            else if (name == StringTable.Get(-746127517))
                num = 16;
            else if (name == StringTable.Get(-746127529))
                num = 20;
            else
                throw new ArgumentOutOfRangeException(reader.LocalName);

            StyleLoader.CopyHexBytes(value, sig, num);
        }
    }
