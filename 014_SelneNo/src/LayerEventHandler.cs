/*
 * Edits the text of a layered-image text layer by working on two views of the same engine data: a
 * raw string decoded from the descriptor's binary item, and a parsed
 * TextFormatting/TextSettingsReader tree built from those bytes. The constructor parses the tree
 * and subscribes to its change event, so later reads can tell whether to serialize the tree or
 * reuse the raw bytes. UpdateText moves the layer, patches text, colour and size into the raw
 * string and the tree, writes the bytes back, then splits the new text across the layer's text
 * runs. CreateLayerCache renders the layer and resizes its bounds to the rendered image.
 * ShortGroupRecord reads big-endian 16-bit group values, and EmfPlusBrushConverter maps EMF+ brush
 * records to brush descriptors.
 */
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

[TagAttribute]
internal sealed partial class LayerEventHandler : TextLayerBase
{
    // Fields
    private WarpedTextDescriptor vector;
    /// <summary>
    /// Global image resource found by FindImageResource; it keeps its previous value when a later
    /// search finds none.
    /// </summary>
    private ImageResource imageResource;
    /// <summary>
    /// Parsed engine-data tree; it is replaced whenever ParseEngineData runs.
    /// </summary>
    private TextFormatting textFormatting;
    private TextSettingsReader textSettings;
    /// <summary>
    /// Set by OnTextDataChanged; it makes GetEngineDataText serialize textFormatting instead of
    /// reading the stored bytes.
    /// </summary>
    private bool textDataChanged;
    /// <summary>
    /// Recorded by UpdateText when the requested size differs from the current font size by more
    /// than 0.1, and then passed to ApplyFontSettings.
    /// </summary>
    private bool fontSizeUpdated;

    // Constructors
    public LayerEventHandler(PsdLayer layer, PsdLayerInfo layerInfo, WarpedTextDescriptor vectorData) : base(layer, layerInfo)
    {
        this.vector = vectorData;
        // Parsing here attaches the change handler; without it, edits made to the tree would not
        // set textDataChanged.
        this.ReadEngineData();
    }

    // Fields
    private static readonly Encoding engineEncoding = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312971220));
    /// <summary>
    /// Used only by EscapePdfString to get the two-byte units it scans.
    /// </summary>
    private static readonly Encoding unicodeEncoding = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312896270));

    public override SelneNo.Font Font
    {
        get
        {
            // Re-read on every access, so the result follows the last WriteEngineData; a size of 0
            // is passed because the current size is read, not set.
            string text1 = this.GetRawEngineData();
            return this.ApplyFontSettings(ref text1, this.fontSizeUpdated, 0f);
        }
    }

    public override Color TextColor
    {
        get
        {
            string text1 = this.GetRawEngineData();
            int num1 = text1.IndexOf("/FillColor", StringComparison.Ordinal);
            if (num1 != -1)
            {
                // The bracket search starts at the /FillColor key, so it finds the first bracketed
                // list after it.
                int num2 = text1.IndexOf("[", num1, StringComparison.Ordinal);
                int num3 = text1.IndexOf("]", num1, StringComparison.Ordinal);
                // The length drops the character just before ']' as well as the brackets; the
                // trimmed text is split on single spaces, so "[ 1 .5 0 0 ]" yields four parts for
                // ParseColor.
                string[] textArray = text1.Substring(num2 + 1, num3 - num2 - 2).Trim().Split(new char[] { ' ' });
                return this.ParseColor(textArray);
            }
            // Black is the fallback when the engine data has no /FillColor entry.
            return Color.Black;
        }
    }

    public override string InnerText
    {
        get
        {
            string text1 = string.Empty;
            if (this.vector != null)
            {
                // Only the first StringValueItem is read; with no vector or no such item the text
                // is empty.
                foreach (KeyedStreamBlock res1 in this.vector.GetItems())
                {
                    if (res1 is StringValueItem)
                    {
                        text1 = ((StringValueItem)res1).GetText();
                        break;
                    }
                }
            }
            return text1;
        }
        set
        {
            if (this.vector != null)
            {
                foreach (KeyedStreamBlock res1 in this.vector.GetItems())
                {
                    if (res1 is StringValueItem)
                    {
                        ((StringValueItem)res1).SetText(string.Concat(value, '\0'.ToString()));
                        return;
                    }
                }
            }
        }
    }

    // Methods
    internal double[] GetTransformValues()
    {
        // Returns null when the layer has no vector descriptor; callers must handle that.
        return ((this.vector != null) ? this.vector.GetTransformMatrix() : null);
    }

    internal void SetTransformValues(double[] matrix)
    {
        if (this.vector != null)
        {
            this.vector.SetTransformMatrix(matrix);
        }
    }

    internal override StringFormat CreateStringFormat()
    {
        string text1 = this.GetRawEngineData();
        StringFormat format1 = new StringFormat();
        format1.LineAlignment = StringAlignment.Near;
        // The number is read from 14 characters after the start of the first marker up to the next
        // occurrence of the second marker.
        int num1 = text1.IndexOf(StringDecoder.DecodeString(312869123), 0, StringComparison.Ordinal);
        if (num1 != -1)
        {
            int num2 = text1.IndexOf(StringDecoder.DecodeString(312507021), num1 + 14, StringComparison.Ordinal);
            if (num2 != -1)
            {
                // int.Parse throws if the text between the markers is not a plain integer.
                int justification = int.Parse(text1.Substring(num1 + 14, num2 - num1 - 14).Trim());
                // 2 maps to Center, 1 to Far and any other value keeps Near; CreateLayerCache
                // reads this LineAlignment to shift the layer horizontally.
                if (justification == 2)
                {
                    format1.LineAlignment = StringAlignment.Center;
                }
                else if (justification == 1)
                {
                    format1.LineAlignment = StringAlignment.Far;
                }
            }
        }
        return format1;
    }

    internal TextFormatting GetTextDocument()
    {
        return this.textFormatting;
    }

    internal TextSettingsReader GetStyleSheet()
    {
        return this.textSettings;
    }

    public bool IsFontSizeUpdated
    {
        get
        {
            return this.fontSizeUpdated;
        }
    }

    public override void DrawText(string text, Point offset, float size, Color color)
    {
        // The argument list matches UpdateText's parameters, with the instance first.
        object[] args = new object[] { this, text, offset, size, color };
        BridgeInvoker invoker = Resources.CreateBridgeInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "r\\lYk1,CV$", args);
    }

    /// <summary>
    /// Layer position changes first, then engine data, then the text runs; fontSizeUpdated must be
    /// computed before the sizes are overwritten because Font reads the stored engine data.
    /// </summary>
    private void UpdateText(string text, Point offset, float size, Color color)
    {
        // (-1, -1) means keep the current position, as does an offset equal to the current
        // top-left corner.
        bool flag2 = (offset.X == -1 && offset.Y == -1) || ((offset.Y == this.Layer.GetTop()) && (offset.X == this.Layer.GetLeft()));
        bool flag1 = (this.TextColor != color);
        if (!flag2)
        {
            // Width and height are captured before moving so bottom and right can be rebuilt to
            // keep the same size.
            int height = this.Layer.Height;
            int width = this.Layer.Width;
            this.Layer.SetTop(offset.Y);
            this.Layer.SetLeft(offset.X);
            this.Layer.SetBottom(this.Layer.GetTop() + height);
            this.Layer.SetRight(this.Layer.GetLeft() + width);
            if (this.vector != null)
            {
                // Entries 4 and 5 of the transform matrix are set to the new left and top, so the
                // descriptor moves with the layer.
                this.vector.GetTransformMatrix()[4] = Convert.ToDouble(this.Layer.GetLeft());
                this.vector.GetTransformMatrix()[5] = Convert.ToDouble(this.Layer.GetTop());
            }
        }

        PsdLayer layer1 = null;
        // Looks for the first layer with positive width and height, starting at index 0; an empty
        // layer list or no such layer throws.
        if (this.LayerAndMaskInfo.GetLayers().Length != 0)
        {
            layer1 = this.LayerAndMaskInfo.GetLayers()[0];
            if ((layer1.Width <= 0) || (layer1.Height <= 0))
            {
                for (int num1 = 1; num1 < this.LayerAndMaskInfo.GetLayers().Length; num1++)
                {
                    if ((this.LayerAndMaskInfo.GetLayers()[num1].Width > 0) && (this.LayerAndMaskInfo.GetLayers()[num1].Height > 0))
                    {
                        layer1 = this.LayerAndMaskInfo.GetLayers()[num1];
                        break;
                    }
                }
            }
            if ((layer1.Width <= 0) || (layer1.Height <= 0))
            {
                throw new PsdImageException("Source image dimensions are zero or negative. Resize is impossible");
            }
        }
        else
        {
            throw new PsdImageException("Source image has no layers. Resize is impossible.");
        }

        this.FindImageResource();
        // Vertical tabs are removed only for the copy passed to SetLuniText; the engine data and
        // runs get the full text.
        string text1 = text.Replace('\x000b'.ToString(), string.Empty);
        this.SetLuniText(text1);
        // Serializes the tree if it changed, otherwise reads the stored bytes, so earlier tree
        // edits are not lost.
        string text2 = this.GetEngineDataText();
        this.ReplaceText(ref text2, text);
        this.ApplyColorToText(ref text2, color);
        // Font still reads the old engine data here because text2 is not written until
        // WriteEngineData below.
        this.fontSizeUpdated = Math.Abs(this.Font.Size - size) > 0.1;
        this.GetTextDocument().GetFill().GetEngineDict().GetStyleSheet().GetDefaultStyle().GetFont().FontSize = size;
        // Only style run 0 gets the new size in the tree; the text runs below are updated
        // separately.
        this.GetTextDocument().GetFill().GetEngineDict().GetStyleRuns().GetRun(0).GetStyle().GetFont().FontSize = size;
        if (this.imageResource != null)
        {
            this.UpdateImageResourceText(text, size, color);
        }
        this.ApplyFontSettings(ref text2, this.fontSizeUpdated, size);
        // The patched string replaces the bytes of every BinaryDataItem in the descriptor.
        this.WriteEngineData(text2);

        TextLayer textLayer = (TextLayer)this.Layer;
        string text3 = text;
        // The array is taken once, so runs appended or removed inside the loop do not change how
        // many times it runs.
        ITextRun[] runs = textLayer.GetTextData().Items;
        for (int num2 = 0; num2 < runs.Length; num2++)
        {
            ITextRun run1 = runs[num2];
            if (flag1)
            {
                run1.Style.FillColor = color;
            }
            if (this.fontSizeUpdated)
            {
                run1.Style.FontSize = size;
            }
            // Each run takes as many characters as it held before, or one if it was empty, cut
            // short after the first vertical tab inside the chunk. Example: runs "Hello" and
            // "World" with text "Hi\vthere!" give "Hi\v", then "there", and the last run gets "!"
            // appended, ending as "there!".
            if (text3.Length > 0)
            {
                int num3;
                if (run1.Text.Length == 0)
                {
                    num3 = 1;
                }
                else if (run1.Text.Length < text3.Length)
                {
                    num3 = run1.Text.Length;
                }
                else
                {
                    num3 = text3.Length;
                }
                string text4 = text3.Substring(0, num3);
                if (text4.Contains('\x000b'.ToString()) && !text4.EndsWith('\x000b'.ToString()))
                {
                    num3 = text4.IndexOf('\x000b'.ToString(), StringComparison.Ordinal) + 1;
                    text4 = text3.Substring(0, num3);
                }
                run1.Text = text4;
                text3 = text3.Substring(num3, text3.Length - num3);
            }
            else
            {
                // Once the text is used up, the current run and all later ones are removed by
                // repeated removal at the same index.
                int num4 = runs.Length - num2;
                for (int num5 = 0; num5 < num4; num5++)
                {
                    textLayer.GetTextData().RemoveAt(num2);
                }
                break;
            }
            // Leftover text after the last run is appended to it, or split into new runs at
            // vertical tabs, each copying the last run's font index, name and language with the
            // new colour and size.
            if ((num2 == (runs.Length - 1)) && (text3.Length > 0))
            {
                if (text3.Contains('\x000b'.ToString()))
                {
                    foreach (ITextRun run2 in TextRunBuilder.SplitIntoSegments(text3))
                    {
                        run2.Style.FillColor = color;
                        run2.Style.FontSize = size;
                        ((IRangeSettable)run2.Style).SetFontIndex(run1.Style.FontIndex);
                        ((IRangeSettable)run2.Style).FontName = run1.Style.FontName;
                        ((IRangeSettable)run2.Style).SetMaximum(run1.Style.LanguageIndex);
                        textLayer.GetTextData().Add(run2);
                    }
                }
                else
                {
                    run1.Text += text3;
                }
                text3 = string.Empty;
            }
        }
        // Updates the descriptor's string item after the runs, then CommitChanges applies the run
        // edits.
        this.InnerText = text;
        textLayer.GetTextData().CommitChanges();
    }

    /// <summary>
    /// Rewrites the colour list in place and returns the inserted text, or an empty string when
    /// there is no /FillColor key.
    /// </summary>
    public string ApplyColorToText(ref string str, Color color)
    {
        int num1 = str.IndexOf("/FillColor", StringComparison.Ordinal);
        if (num1 != -1)
        {
            int num2 = str.IndexOf("[", num1, StringComparison.Ordinal);
            int num3 = str.IndexOf("]", num1, StringComparison.Ordinal);
            // Removes from two characters after '[' through the second-to-last character before
            // ']', so "[ " and the character before ']' remain around the new values.
            str = str.Remove(num2 + 2, num3 - num2 - 3);
            // Components are written in A, R, G, B order, matching the four-part layout ParseColor
            // reads.
            string text2 = this.FormatColorComponent(color.A) + this.FormatColorComponent(color.R) + this.FormatColorComponent(color.G) + this.FormatColorComponent(color.B);
            str = str.Insert(num2 + 2, text2);
            return text2;
        }
        return string.Empty;
    }

    /// <summary>
    /// Renders the layer, checks the result's licensing state, resizes the layer bounds to the
    /// rendered image and stores the image as the layer cache.
    /// </summary>
    internal void CreateLayerCache(bool autoSize)
    {
        TextLayer layer1 = (TextLayer)this.Layer;
        RasterImage image1 = null;
        try
        {
            TextRasterizer rasterizer = new TextRasterizer(layer1);
            RasterImage image2 = rasterizer.Render(true);
            image1 = image2;
            LicenseState state1 = ImageHelper.GetRootDependency(image1);
            // A non-valid state or engine only throws when the image is also not trial-licensed
            // and not allowed for conversion.
            if ((state1 != LicenseState.Valid) || (ResourceLoader.LoadEngine() != EngineHandle.Valid))
            {
                if ((state1 != LicenseState.Trial) && (image1.GetConversionFlags() != ConversionFlags.Allowed))
                {
                    throw new LicenseException(typeof(FontTextLayer), this, "The free version of the API does not support this image!");
                }
            }
            if (layer1.GetStringFormat() != null && autoSize)
            {
                // With autoSize, Far shifts left by the full width difference and Center by half;
                // for example a layer 200 wide rendering 150 wide moves right by 50 or 25.
                if (layer1.GetStringFormat().LineAlignment == StringAlignment.Far)
                {
                    this.Layer.SetLeft(this.Layer.GetLeft() + (layer1.Width - image1.Width));
                }
                else if (layer1.GetStringFormat().LineAlignment == StringAlignment.Center)
                {
                    this.Layer.SetLeft(this.Layer.GetLeft() + (layer1.Width - image1.Width) / 2);
                }
            }
            this.Layer.SetBottom(this.Layer.GetTop() + image1.Height);
            this.Layer.SetRight(this.Layer.GetLeft() + image1.Width);
            LayerRenderer.LayerPixelLoader loader1 = new LayerRenderer.LayerPixelLoader(image1, this.Layer);
            // Pixels are loaded only when the image bounds are non-empty.
            if (image1.Bounds.HasNonEmptyBounds)
            {
                image1.LoadPartialArgb32Pixels(image1.Bounds, loader1);
            }
            layer1.LayerCache = image1;
            this.Layer.SetDirty(true);
        }
        catch (Exception)
        {
            // On any failure the cache is cleared and the partly built image disposed before the
            // exception is rethrown.
            if (image1 != null)
            {
                layer1.LayerCache = null;
                image1.Dispose();
            }
            throw;
        }
    }

    internal void StoreTextData(TextFormatting data)
    {
        if (this.vector != null)
        {
            // Each BinaryDataItem gets a fresh serialization of data, and the tree is then
            // re-parsed from those bytes so textFormatting and textSettings match what was stored.
            for (int num1 = 0; num1 < this.vector.GetItems().Length; num1++)
            {
                if (this.vector.GetItems()[num1] is BinaryDataItem)
                {
                    byte[] buffer1 = data.Serialize();
                    ((BinaryDataItem)this.vector.GetItems()[num1]).SetData(buffer1);
                    this.ParseEngineData(buffer1);
                }
            }
        }
    }

    internal void UpdateRectangleEntries(RectangleF rectangle, float scale)
    {
        // Returns without change when no image resource exists; the bounds are written to the list
        // entry at the descriptor's text item id.
        this.FindImageResource();
        if (this.imageResource == null)
        {
            return;
        }
        Dictionary<string, object> dictionary1 = this.imageResource.GetDataDictionary();
        IDocumentMetadata metadata1 = ImageResource.ReadMetadata(dictionary1);
        int itemId = this.vector.FindTextItemId();
        List<object> list1 = ValueTreeAccessor.GetList(dictionary1, metadata1.GetKeywords());
        if (list1 != null)
        {
            // The resource text is re-serialized only when the index is in range and
            // TryWriteBounds reports success.
            if (list1.Count > itemId && PsdLayerFactory.TryWriteBounds((Dictionary<string, object>)list1[itemId], rectangle, metadata1, scale))
            {
                string text1 = this.imageResource.SerializeData(dictionary1);
                this.imageResource.SetDataText(text1);
            }
        }
    }

    /// <summary>
    /// Converts a 0–255 channel to a 0–1 fraction with '.' as decimal separator whatever the
    /// culture, followed by a fixed suffix.
    /// </summary>
    private string FormatColorComponent(int value)
    {
        float single1 = value / 255f;
        string text1 = single1.ToString(StringDecoder.DecodeString(312869092)).Replace(',', '.');
        // A leading '0' is dropped for non-zero values, so 128/255 formatted as "0.50…" becomes
        // ".50…"; zero keeps its leading digit. ParseColorComponent restores the zero.
        if (text1[0] == '0')
        {
            if (value != 0)
            {
                text1 = text1.Remove(0, 1);
            }
        }
        return text1 + StringDecoder.DecodeString(312691584);
    }

    private void UpdateImageResourceText(string text, double size, Color color)
    {
        this.imageResource.UpdateTextItem(this.vector.FindTextItemId(), text, size, color);
    }

    /// <summary>
    /// Scans the encoded bytes two at a time and inserts byte 92 (ASCII backslash) in front of
    /// certain second bytes; a trailing odd byte is ignored.
    /// </summary>
    internal static byte[] EscapePdfString(string text, bool keepSlashes)
    {
        byte[] buffer1 = unicodeEncoding.GetBytes(text);
        List<byte> list1 = new List<byte>();
        for (int length = buffer1.Length, num1 = 0; num1 < length - 1; num1 += 2)
        {
            list1.Add(buffer1[num1]);
            // Pairs (0, 40) and (6, 40) become first byte, 92, 40.
            if (buffer1[num1] == 0 && buffer1[num1 + 1] == 40)
            {
                list1.Add((byte)92);
            }
            if (buffer1[num1] == 6 && buffer1[num1 + 1] == 40)
            {
                list1.Add((byte)92);
            }
            // Pair (0, 47) gets 92 before 47 unless keepSlashes is true.
            if (buffer1[num1] == 0 && buffer1[num1 + 1] == 47 && !keepSlashes)
            {
                list1.Add((byte)92);
            }
            AppendEscape(buffer1[num1], buffer1[num1 + 1], list1);
            list1.Add(buffer1[num1 + 1]);
        }
        return list1.ToArray();
    }

    /// <summary>
    /// Handles the pair whose first byte is already the last output byte.
    /// </summary>
    private static void AppendEscape(byte high, byte low, List<byte> output)
    {
        // Taking the last byte off and adding 92 before it inserts 92 ahead of the first byte, so
        // pair (92, 65) becomes 92, 92, 65.
        if (high == 92)
        {
            byte last = output[output.Count - 1];
            output.RemoveAt(output.Count - 1);
            output.Add((byte)92);
            output.Add(last);
        }
        // A second byte of 92 or 41 gets 92 before it, so (0, 41) becomes 0, 92, 41.
        if (low == 92 || low == 41)
        {
            output.Add((byte)92);
        }
    }

    private string GetEngineDataText()
    {
        string text1;
        if (this.textDataChanged)
        {
            byte[] buffer1 = this.textFormatting.Serialize();
            text1 = engineEncoding.GetString(buffer1, 0, buffer1.Length);
        }
        else
        {
            text1 = this.GetRawEngineData();
        }
        return text1;
    }

    private void ReplaceText(ref string str, string input)
    {
        int num1 = str.IndexOf("/FontSize", StringComparison.Ordinal);
        // The replaced span starts 3 characters after the first "EngineDict" found after
        // "/FontSize" and ends 3 characters before the following "/Rendered"; both ends are
        // included in the removal.
        int num2 = str.IndexOf("EngineDict", num1, StringComparison.Ordinal) + 3;
        int num3 = str.IndexOf("/Rendered", num2 + 1, StringComparison.Ordinal) - 3;
        byte[] buffer1 = EscapePdfString(input, false);
        // The escaped bytes are turned back into a string with the engine encoding so they can be
        // spliced into the engine text.
        string text1 = engineEncoding.GetString(buffer1, 0, buffer1.Length);
        str = str.Remove(num2, (num3 - num2) + 1);
        str = str.Insert(num2, text1);
    }

    private void FindImageResource()
    {
        if (this.LayerAndMaskInfo != null && this.LayerAndMaskInfo.GetGlobalResources() != null)
        {
            // Stops at the first ImageResource among the global resources.
            foreach (ResourceBase res1 in this.LayerAndMaskInfo.GetGlobalResources())
            {
                if (res1 is ImageResource)
                {
                    this.imageResource = (ImageResource)res1;
                    return;
                }
            }
        }
    }

    private string GetRawEngineData()
    {
        string text1 = string.Empty;
        if (this.vector != null)
        {
            // The loop does not break, so with several BinaryDataItems the last one's data is
            // used.
            foreach (KeyedStreamBlock res1 in this.vector.GetItems())
            {
                if (res1 is BinaryDataItem)
                {
                    byte[] buffer1 = ((BinaryDataItem)res1).GetData();
                    text1 = engineEncoding.GetString(buffer1, 0, buffer1.Length);
                }
            }
        }
        // Throws when there is no vector, no binary item or only empty data.
        if (string.IsNullOrEmpty(text1))
        {
            throw new PsdImageException("Source image data is empty. Resize is impossible.");
        }
        return text1;
    }

    /// <summary>
    /// Blocks the calling thread for 500 ms; the parameter is not read.
    /// </summary>
    private void WaitBriefly(IAsyncTaskState state)
    {
        Thread.Sleep(500);
    }

    private Color ParseColor(string[] parts)
    {
        SelneNo.FileFormats.Psd.ColorModes mode1 = (this.Layer.Container as PsdImage).GetColorMode();
        // Five parts are read as alpha plus C, M, Y, K only in CMYK mode; five parts in any other
        // mode fall through and throw.
        if (parts.Length == 5)
        {
            if (mode1 == SelneNo.FileFormats.Psd.ColorModes.Cmyk)
            {
                int num3 = this.ParseColorComponent(parts[0]);
                int num4 = this.ParseColorComponent(parts[1]);
                int num5 = this.ParseColorComponent(parts[2]);
                int num6 = this.ParseColorComponent(parts[3]);
                int num2 = this.ParseColorComponent(parts[4]);
                // Each RGB channel is (255 - ink) * (255 - K) / 255 with integer division; for
                // C=0, M=255, Y=255, K=0 this gives red 255, green 0, blue 0.
                return Color.FromArgb(num3, ((0xff - num4) * (0xff - num2)) / 0xff, ((0xff - num5) * (0xff - num2)) / 0xff, ((0xff - num6) * (0xff - num2)) / 0xff);
            }
        }
        // Four parts are read as alpha, red, green and blue.
        if (parts.Length == 4)
        {
            int num8 = this.ParseColorComponent(parts[0]);
            int num9 = this.ParseColorComponent(parts[1]);
            int num10 = this.ParseColorComponent(parts[2]);
            int num11 = this.ParseColorComponent(parts[3]);
            return Color.FromArgb(num8, num9, num10, num11);
        }
        throw new PsdImageException("Current GetColor has received malformed argument and cannot process it.");
    }

    private int ParseColorComponent(string s)
    {
        // Adds the leading zero that FormatColorComponent drops, then scales to 0–255 with
        // truncation, so "0.5" gives 127.
        string text1 = s;
        if (text1[0] == '.')
        {
            text1 = text1.Insert(0, "0");
        }
        return (int)(float.Parse(text1, CultureInfo.InvariantCulture) * 255f);
    }

    private void WriteEngineData(string text)
    {
        this.WriteEngineData(engineEncoding.GetBytes(text));
    }

    private void WriteEngineData(byte[] data)
    {
        // The same bytes are written to every BinaryDataItem; with no vector nothing is written.
        if (this.vector != null)
        {
            foreach (KeyedStreamBlock res1 in this.vector.GetItems())
            {
                if (res1 is BinaryDataItem)
                {
                    ((BinaryDataItem)res1).SetData(data);
                }
            }
        }
    }

    private void ReadEngineData()
    {
        if (this.vector != null)
        {
            foreach (KeyedStreamBlock res1 in this.vector.GetItems())
            {
                if (res1 is BinaryDataItem)
                {
                    byte[] buffer1 = ((BinaryDataItem)res1).GetData();
                    this.ParseEngineData(buffer1);
                    // A handler is attached for each binary item parsed, to the tree built from
                    // that item.
                    this.textFormatting.AddHandler(new EventHandler(this.OnTextDataChanged));
                }
            }
        }
    }

    private void ParseEngineData(byte[] data)
    {
        ValueTreeAccessor class1 = new ValueTreeAccessor(new ByteStreamReader(data));
        // The parser's top-level value must be a dictionary; the cast throws otherwise.
        Dictionary<string, object> dictionary1 = (Dictionary<string, object>)class1.ReadValue();
        this.textFormatting = new TextFormatting(dictionary1);
        // Both readers wrap the same dictionary, so they see the same parsed values.
        this.textSettings = new TextSettingsReader(dictionary1);
        this.ProcessEngineDictionary(this.textFormatting.GetFill().GetEngineDict());
    }

    private void OnTextDataChanged(object sender, EventArgs e)
    {
        this.textDataChanged = true;
    }
}

/// <summary>
/// Reports a fixed record type of 1026 and converts raw record bytes into a LayerGroupInfo of
/// 16-bit group values.
/// </summary>
[TagAttribute]
internal sealed class ShortGroupRecord : ChannelInfoBase
{
    // Properties
    public int RecordType
    {
        get
        {
            return 1026;
        }
    }

    // Methods
    public PsdResource ParseGroups(byte[] data)
    {
        LayerGroupInfo class1 = new LayerGroupInfo();
        class1.Groups = new short[data.Length / 2];
        for (int num1 = 0; num1 < class1.Groups.Length; num1++)
        {
            // Each value is read big-endian from byte offset 2 × index; bytes 00 01 00 02 give 1
            // and 2, and an odd trailing byte is ignored.
            class1.Groups[num1] = ByteOrderConverter.ReadInt16BigEndian(data, num1 * 2);
        }
        return class1;
    }
}

/// <summary>
/// Converts an EMF+ brush record into the matching brush descriptor, and gives a single ARGB value
/// for brushes that have one.
/// </summary>
internal static class EmfPlusBrushConverter
{
    // Methods
    public static BrushDescriptor ConvertBrush(EmfPlusBrush brushType)
    {
        BrushDescriptor brush1 = null;
        switch (brushType.Type)
        {
            case EmfPlusBrushType.BrushTypeSolidColor:
                brush1 = new SolidFill(new ArgbColor(((EmfPlusSolidBrushData)brushType.BrushData).SolidArgb32Color));
                return brush1;

            case EmfPlusBrushType.BrushTypeHatchFill:
                {
                    EmfPlusHatchBrushData class3 = (EmfPlusHatchBrushData)brushType.BrushData;
                    brush1 = new HatchPattern(class3.HatchStyle, new ArgbColor(class3.ForeArgb32Color), new ArgbColor(class3.BackArgb32Color));
                    return brush1;
                }

            case EmfPlusBrushType.BrushTypeTextureFill:
                {
                    EmfPlusTextureBrushData class4 = (EmfPlusTextureBrushData)brushType.BrushData;
                    // Only bitmap images give a texture; other image types return null, and
                    // uncompressed bitmaps pass null data.
                    if (class4.OptionalData.ImageObject.Type == EmfPlusImageDataType.ImageDataTypeBitmap)
                    {
                        EmfPlusBitmap class7 = (EmfPlusBitmap)class4.OptionalData.ImageObject.ImageData;
                        byte[] buffer1 = null;
                        if (class7.Type == EmfPlusBitmapDataType.BitmapDataTypeCompressed)
                        {
                            buffer1 = ((EmfPlusCompressedImage)class7.BitmapData).CompressedImageData;
                        }
                        brush1 = new TextureBrushModel(buffer1, class4.WrapMode);
                        return brush1;
                    }
                    brush1 = null;
                    return brush1;
                }

            case EmfPlusBrushType.BrushTypePathGradient:
                {
                    EmfPlusPathGradientBrushData class1 = (EmfPlusPathGradientBrushData)brushType.BrushData;
                    CompositeShape path1 = null;
                    // The boundary comes either from path data or from points joined into a closed
                    // curve; any other boundary returns null.
                    if (class1.BoundaryData is EmfPlusBoundaryPathData)
                    {
                        path1 = EmfPlusPathConverter.ToGraphicsPath(((EmfPlusBoundaryPathData)class1.BoundaryData).BoundaryPathData);
                    }
                    else if (class1.BoundaryData is EmfPlusBoundaryPointData)
                    {
                        ClosedShape shape1 = ClosedShape.FromBezierPoints(CurveGeometry.CreateClosedCurve(PointExtensions.ToGdiPoints(((EmfPlusBoundaryPointData)class1.BoundaryData).BoundaryPointData), true, 0.5f));
                        path1 = new CompositeShape();
                        path1.AddChild(shape1);
                    }
                    else
                    {
                        return null;
                    }
                    ArgbColor[] points1 = null;
                    int[] numArray1 = class1.SurroundingArgb32Colors;
                    // A null or empty surrounding-colour list leaves SurroundColors null.
                    if ((numArray1 != null) && (numArray1.Length != 0))
                    {
                        points1 = new ArgbColor[numArray1.Length];
                        for (int num1 = 0; num1 < numArray1.Length; num1++)
                        {
                            points1[num1] = new ArgbColor(numArray1[num1]);
                        }
                    }
                    TransformMatrix matrix3 = null;
                    GradientStop2[] blend3 = null;
                    float[] singleArray5 = null;
                    float[] singleArray6 = null;
                    if (class1.OptionalData != null)
                    {
                        if (class1.OptionalData.TransformMatrix != null)
                        {
                            matrix3 = MatrixConverter.ToTransform(class1.OptionalData.TransformMatrix);
                        }
                        // Preset colours take precedence; blend factors and positions are used
                        // only when no preset colours exist.
                        EmfPlusBlendColors class11 = class1.OptionalData.BlendPattern as EmfPlusBlendColors;
                        if (class11 != null)
                        {
                            blend3 = CreateGradientStops(class11);
                        }
                        else
                        {
                            EmfPlusBlendFactors class6 = class1.OptionalData.BlendPattern as EmfPlusBlendFactors;
                            if (class6 != null)
                            {
                                singleArray6 = class6.BlendFactors;
                                singleArray5 = class6.BlendPositions;
                            }
                        }
                    }
                    System.Drawing.PointF ef1 = PointExtensions.ToGdiPoint(class1.CenterPointF);
                    PathGradientBrushData brush4 = new PathGradientBrushData(path1, ef1) { CenterColor = new ArgbColor(class1.CenterArgb32Color) };
                    brush4.SetWrapMode(class1.WrapMode);
                    brush4.SurroundColors = points1;
                    brush4.SetGradientStops(blend3);
                    brush4.SetBlendPositions(singleArray5);
                    brush4.SetBlendFactors(singleArray6);
                    if (matrix3 != null)
                    {
                        // The record's matrix is multiplied into the brush's own transform instead
                        // of replacing it.
                        brush4.GetTransform().Multiply(matrix3);
                    }
                    brush1 = brush4;
                    return brush1;
                }

            case EmfPlusBrushType.BrushTypeLinearGradient:
                {
                    EmfPlusLinearGradientBrushData class2 = (EmfPlusLinearGradientBrushData)brushType.BrushData;
                    TransformMatrix matrix2 = null;
                    GradientStop2[] blend2 = null;
                    float[] singleArray3 = null;
                    float[] singleArray4 = null;
                    if (class2.OptionalData != null)
                    {
                        matrix2 = (class2.OptionalData.TransformMatrix == null) ? null : MatrixConverter.ToTransform(class2.OptionalData.TransformMatrix);
                        EmfPlusBlendColors blends1 = class2.OptionalData.BlendPatternAsPresetColors;
                        if (blends1 != null)
                        {
                            blend2 = CreateGradientStops(blends1);
                        }
                        else
                        {
                            // As for path gradients, blend factors are used only without preset
                            // colours.
                            EmfPlusBlendFactors class5 = class2.OptionalData.BlendPatternAsBlendFactorsV;
                            if (class5 != null)
                            {
                                singleArray4 = class5.BlendFactors;
                                singleArray3 = class5.BlendPositions;
                            }
                        }
                    }
                    LinearGradientFill brush5 = new LinearGradientFill(GeometryConverter2.ToDrawing(class2.RectF), new ArgbColor(class2.StartArgb32Color), new ArgbColor(class2.EndArgb32Color));
                    brush5.SetWrapMode(class2.WrapMode);
                    brush5.SetGradientStops(blend2);
                    brush5.SetBlendPositions(singleArray3);
                    brush5.SetBlendFactors(singleArray4);
                    if (matrix2 != null)
                    {
                        brush5.GetTransform().Multiply(matrix2);
                    }
                    brush1 = brush5;
                    return brush1;
                }
        }
        // Types not matched above throw.
        throw new ArgumentOutOfRangeException("Currently brush type is unsupported.");
    }

    public static int GetBrushColor(EmfPlusBrush brush)
    {
        // Texture and gradient brushes yield 0; solid brushes give their colour and hatch brushes
        // their foreground colour.
        int color = 0;
        switch (brush.Type)
        {
            case EmfPlusBrushType.BrushTypeSolidColor:
                color = ((EmfPlusSolidBrushData)brush.BrushData).SolidArgb32Color;
                break;
            case EmfPlusBrushType.BrushTypeHatchFill:
                color = ((EmfPlusHatchBrushData)brush.BrushData).ForeArgb32Color;
                break;
            case EmfPlusBrushType.BrushTypeTextureFill:
            case EmfPlusBrushType.BrushTypePathGradient:
            case EmfPlusBrushType.BrushTypeLinearGradient:
                break;
            default:
                throw new ArgumentOutOfRangeException("Currently brush type is unsupported.");
        }
        return color;
    }

    private static GradientStop2[] CreateGradientStops(EmfPlusBlendColors blendPattern)
    {
        // The stop count comes from the positions array, so each position needs a colour at the
        // same index.
        GradientStop2[] stops = new GradientStop2[blendPattern.BlendPositions.Length];
        for (int i = 0; i < stops.Length; i++)
        {
            stops[i] = new GradientStop2(new ArgbColor(blendPattern.BlendArgb32Colors[i]), blendPattern.BlendPositions[i]);
        }
        return stops;
    }
}
