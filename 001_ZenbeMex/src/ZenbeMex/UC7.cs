/*
 * Reads a font table from the markup reader and turns each recognised font element into a FontInfo
 * that is added to the document's font collection. The entry method d walks the table's children,
 * passes each one to an optional listener, and hands matching elements to ReadFont; any other
 * element goes to TUbiFb. ReadFont gathers the font's child values into locals and reports
 * unsupported settings with a MajorFormattingLoss warning. It then calls SkipRemainingChildren
 * before building the entry. A font without a name element produces nothing, and only the first
 * alternative name seen for a name is stored in the map from reader.Nr().
 */
using System;

using ZenbeMex;
using ZenbeMex.Fonts;

namespace ZenbeMex
{
    internal static class UC7
    {
        /// <summary>
        /// Processes font table
        /// </summary>
        internal static void d(OCZ reader, JUa listener)
        {
            bCZ elementReader = reader.YK();
            while (elementReader.t(YFP.O(-746565730)))
            {
                // The `is object` test is a null check, so a null listener is allowed and every
                // element is still processed.
                if (listener is object)
                    listener.d(elementReader.E());

                // The == comparison is ordinal and case-sensitive, so only an exact name match
                // goes to ReadFont; every other element, including one that differs only in
                // casing, takes the TUbiFb branch.
                if (elementReader.s() == YFP.O(-745954996))
                    UC7.ReadFont(reader);
                else
                    elementReader.TUbiFb();
            }
        }

        /// <summary>
        /// Processes fonts
        /// </summary>
        private static void ReadFont(OCZ reader)
        {
            bCZ elementReader = reader.YK();

            // Every value starts as null, so a setting missing from the font stays unset. A
            // repeated element overwrites the earlier value, so the last one read wins.
            string altName = null;
            string name = null;
            string family = null, pitch = null;
            string panoseText = null;
            string charset = null;

            while (elementReader.I())
            {
                // The text value is read before the name, and only the branches that store it use
                // it.
                string value = elementReader.r();
                string elementName = elementReader.s();

                // Each matched branch ends with continue, so at most one branch handles an
                // element. The fall-through call to reader.Y3 only sees names that no branch
                // matched.
                if (elementName == YFP.O(-745914866))
                {
                    altName = ReadAlternativeName(elementReader);
                    continue;
                }

                if (elementName == YFP.O(-745893540))
                {
                    name = value;
                    continue;
                }

                if (elementName == YFP.O(-746556064))
                {
                    family = value;
                    continue;
                }

                if (elementName == YFP.O(-746556100))
                {
                    pitch = value;
                    continue;
                }

                if (elementName == YFP.O(-746556115))
                {
                    panoseText = value;
                    continue;
                }

                if (elementName == YFP.O(-746556132))
                {
                    // The charset value is kept despite the warning because it decides the Charset
                    // setting further down.
                    reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-746554405));
                    charset = value;
                    continue;
                }

                // Names in the unsupported list get a warning and are otherwise dropped.
                if (IsUnsupportedElement(elementName))
                {
                    reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-746554405));
                    continue;
                }

                reader.Y3(YFP.O(-745954996), elementReader.s());
            }

            SkipRemainingChildren(reader);

            // A font without a name element is dropped entirely, even if other settings were read.
            if (name != null)
            {
                // Remember the alternative name of the font
                if (!reader.Nr().ContainsKey(name))
                    reader.Nr().Add(name, altName);

                // If the alternative name does not exist then use the original name
                if (!MN.t(altName))
                    altName = name;

                // Create a font entry
                ZenbeMex.Fonts.FontInfo fontInfo = new ZenbeMex.Fonts.FontInfo(altName);

                // Set the FontFamily
                if (MN.t(family))
                {
                    fontInfo.Family = lCk.v3(family);
                }

                // Set fixed pitch
                if (MN.t(pitch))
                {
                    fontInfo.Pitch = lCk.t3(pitch);
                }

                // Only an exact match sets Charset to 2; any other value, including a missing
                // charset, leaves the FontInfo default.
                if (charset == YFP.O(-746554447))
                {
                    fontInfo.Charset = 2;
                }

                //  Add the panose correctly
                if (MN.t(panoseText))
                {
                    int index = 0;
                    // There are ten slots, and any position not filled by a valid token stays
                    // zero.
                    byte[] panose = new byte[10];

                    foreach (string o in panoseText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Each space-separated token is parsed as a byte (0-255) and at most ten are
                        // kept: empty, non-numeric or over-255 tokens and tokens past the tenth are
                        // ignored.
                        byte parsed;
                        // The index advances only on a successful parse, so a skipped token shifts
                        // later values left. For example, "2 x 6" gives 2, 6 followed by eight
                        // zeros.
                        if (index < panose.Length && Byte.TryParse(o, out parsed))
                            panose[index++] = parsed;
                    }

                    fontInfo.Panose = panose;
                }

                // Add the font to the document
                reader.eK().FontInfos.N(fontInfo);
            }
        }

        /// <summary>
        /// Checks whether the element is a font setting that is not supported.
        /// </summary>
        private static bool IsUnsupportedElement(string elementName)
        {
            // The array is rebuilt on each call. Array.IndexOf uses the string's default equality,
            // so matching is exact and case-sensitive.
            string[] unsupportedElements =
            {
                YFP.O(-745914391),
                YFP.O(-746485377),
                YFP.O(-746556035),
                YFP.O(-746556070),
                YFP.O(-745995566),
                YFP.O(-745955053),
                YFP.O(-745914376),
                YFP.O(-745955060),
                YFP.O(-745914405),
                YFP.O(-746424732),
                YFP.O(-746485399),
                YFP.O(-745955012),
                YFP.O(-746556145),
                YFP.O(-746554672),
                YFP.O(-746554676),
                YFP.O(-746554696),
                YFP.O(-745953549),
                YFP.O(-746554732),
                YFP.O(-745953568),
                YFP.O(-746485436),
                YFP.O(-745915983),
                YFP.O(-746554727),
                YFP.O(-746554783),
                YFP.O(-746554790),
                YFP.O(-746000022),
                YFP.O(-746554829),
                YFP.O(-746554841),
                YFP.O(-746554630),
                YFP.O(-746554743),
                YFP.O(-746554837),
                YFP.O(-746554872),
                YFP.O(-746554386)
            };

            return Array.IndexOf(unsupportedElements, elementName) >= 0;
        }

        /// <summary>
        /// Extracts the first font name from the comma separated text of the element
        /// </summary>
        private static string ReadAlternativeName(bCZ elementReader)
        {
            // Every occurrence of the given text is removed before the split on commas. For
            // example, " Arial , Helvetica" without that text yields "Arial" after trimming.
            string[] names = elementReader.r().Replace(YFP.O(-745832248), "").Split(',');

            // Trim removes only space characters, so tabs or other whitespace stay in the name.
            return names.Length != 0 ? names[0].Trim(' ') : null;
        }


        /// <summary>
        /// Skips the remaining child elements of the font, warning about unsupported ones.
        /// </summary>
        private static void SkipRemainingChildren(OCZ reader)
        {
            bCZ elementReader = reader.YK();

            // The loop condition uses the same constant that d uses to pick font elements.
            while (elementReader.t(YFP.O(-745954996)))
            {
                // These two element names trigger a MajorFormattingLoss warning with true as the
                // second argument, unlike the false passed in ReadFont. Other children go to
                // TUbiFb on a fresh reader.YK() result.
                if (elementReader.s() == YFP.O(-746554464) || elementReader.s() == YFP.O(-745953578))
                {
                    reader.e3(WarningType.MajorFormattingLoss, true, YFP.O(-746554405));
                }
                else
                    reader.YK().TUbiFb();
            }
        }
    }
}
