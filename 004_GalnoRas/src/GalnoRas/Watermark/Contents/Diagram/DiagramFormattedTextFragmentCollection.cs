/*
 * Builds an editable list of formatted text fragments from one diagram shape, whose text is a flat
 * sequence of Cp, Pp and Tp markers and Txt runs, where each Cp refers by IX to an entry in the
 * shape's Chars collection. The constructor walks that sequence and gives each Txt a
 * WatermarkTextStyle. The style is filled first from the shape's Char, then from the master's
 * Char, and only then merged with a cached shape-level style. CreateFragment and OnItemRemoving
 * edit the text sequence and Chars together, so every Cp's IX keeps matching a Char. GetIndex
 * reads the IX out of a Cp's XML value and is used by every path that meets a Cp.
 */
using Aspose.Diagram;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Search;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using Color = GalnoRas.Watermark.Watermarks.Color;
using Font = GalnoRas.Watermark.Watermarks.Font;

namespace GalnoRas.Watermark.Contents.Diagram
{
    /// <summary>
    /// The collection of found formatted text fragments.
    /// </summary>
    [ComVisible(false)]
    public class DiagramFormattedTextFragmentCollection : FormattedTextFragmentCollection
    {
        /// <summary>
        /// mPage supplies GetContent2(), which provides the logger for GetIndex and the content
        /// passed to DiagramCharFactory; mShape is the native shape whose Text and Chars are read
        /// and edited.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DiagramPage mPage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Shape mShape;
        /// <summary>
        /// Lazily built by GetShapeStyle and reused for every Txt in the constructor, so
        /// shape-level lookups run at most once per collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WatermarkTextStyle mShapeStyle;

        internal DiagramFormattedTextFragmentCollection(DiagramPage page, DiagramShape shape)
            : base(FormattedTextFragmentCollectionType.UnlimitedFragments)
        {
            this.mPage = page;
            this.mShape = shape.GetNativeShape();

            // IX of the most recent Cp; a Txt that precedes any Cp uses IX 0. For example, the
            // sequence Cp(IX=2), Txt "a", Txt "b" styles both runs from the Char with IX 2.
            int maxPaRUNindex = 0;
            foreach (FormatTxt item in this.mShape.Text.Value)
            {
                Cp cp = item as Cp;
                if (cp != null)
                {
                    maxPaRUNindex = this.GetIndex(cp);
                    continue;
                }

                Txt txt = item as Txt;
                if (txt == null)
                {
                    // Pp, Tp and any other markers carry no text and produce no fragment.
                    continue;
                }

                WatermarkTextStyle shapeStyle = new WatermarkTextStyle();
                // The shape's own Char is read before the master's; GetStyleCharacter fills only
                // properties still unset, so a value on the shape wins over the master.
                this.GetStyleCharacter(this.mShape.Chars, maxPaRUNindex, shapeStyle);
                if (this.mShape.MasterShape != null)
                {
                    this.GetStyleCharacter(this.mShape.MasterShape.Chars, maxPaRUNindex, shapeStyle);
                }

                shapeStyle.MergeFrom(this.GetShapeStyle());

                this.GetItems().Add(new DiagramFormattedTextFragment(txt, shapeStyle));
            }
        }

        /// <summary>
        /// Reads the text block background, the TextStyle sheet chain, the same two from the master
        /// shape, then the document stylesheet with ID 0; each source fills only what earlier ones
        /// left unset.
        /// </summary>
        private WatermarkTextStyle GetShapeStyle()
        {
            if (this.mShapeStyle == null)
            {
                this.mShapeStyle = new WatermarkTextStyle();
                this.GetStyleCharacter(this.mShape.TextBlock, this.mShapeStyle);
                this.GetStyleCharacter(this.mShape.TextStyle, this.mShapeStyle);
                if (this.mShape.MasterShape != null)
                {
                    this.GetStyleCharacter(this.mShape.MasterShape.TextBlock, this.mShapeStyle);
                    this.GetStyleCharacter(this.mShape.MasterShape.TextStyle, this.mShapeStyle);
                }
                // Only the first stylesheet with ID 0 is consulted; the break stops the search
                // there.
                foreach (StyleSheet item in this.mShape.Diagram.StyleSheets)
                {
                    if (item.ID == 0)
                    {
                        this.GetStyleCharacter(item, this.mShapeStyle);
                        break;
                    }
                }
            }

            return this.mShapeStyle;
        }

        /// <summary>
        /// Finds the removed fragment's Txt in the shape's text, removes it, then walks backward
        /// removing the run of Cp, Pp and Tp markers directly before it. The walk stops at the
        /// first other item, such as the previous Txt.
        /// </summary>
        internal override void OnItemRemoving(FormattedTextFragment fragment)
        {
            for (int i = 0; i < this.mShape.Text.Value.Count; ++i)
            {
                FormatTxt value = this.mShape.Text.Value[i];
                if (value == ((DiagramFormattedTextFragment)fragment).GetTxt())
                {
                    this.mShape.Text.Value.Remove(value);
                    // Remove any preceding Cp, Pp and Tp
                    for (int InD = i - 1; InD >= 0; --InD)
                    {
                        Cp cp = this.mShape.Text.Value[InD] as Cp;
                        if (cp != null)
                        {
                            // The Char run is removed while the Cp is still present, because
                            // GetIndex needs the Cp's value to find the IX.
                            RemoveIndexRun(this.GetIndex(cp), this.mShape.Chars);
                        }
                        if (!(this.mShape.Text.Value[InD] is Cp) &&
                            !(this.mShape.Text.Value[InD] is Pp) &&
                            !(this.mShape.Text.Value[InD] is Tp))
                        {
                            break;
                        }
                        this.mShape.Text.Value.Remove(this.mShape.Text.Value[InD]);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// index counts Txt items. Once startIndex reaches it, AddTextFragment appends the new Cp
        /// and Txt at the end. Each remaining original item is then taken from position textIndex
        /// and re-appended after them. Cp items get new consecutive IX values; Pp and Tp items are
        /// not re-added.
        /// </summary>
        internal override FormattedTextFragment CreateFragment(int index, string textToInsert, Font font, Color fontColor, Color backColor)
        {
            int maxIxInInsertPos = 0;
            int startIndex = 0;
            int textIndex = 0;
            // The last position of the original Chars. UpdateIndexRun searches only up to here, so
            // it skips Chars appended during this call, including the new fragment's Char, which
            // may share an old IX.
            int endIndex = this.mShape.Chars.Count - 1;
            DiagramFormattedTextFragment newTextFragment = null;
            // Captured before any append, so the loop visits exactly the original items even
            // though the list grows.
            int textItemCount = this.mShape.Text.Value.Count;
            for (int i = 0; i < textItemCount; ++i)
            {
                if (newTextFragment == null && startIndex == index)
                {
                    newTextFragment = this.AddTextFragment(maxIxInInsertPos, textToInsert, font, fontColor, backColor);
                    ++maxIxInInsertPos;
                }

                if (newTextFragment != null)
                {
                    // textIndex does not advance here, because each removal shifts the next
                    // original item into that position. Trace [Cp0, Txt a, Cp1, Txt b] with index
                    // 1: the new Cp1 and Txt are appended, old Cp1 becomes Cp2 and Txt b follows,
                    // giving [Cp0, Txt a, Cp1, new, Cp2, Txt b].
                    FormatTxt currentItem = this.mShape.Text.Value[textIndex];
                    this.mShape.Text.Value.Remove(currentItem);
                    if (currentItem is Txt || currentItem is Cp)
                    {
                        Cp cp = currentItem as Cp;
                        if (cp != null)
                        {
                            int ix = this.GetIndex(currentItem);
                            this.UpdateIndexRun(ix, maxIxInInsertPos, ref endIndex);
                            currentItem = new Cp(maxIxInInsertPos);
                            ++maxIxInInsertPos;
                        }

                        // We can add text and signs only
                        this.mShape.Text.Value.Add(currentItem);
                    }
                }
                else
                {
                    if (this.mShape.Text.Value[i] is Txt)
                    {
                        ++startIndex;
                    }
                    else if (this.mShape.Text.Value[i] is Cp)
                    {
                        // Tracks the IX one past the last Cp seen, so a fragment inserted here
                        // gets the next free run number.
                        maxIxInInsertPos = this.GetIndex(this.mShape.Text.Value[i]) + 1;
                    }
                    ++textIndex;
                }
            }

            // No text inserted, then the index was >= than the last index
            if (newTextFragment == null)
            {
                // Reached when index is at least the number of Txt items; the fragment goes at the
                // end with the IX after the last Cp.
                newTextFragment = this.AddTextFragment(maxIxInInsertPos, textToInsert, font, fontColor, backColor);
            }
            return newTextFragment;
        }

        /// <summary>
        /// Appends a Cp and Txt pair and a matching Char at the end of the shape's collections. A
        /// non-empty background colour is written to the shape's TextBlock, which the shape's text
        /// shares. The returned style is read from the new Char first, then the text block.
        /// </summary>
        private DiagramFormattedTextFragment AddTextFragment(int maxIxInInsertPos, string textToInsert, Font font, Color fontColor, Color shapeColor)
        {
            Cp cp = new Cp(maxIxInInsertPos);
            Txt txt = new Txt(textToInsert);

            this.mShape.Text.Value.Add(cp);
            this.mShape.Text.Value.Add(txt);
            Char character = DiagramCharFactory.CreateChar(maxIxInInsertPos, font, fontColor, this.mPage.GetContent2());

            if (!shapeColor.IsEmpty)
            {
                this.mShape.TextBlock.TextBkgnd.Value = ColorConverter.ToGarmenixColorValue(shapeColor);
            }
            this.mShape.Chars.Add(character);

            WatermarkTextStyle style = new WatermarkTextStyle();

            this.GetStyleCharacter(character, style);
            this.GetStyleCharacter(this.mShape.TextBlock, style);

            return new DiagramFormattedTextFragment(txt, style);
        }

        /// <summary>
        /// Moves the Char that carried IX index to the end of Chars under IX maxIxInInsertPos, or
        /// creates an empty Char if none exists. Unset properties are then filled from the master
        /// Char with the old IX, the shape's TextStyle, the master's TextStyle and stylesheet ID 0.
        /// endIndex is decremented because removing a Char shortens the original range.
        /// </summary>
        private void UpdateIndexRun(int index, int maxIxInInsertPos, ref int endIndex)
        {
            Char newIXRun = null;
            for (int j = 0; j <= endIndex; ++j)
            {
                if (this.mShape.Chars[j].IX == index)
                {
                    newIXRun = this.mShape.Chars[j];
                    break;
                }
            }

            if (newIXRun == null)
            {
                newIXRun = new Char();
            }
            else
            {
                this.mShape.Chars.Remove(newIXRun);
                --endIndex;
            }

            if (this.mShape.MasterShape != null)
            {
                this.GetStyleCharacter(this.mShape.MasterShape.Chars, index, newIXRun);
            }

            if (this.mShape.TextStyle != null && this.mShape.TextStyle.Chars.Count > 0)
            {
                GetStyle(this.mShape.TextStyle.Chars[0], newIXRun);
            }

            if (this.mShape.MasterShape != null &&
                this.mShape.MasterShape.TextStyle != null &&
                this.mShape.MasterShape.TextStyle.Chars.Count > 0)
            {
                GetStyle(this.mShape.MasterShape.TextStyle.Chars[0], newIXRun);
            }

            foreach (StyleSheet item in this.mShape.Diagram.StyleSheets)
            {
                if (item.ID == 0)
                {
                    if (item.Chars.Count > 0)
                    {
                        GetStyle(item.Chars[0], newIXRun);
                    }
                    break;
                }
            }

            newIXRun.IX = maxIxInInsertPos;
            // A negative FontScale on the moved or new Char is replaced with 1 before the Char is
            // added back.
            if (newIXRun.FontScale.Value < 0)
            {
                newIXRun.FontScale.Value = 1;
            }

            this.mShape.Chars.Add(newIXRun);
        }

        private void GetStyleCharacter(CharCollection characters, int index, Char targetChar)
        {
            Char sourceChar = GetChar(index, characters);
            if (sourceChar != null)
            {
                GetStyle(sourceChar, targetChar);
            }
        }

        /// <summary>
        /// Copies each property only where the target has none, detected as an empty string, a
        /// negative number or BOOL.Undefined. Style bits are ORed instead, so a bold target (1) and
        /// an italic source (2) end up with 3.
        /// </summary>
        private static void GetStyle(Char sourceChar, Char targetChar)
        {
            // Font Name
            if (string.IsNullOrEmpty(targetChar.FontName.Value))
            {
                targetChar.FontName.Value = sourceChar.FontName.Value;
            }
            // Font - is a font family index
            if (targetChar.Font.Value < 0)
            {
                targetChar.Font.Value = sourceChar.Font.Value;
            }
            // Character style bitmask. The bitmask is 1=bold, 2=italic, 4=underline.
            targetChar.Style.Value = targetChar.Style.Value | sourceChar.Style.Value;
            // Character color
            if (string.IsNullOrEmpty(targetChar.Color.Value))
            {
                targetChar.Color.Value = sourceChar.Color.Value;
            }
            // Strikethrough font
            if (targetChar.Strikethru.Value == BOOL.Undefined)
            {
                targetChar.Strikethru.Value = sourceChar.Strikethru.Value;
            }
            // Double Strikethrough
            if (targetChar.DoubleStrikethrough.Value == BOOL.Undefined)
            {
                targetChar.DoubleStrikethrough.Value = sourceChar.DoubleStrikethrough.Value;
            }
            // Font size	
            if (targetChar.Size.Value < 0)
            {
                targetChar.Size.Value = sourceChar.Size.Value;
            }
        }

        /// <summary>
        /// Linear scan that returns the first Char whose IX matches, or null when none does.
        /// </summary>
        private static Char GetChar(int index, CharCollection characters)
        {
            foreach (Char item in characters)
            {
                if (item.IX != index)
                {
                    continue;
                }
                return item;
            }
            return null;
        }

        private static void RemoveIndexRun(int index, CharCollection characters)
        {
            Char indexRun = GetChar(index, characters);

            if (indexRun != null)
            {
                characters.Remove(indexRun);
            }
        }

        /// <summary>
        /// A Cp's value is an XML fragment; the IX attribute of its first node is parsed with the
        /// invariant culture. Without a first node or attributes, a warning is logged and
        /// UnexpectedDocumentStructureException is thrown.
        /// </summary>
        private int GetIndex(FormatTxt cp)
        {
            // With a null XmlResolver, loading the value fetches no external resources.
            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.LoadXml(cp.Value);
            XmlNode firstChild = doc.FirstChild;
            if (firstChild != null && firstChild.Attributes != null)
            {
                return int.Parse(firstChild.Attributes["IX"].Value, CultureInfo.InvariantCulture);
            }
            UnexpectedDocumentStructureException exception = new UnexpectedDocumentStructureException();
            this.mPage.GetContent2().GetLogger().LogWarning(exception, "Formatting text value doesn't contain XML or attributes.");
            throw exception;
        }

        /// <summary>
        /// A null sheet is ignored. Passing sheet.TextStyle back into this overload walks the chain
        /// of referenced stylesheets until one is null.
        /// </summary>
        private void GetStyleCharacter(StyleSheet sheet, WatermarkTextStyle componentStyle)
        {
            if (sheet != null)
            {
                if (sheet.Chars.Count > 0)
                {
                    this.GetStyleCharacter(sheet.Chars[0], componentStyle);
                }
                this.GetStyleCharacter(sheet.TextBlock, componentStyle);
                this.GetStyleCharacter(sheet.TextStyle, componentStyle);
            }
        }

        /// <summary>
        /// Only the background colour is taken from a text block, and only if no earlier source set
        /// it. Its colour numbers use the shifted palette lookup.
        /// </summary>
        private void GetStyleCharacter(TextBlock textBlock, WatermarkTextStyle style)
        {
            if (!style.GetBackgroundColor().HasValue)
            {
                style.SetBackgroundColor(this.GetColorValue(textBlock.TextBkgnd, true));
            }
        }

        private void GetStyleCharacter(CharCollection characters, int index, WatermarkTextStyle style)
        {
            Char c = GetChar(index, characters);
            if (c != null)
            {
                this.GetStyleCharacter(c, style);
            }
        }

        private void GetStyleCharacter(Char character, WatermarkTextStyle style)
        {
            if (style.GetFontFamily() == null)
            {
                if (!string.IsNullOrEmpty(character.FontName.Value))
                {
                    style.SetFontFamily(character.FontName.Value);
                }
                else if (character.Font.Value >= 0)
                {
                    // The loop has no break, so if several fonts share the ID, the last one's name
                    // is kept.
                    foreach (Aspose.Diagram.Font font in this.mShape.Diagram.Fonts)
                    {
                        if (font.ID != character.Font.Value)
                        {
                            continue;
                        }
                        style.SetFontFamily(font.Name);
                    }
                }
            }
            if (!style.GetFontSize().HasValue)
            {
                // The size is stored in inches; values that are zero, negative or double.MaxValue
                // are skipped.
                if (character.Size.Value > 0 && character.Size.Value < double.MaxValue)
                {
                    style.SetFontSize((float)UnitConverter6.InchesToPoints(character.Size.Value));
                }
            }
            // A style value of int.MinValue is skipped, leaving the three flags below unset.
            if ((int)character.Style.Value != int.MinValue)
            {
                if (!style.GetIsBold().HasValue)
                {
                    style.SetIsBold(((int)character.Style.Value & 1) != 0);
                }

                if (!style.GetIsItalic().HasValue)
                {
                    style.SetIsItalic(((int)character.Style.Value & 2) != 0);
                }

                if (!style.GetIsWordWrap().HasValue)
                {
                    style.SetIsWordWrap(((int)character.Style.Value & 4) != 0);
                }
            }

            if (!style.GetIsUnderline().HasValue && character.Strikethru.Value != BOOL.Undefined)
            {
                style.SetIsUnderline(character.Strikethru.Value == BOOL.True);
            }

            if (!style.GetIsStrikeout().HasValue && character.DoubleStrikethrough.Value != BOOL.Undefined)
            {
                style.SetIsStrikeout(character.DoubleStrikethrough.Value == BOOL.True);
            }

            if (!style.GetFontColor().HasValue)
            {
                style.SetFontColor(this.GetColorValue(character.Color));
            }
        }

        private Color? GetColorValue(ColorValue colorValue)
        {
            return this.GetColorValue(colorValue, throwColorNumber: false);
        }

        /// <summary>
        /// Returns null for an empty value or an unmatched palette index. A decimal value is looked
        /// up by IX in the document's colour table. With throwColorNumber it is first decreased by
        /// one, so "1" selects IX 0 and "0" gives Color.Empty.
        /// </summary>
        private Color? GetColorValue(ColorValue colorValue, bool throwColorNumber)
        {
            if (string.IsNullOrEmpty(colorValue.Value))
            {
                return null;
            }
            int colorNumber;
            if (int.TryParse(colorValue.Value, out colorNumber))
            {
                if (throwColorNumber)
                {
                    --colorNumber;
                    if (colorNumber < 0)
                    {
                        return Color.Empty;
                    }
                }

                foreach (ColorEntry item in this.mShape.Diagram.Colors)
                {
                    if (item.IX != colorNumber)
                    {
                        continue;
                    }
                    return ColorConverter.Convert(item.Color);
                }
            }
            else if (int.TryParse(colorValue.Value.Replace("#", string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out colorNumber))
            {
                // Any other value is parsed as hex after removing '#'. FromArgb(int) keeps the top
                // byte as alpha, so "#FF0000" would be fully transparent; wrapping it with alpha
                // 255 makes it opaque red.
                return ColorConverter.Convert(System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(colorNumber)));
            }
            return null;
        }
    }
}
