/*
 * Builds a font resource for text output around a GlyphMapper that assigns glyph indices to
 * characters as text is encoded. The width list, the inverted glyph-to-character table in the
 * payload and the saved body are all built from whatever map the mapper holds when they are
 * called. Output goes into an OffsetTableWriter as a descriptor record, then imageInfo's section,
 * then the payloadWriter content. The descriptor embeds the FormatIndex values of the two sections
 * that follow it.
 */
using System.IO;
using System.Text;

namespace ZenviNor
{
    internal sealed class CharacterTableWriter : TextStyleBase
    {
        private readonly ImageInfoSection imageInfo;

        private readonly PayloadWriter6 payloadWriter;

        /// <summary>
        /// Its character-to-glyph map, filled as TryEncodeText runs, is the source for the width
        /// list, the glyph table and the body.
        /// </summary>
        private readonly GlyphMapper glyphMapper;

        public CharacterTableWriter(ConversionContext context, FontStyle3 style, TextLayout5 layout, HeaderKind2 kind, ImageFormat6 format)
            : base(context, style, layout, kind)
        {
            imageInfo = new ImageInfoSection(context, this);
            payloadWriter = new PayloadWriter6(context);
            // Must come before the mapper is created, since IsSymbolFont feeds both of the
            // mapper's flags.
            SetSymbolFont(CollectionHelper.HasFlag((int)format, 4));
            fontName = BuildDescription();
            // The last flag is true only for a non-symbol font whose options give axgf equal to
            // the default Direction2.
            glyphMapper = new GlyphMapper(layout, IsSymbolFont(), !IsSymbolFont() && (context.GetOptions().axgf() == default(Direction2)));
            // The index is discarded, so this lookup matters only for any state it leaves in the
            // mapper.
            glyphMapper.GetGlyphIndex('A');
        }

        /// <summary>
        /// Writes each glyph index and returns true if any character mapped to zero or below. With
        /// 'A' on 5 and 'B' on -1, only 5 is written and the result is true. An index of 0 is both
        /// written and sets the result.
        /// </summary>
        internal bool TryEncodeText(string text, PdfWriter writer)
        {
            bool result = false;
            for (int i = 0; i < text.Length; i++)
            {
                char character = text[i];
                int num = glyphMapper.GetGlyphIndex(character);
                if (num >= 0)
                {
                    writer.WriteUnicodeChar(num);
                }

                if (num <= 0)
                {
                    result = true;
                }
            }

            return result;
        }

        public override void WriteBody(Stream stream)
        {
            glyphMapper.Save(stream, false, IsSymbolFont());
        }

        /// <summary>
        /// Lists the glyph index and a bracketed width for each character whose width differs from
        /// defaultWidth, inside outer brackets and with no separators. With defaultWidth 500, glyph
        /// 3 at width 600 is listed and a glyph at 500 is left out; an empty map gives an empty
        /// bracket pair.
        /// </summary>
        internal string BuildLookupString(int defaultWidth)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append('[');
            for (int i = 0; i < glyphMapper.GetCharToGlyph().GetCount(); i++)
            {
                char value = (char)glyphMapper.GetCharToGlyph().GetKeyAt(i);
                int value2 = (int)glyphMapper.GetCharToGlyph().GetValueAt(i);
                // The width is the pixel value of the character's start offset, taken from the
                // metrics width map.
                CharacterInfo characterInfo = metrics.GetWidthMap().dyvy(value);
                int num = ToPixels(characterInfo.GetStartOffset());
                if (num != defaultWidth)
                {
                    stringBuilder.Append(TextConversion.FormatInteger(value2));
                    stringBuilder.Append('[');
                    stringBuilder.Append(TextConversion.FormatInteger(num));
                    stringBuilder.Append(']');
                }
            }

            stringBuilder.Append(']');
            return stringBuilder.ToString();
        }

        public override void __n7fe0e7567112dcee212e8ace(OffsetTableWriter writer)
        {
            WriteDescriptor(writer);
            imageInfo.__n7fe0e7567112dcee212e8ace(writer);
            WriteContent(writer);
        }

        /// <summary>
        /// 'F' is followed by a resource string formatted with GetTypeIndex, with each of that
        /// string's character codes raised by 17.
        /// </summary>
        protected override string BuildLabel()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append('F');
            string text = string.Format(ResourceStrings2.GetString(-922782963), GetTypeIndex());
            for (int i = 0; i < text.Length; i++)
            {
                stringBuilder.Append((char)(text[i] + 17));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Six key/value entries sit between the open and close markers; three of the values come
        /// from fontName, imageInfo.FormatIndex and payloadWriter.FormatIndex.
        /// </summary>
        private void WriteDescriptor(OffsetTableWriter writer)
        {
            writer.WriteRecord(this);
            writer.WriteOpenMarker();
            writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784977));
            writer.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922782960));
            writer.WriteEntry(ResourceStrings2.GetString(-922783195), ResourceStrings2.GetString(-922782493));
            writer.WriteEntry(ResourceStrings2.GetString(-922783781), string.Format(ResourceStrings2.GetString(-922784973), fontName));
            writer.WriteEntry(ResourceStrings2.GetString(-922782479), string.Format(ResourceStrings2.GetString(-923343756), imageInfo.FormatIndex()));
            writer.WriteEntry(ResourceStrings2.GetString(-922782518), payloadWriter.FormatIndex());
            writer.WriteCloseMarker();
            writer.WriteFooter();
        }

        /// <summary>
        /// Queues thirteen fixed strings, then the glyph table, then the closing strings, and only
        /// after all of them has payloadWriter write itself into writer.
        /// </summary>
        private void WriteContent(OffsetTableWriter writer)
        {
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782503));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782578));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782566));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782614));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782651));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782630));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782668));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782720));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782701));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782213));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782251));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782295));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782330));
            WriteGlyphMap();
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782306));
            payloadWriter.WriteString(ResourceStrings2.GetString(-922782368));
            payloadWriter.WriteString(ResourceStrings2.GetString(-923331336));
            payloadWriter.WriteString(ResourceStrings2.GetString(-923331336));
            payloadWriter.__n7fe0e7567112dcee212e8ace(writer);
        }

        /// <summary>
        /// A count entry comes first, then one prefixed pair per glyph with both numbers formatted
        /// by FormatIntNonary, then a closing string.
        /// </summary>
        private void WriteGlyphMap()
        {
            SortedKeyValueList obj = BuildGlyphMap();
            payloadWriter.WriteNamedString(ResourceStrings2.GetString(-922782372), TextConversion.FormatInteger(obj.GetCount()));
            for (int i = 0; i < obj.GetCount(); i++)
            {
                int num = obj.GetKeyAt(i);
                int num2 = (int)obj.GetValueAt(i);
                payloadWriter.WriteNamedStringWithPrefix(ResourceStrings2.GetString(-922782410), TextConversion.FormatIntNonary(num), TextConversion.FormatIntNonary(num2));
            }

            payloadWriter.WriteString(ResourceStrings2.GetString(-922782459));
        }

        /// <summary>
        /// Inverts character-to-glyph into glyph-to-character, so 'A' (65) on glyph 3 becomes key 3
        /// with value 65.
        /// </summary>
        private SortedKeyValueList BuildGlyphMap()
        {
            SortedKeyValueList obj = new SortedKeyValueList();
            for (int i = 0; i < glyphMapper.GetCharToGlyph().GetCount(); i++)
            {
                int key = glyphMapper.GetCharToGlyph().GetKeyAt(i);
                int index = (int)glyphMapper.GetCharToGlyph().GetValueAt(i);
                obj[index] = key;
            }

            return obj;
        }
    }
}
