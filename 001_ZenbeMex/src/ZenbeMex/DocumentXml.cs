/*
 * Serializes TextRunStyle objects to an XML document with one element per style, and rebuilds them
 * from such a document. Every element and attribute name comes from StringTable2.Lookup, so the
 * writer and the reader must use the same key for each field. Writing emits each style's texts,
 * flags, identifiers and two name lists. Reading parses the same attributes with defaults, then
 * joins each element to a StyleDefinition through the stored font name. Styles without a matching
 * definition or without valid secondary text are dropped on load, so a round trip can return fewer
 * styles than were written.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ZenbeMex
{
    internal static class DocumentXml
    {
        /// <summary>
        /// Writes the styles to the stream as one XML document: the declaration, a root element and
        /// one child per style, each closed in reverse order. The writer is created over the
        /// caller's stream.
        /// </summary>
        public static void ReadXml(Stream stream, IEnumerable<TextRunStyle> styles)
        {
            IndentedXmlWriter writer = new IndentedXmlWriter(stream, true);
            writer.WriteStartDocument(StringTable2.Lookup(-2076909818));
            writer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076910364));
            writer.WriteStartElement(StringTable2.Lookup(-2076909780));
            foreach (TextRunStyle item in styles)
            {
                // Styles whose context yields a null akle() are left out; that value is what
                // ReadStyles later matches against the StyleDefinition names.
                if (item.GetContext().Context().akle() == null)
                {
                    continue;
                }

                writer.WriteStartElement(StringTable2.Lookup(-2076909742));
                writer.WriteAttribute(StringTable2.Lookup(-2076909759), item.GetSecondaryText());
                writer.WriteAttribute(StringTable2.Lookup(-2076909712), NumberFormatter3.dxgm((int)item.GetFontStyle()));
                writer.WriteAttribute(StringTable2.Lookup(-2076909716), item.GetPrimaryText());
                writer.WriteAttribute(StringTable2.Lookup(-2076909667), StringHelper.brpr(item.GetParagraphFormat().duii()));
                writer.WriteAttribute(StringTable2.Lookup(-2076909688), FormatId(item.GetTabStops()));
                writer.WriteAttribute(StringTable2.Lookup(-2076909636), FormatId(item.GetBorders()));
                writer.WriteAttribute(StringTable2.Lookup(-2076909657), NumberFormatter3.dxgm(item.GetEnabled()));
                writer.WriteAttribute(StringTable2.Lookup(-2076909613), NumberFormatter3.dxgm(item.HasPrimaryFlag()));
                // The index attribute is written only for primary-flagged styles, whose context
                // must then be an IndexedName; the cast throws for any other context type.
                if (item.HasPrimaryFlag())
                {
                    writer.WriteAttribute(StringTable2.Lookup(-2076909617), NumberFormatter3.dxgm(((IndexedName)item.GetContext()).GetIndex()));
                }

                writer.WriteAttribute(StringTable2.Lookup(-2076909576), NumberFormatter3.dxgm(item.HasSecondaryFlag()));
                // For secondary-flagged styles the context must be a NamedNode3. The four frame
                // attributes are written only when true, so a missing one reads back as false.
                if (item.HasSecondaryFlag())
                {
                    writer.WriteAttribute(StringTable2.Lookup(-2076909586), ((NamedNode3)item.GetContext()).GetName());
                    if (item.GetFrame().CanOpenStar())
                    {
                        writer.WriteAttribute(StringTable2.Lookup(-2076910070), NumberFormatter3.dxgm(true));
                    }

                    if (item.GetFrame().CanCloseStar())
                    {
                        writer.WriteAttribute(StringTable2.Lookup(-2076910026), NumberFormatter3.dxgm(true));
                    }

                    if (item.GetFrame().CanOpenUnderscore())
                    {
                        writer.WriteAttribute(StringTable2.Lookup(-2076909987), NumberFormatter3.dxgm(true));
                    }

                    if (item.GetFrame().CanCloseUnderscore())
                    {
                        writer.WriteAttribute(StringTable2.Lookup(-2076909958), NumberFormatter3.dxgm(true));
                    }
                }

                writer.WriteAttribute(StringTable2.Lookup(-2076909925), item.GetIdentifier());
                writer.WriteAttribute(StringTable2.Lookup(-2076909931), NumberFormatter3.dxgm((int)item.GetShading().alwg()));
                // This font name is the key that FindStyle compares with each definition's
                // emva().akle() on load.
                writer.WriteAttribute(StringTable2.Lookup(-2076909952), item.GetContext().Context().akle());
                // Secondary names are written before primary names, the same order in which
                // ReadStyles reads them.
                WriteNames(writer, StringTable2.Lookup(-2076909900), item.GetSecondaryNames());
                WriteNames(writer, StringTable2.Lookup(-2076909866), item.GetPrimaryNames());
                writer.EndElement();
            }

            writer.EndElement();
            writer.EndDocument();
        }

        /// <summary>
        /// Writes one wrapper element holding a child element per name, each carrying the name as
        /// its single attribute; an empty collection still yields an empty wrapper.
        /// </summary>
        private static void WriteNames(IndentedXmlWriter writer, string elementName, ICollection<string> names)
        {
            writer.WriteStartElement(elementName);
            foreach (string item in names)
            {
                writer.WriteStartElement(StringTable2.Lookup(-2076909838));
                writer.WriteAttribute(StringTable2.Lookup(-2076909841), item);
                writer.EndElement();
            }

            writer.EndElement();
        }

        /// <summary>
        /// Joins the four parts of the id, each converted by NumberFormatter3.dxhk, through a
        /// format string from the table; ParseFourPartId reads them back as fixed eight-character
        /// fields.
        /// </summary>
        private static string FormatId(FourPartId id)
        {
            return string.Format(StringTable2.Lookup(-2076913381), NumberFormatter3.dxhk((int)id.ddge()), NumberFormatter3.dxhk((int)id.ddgf()), NumberFormatter3.dxhk((int)id.ddgg()), NumberFormatter3.dxhk((int)id.ddgh()));
        }

        private static FourPartId ParseFourPartId(string text)
        {
            // Any length other than exactly 32 characters, including an empty or missing
            // attribute, yields FourPartId.ddgb instead of an error.
            if (text.Length != 32)
            {
                return FourPartId.ddgb;
            }

            // Fields are taken at offsets 0, 8, 16 and 24; the first is parsed as int and then
            // cast to uint like the others.
            int first = NumberFormatter3.dxhk(text.Substring(0, 8));
            uint second = (uint)NumberFormatter3.dxhk(text.Substring(8, 8));
            uint third = (uint)NumberFormatter3.dxhk(text.Substring(16, 8));
            uint fourth = (uint)NumberFormatter3.dxhk(text.Substring(24, 8));
            return new FourPartId((uint)first, second, third, fourth);
        }

        private static string FormatId(TwoPartId id)
        {
            return string.Format(StringTable2.Lookup(-2076897589), NumberFormatter3.dxhk((int)id.ergi()), NumberFormatter3.dxhk((int)id.ergj()));
        }

        private static TwoPartId ParseTwoPartId(string text)
        {
            // Only a 16-character string is split, into characters 0 to 7 and 8 to 15. Any other
            // length returns TwoPartId.ergh, so a 15-character value is treated the same as an
            // absent one.
            if (text.Length != 16)
            {
                return TwoPartId.ergh;
            }

            int first = NumberFormatter3.dxhk(text.Substring(0, 8));
            uint second = (uint)NumberFormatter3.dxhk(text.Substring(8, 8));
            return new TwoPartId((uint)first, second);
        }

        /// <summary>
        /// Reads styles back. It advances until it meets the root style-list element and parses
        /// that element's children; a document without that element gives an empty list rather than
        /// null.
        /// </summary>
        public static ICollection<TextRunStyle> ReadXml(Stream stream, IEnumerable<StyleDefinition> definitions)
        {
            XmlReaderWrapper reader = new XmlReaderWrapper(stream);
            while (reader.bcub(StringTable2.Lookup(-2076909818)))
            {
                if (reader.GetLocalName() == StringTable2.Lookup(-2076909780))
                {
                    return ReadStyles(reader, definitions);
                }
            }

            return new List<TextRunStyle>();
        }

        private static ICollection<TextRunStyle> ReadStyles(XmlReaderWrapper reader, IEnumerable<StyleDefinition> definitions)
        {
            List<TextRunStyle> list = new List<TextRunStyle>();
            // Each pass of bcub over the style-list element yields one node. Only nodes whose
            // local name is the style element's name are decoded; other nodes are passed over.
            while (reader.bcub(StringTable2.Lookup(-2076909780)))
            {
                if (!(reader.GetLocalName() != StringTable2.Lookup(-2076909742)))
                {
                    string secondaryText = reader.GetAttribute(StringTable2.Lookup(-2076909759), string.Empty);
                    FontStyle fontStyle = (FontStyle)reader.GetAttributeInt(StringTable2.Lookup(-2076909712), 0);
                    string primaryText = reader.GetAttribute(StringTable2.Lookup(-2076909716), string.Empty);
                    ByteValue paragraphFormat = new ByteValue(StringHelper.brqh(reader.GetAttribute(StringTable2.Lookup(-2076909667), string.Empty)));
                    FourPartId tabStops = ParseFourPartId(reader.GetAttribute(StringTable2.Lookup(-2076909688), string.Empty));
                    TwoPartId borders = ParseTwoPartId(reader.GetAttribute(StringTable2.Lookup(-2076909636), string.Empty));
                    bool enabled = reader.GetAttributeBool(StringTable2.Lookup(-2076909657), false);
                    bool hasPrimaryFlag = reader.GetAttributeBool(StringTable2.Lookup(-2076909613), false);
                    // A missing index defaults to -1, and the index is only used when the primary
                    // flag is set.
                    int index = reader.GetAttributeInt(StringTable2.Lookup(-2076909617), -1);
                    bool hasSecondaryFlag = reader.GetAttributeBool(StringTable2.Lookup(-2076909576), false);
                    string name = reader.GetAttribute(StringTable2.Lookup(-2076909586), string.Empty);
                    // The frame flags stay null unless the secondary flag is set, which mirrors
                    // the writer, since it emits them only in that case.
                    FlankingFlags flags = null;
                    if (hasSecondaryFlag)
                    {
                        bool canOpenStar = reader.GetAttributeBool(StringTable2.Lookup(-2076910070), false);
                        bool canCloseStar = reader.GetAttributeBool(StringTable2.Lookup(-2076910026), false);
                        bool canOpenUnderscore = reader.GetAttributeBool(StringTable2.Lookup(-2076909987), false);
                        bool canCloseUnderscore = reader.GetAttributeBool(StringTable2.Lookup(-2076909958), false);
                        flags = new FlankingFlags(canOpenStar, canCloseStar, canOpenUnderscore, canCloseUnderscore);
                    }

                    string identifier = reader.GetAttribute(StringTable2.Lookup(-2076909925), string.Empty);
                    // The weight is read as an int and narrowed to ushort when the Weight is
                    // built.
                    int weight = reader.GetAttributeInt(StringTable2.Lookup(-2076909931), 0);
                    string fontName = reader.GetAttribute(StringTable2.Lookup(-2076909952), string.Empty);
                    // Both name lists come back empty when their wrapper element has no item
                    // children.
                    ICollection<string> secondaryNames = ReadNames(reader, StringTable2.Lookup(-2076909900));
                    ICollection<string> primaryNames = ReadNames(reader, StringTable2.Lookup(-2076909866));
                    StyleDefinition definition = FindStyle(fontName, definitions);
                    // A style is kept only when a definition matches its font name and its
                    // secondary text passes StringHelper.IsValid; otherwise the element is dropped
                    // without error.
                    if (definition != null && StringHelper.IsValid(secondaryText))
                    {
                        ContextBase2 context;
                        // The primary flag takes precedence: if both flags were written, the style
                        // comes back with an IndexedName context and the stored name is ignored.
                        if (hasPrimaryFlag)
                        {
                            context = new IndexedName(definition.emva(), index, primaryText);
                        }
                        else if (hasSecondaryFlag)
                        {
                            context = new NamedNode3(definition.emva(), name);
                        }
                        else
                        {
                            context = new ContextBase2(definition.emva());
                        }

                        // The StyleDefinition supplies both the context's emva() value and the
                        // emvb() argument; every other value comes from the element's attributes.
                        list.Add(new TextRunStyle(context, primaryText, secondaryText, primaryNames, secondaryNames, fontStyle, enabled, definition.emvb(), identifier, paragraphFormat, tabStops, borders, new Weight((ushort)weight), flags));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Linear search that returns the first definition whose emva().akle() equals the font name
        /// by ordinal string comparison, or null when none match.
        /// </summary>
        private static StyleDefinition FindStyle(string fontName, IEnumerable<StyleDefinition> definitions)
        {
            foreach (StyleDefinition item in definitions)
            {
                if (item.emva().akle() == fontName)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the name attribute of each item child under elementName and skips values that
        /// StringHelper.IsValid rejects, so such names written by WriteNames are lost on load.
        /// </summary>
        private static ICollection<string> ReadNames(XmlReaderWrapper reader, string elementName)
        {
            List<string> list = new List<string>();
            while (reader.bcub(elementName))
            {
                if (!(reader.GetLocalName() != StringTable2.Lookup(-2076909838)))
                {
                    string text = reader.GetAttribute(StringTable2.Lookup(-2076909841), string.Empty);
                    if (StringHelper.IsValid(text))
                    {
                        list.Add(text);
                    }
                }
            }

            return list;
        }
    }
}
