/*
 * Edits a PSD text layer by rewriting the engine data text held in the raw data records of the
 * type tool resource, and by updating the layer's renderer lines. Engine data is turned into a
 * string with DataEncoding and patched by finding keys and delimiters with ordinal IndexOf and
 * splicing substrings. The constructor parses the raw data into a text document and warp settings
 * and subscribes to the document's change event. Once that event fires, GetEngineData encodes the
 * document instead of rereading the raw record. DoFixTextStyle runs the full edit: move the
 * container, write the text, patch colour and font, then rebuild the renderer lines.
 * RasterizeLayer renders a preview image and resizes the container to match it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;

[LabelAttribute]
internal sealed partial class PsdTextLayerEditor : CadTextElement
{
    /// <summary>
    /// Converts engine data between the raw record bytes and the string that the splicing methods
    /// search. TextEncoding is used only by EscapePostScriptBytes, which walks its output two bytes
    /// at a time.
    /// </summary>
    private static readonly Encoding DataEncoding = EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902));
    private static readonly Encoding TextEncoding = EncodingHelper.GetEncodingByName(StringTable.GetString(1522740643));
    /// <summary>
    /// Supplies the record list (bmpm) that holds the string record and the raw data records, and
    /// the transform array (bmpc). When it is null, every reader and writer here skips its work.
    /// </summary>
    private ImageResources typeTool;
    private PsdLayerData layerData;
    private PathElement textDocument;
    private PageInfoReader warpSettings;
    /// <summary>
    /// Set to true only by OnTextDocumentChanged. While it is set, GetEngineData takes its text
    /// from textDocument.Encode() instead of the stored raw bytes.
    /// </summary>
    private bool textDocumentChanged;
    /// <summary>
    /// Holds whether the last DoFixTextStyle call asked for a font size more than 0.1 away from the
    /// current one. GetFont passes it on to GetFontFromEngineData.
    /// </summary>
    private bool sizeChanged;

    public PsdTextLayerEditor(PsdLayer a, LayerData b, ImageResources c)
        : base(a, b)
    {
        // typeTool must be assigned before InitializeTextDocument, because that method reads its
        // raw data records.
        this.typeTool = c;
        this.InitializeTextDocument();
    }

    public override Font GetFont()
    {
        string text = this.ReadEngineData();
        // A requested size of 0 is passed here because this call only reads the font.
        // DoFixTextStyle passes the real new size when it patches the font.
        return this.GetFontFromEngineData(ref text, this.sizeChanged, 0f);
    }

    public override Color GetColor()
    {
        string text = this.ReadEngineData();
        // The colour values sit between the first opening and closing delimiters after the colour
        // key. Substring drops one character after the opening delimiter and one before the
        // closing one, then splits the rest on single spaces. ParseColor accepts only 4 values, or
        // 5 when the image is in CMYK mode.
        int start = text.IndexOf(StringTable.GetString(1522752423), StringComparison.Ordinal);
        if (start != -1)
        {
            int num = text.IndexOf(StringTable.GetString(1522945202), start, StringComparison.Ordinal);
            int num2 = text.IndexOf(StringTable.GetString(1522929931), start, StringComparison.Ordinal);
            string[] values = text.Substring(num + 1, num2 - num - 2).Trim().Split(' ');
            return this.ParseColor(values);
        }

        // Black is returned when the engine data has no colour key.
        return Color.Black;
    }

    public override string GetAlignment()
    {
        string result = string.Empty;
        if (this.typeTool != null)
        {
            // Only the first string record is used. The result is empty when typeTool is null or
            // when no string record exists.
            foreach (WmfObjectBase item in this.typeTool.bmpm())
            {
                if (item is StringRecordObject)
                {
                    result = ((StringRecordObject)item).GetText();
                    break;
                }
            }
        }

        return result;
    }

    public override void Text(string value)
    {
        if (this.typeTool != null)
        {
            foreach (WmfObjectBase item in this.typeTool.bmpm())
            {
                // The text is stored with a trailing '\0'. Only the first string record is
                // updated, and nothing happens if there is none.
                if (item is StringRecordObject)
                {
                    ((StringRecordObject)item).SetText(value + '\0');
                    return;
                }
            }
        }
    }

    internal double[] GetTransformValues()
    {
        if (this.typeTool != null)
        {
            // Returns the array itself, not a copy. DoFixTextStyle writes the new left and top
            // into indices 4 and 5 of this same array.
            return this.typeTool.bmpc();
        }

        return null;
    }

    internal void SetTransformValues(double[] value)
    {
        if (this.typeTool != null)
        {
            this.typeTool.bmpd(value);
        }
    }

    internal override StringFormat GetStringFormat()
    {
        string text = this.ReadEngineData();
        StringFormat stringFormat = new StringFormat();
        stringFormat.LineAlignment = StringAlignment.Near;
        // The number is read from 14 characters past the key start up to the next delimiter, and
        // int.Parse throws if that text is not an integer. Examples: 2 gives Center, 1 gives Far,
        // and any other value, including 0, keeps Near.
        int num = text.IndexOf(StringTable.GetString(1522752406), 0, StringComparison.Ordinal);
        if (num != -1)
        {
            int num2 = text.IndexOf(StringTable.GetString(1522870010), num + 14, StringComparison.Ordinal);
            if (num2 != -1)
            {
                int num3 = int.Parse(text.Substring(num + 14, num2 - num - 14).Trim());
                if (num3 == 2)
                {
                    stringFormat.LineAlignment = StringAlignment.Center;
                }
                else if (num3 == 1)
                {
                    stringFormat.LineAlignment = StringAlignment.Far;
                }
            }
        }

        return stringFormat;
    }

    internal PathElement GetTextDocument()
    {
        return this.textDocument;
    }

    internal PageInfoReader GetWarpSettings()
    {
        return this.warpSettings;
    }

    public bool IsSizeChanged()
    {
        return this.sizeChanged;
    }

    public override void DrawText(string newText, Point newTextLocation, float newFontSize, Color textColor)
    {
        // The editor and the four arguments go into one object array, in this order, for the
        // shared script engine's nzs call.
        object[] arguments = new object[5];
        arguments[0] = this;
        arguments[1] = newText;
        arguments[2] = newTextLocation;
        arguments[3] = newFontSize;
        arguments[4] = textColor;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    private void DoFixTextStyle(string newText, Point newTextLocation, float newFontSize, Color textColor)
    {
        // The (-1,-1) location, or a location equal to the current top-left, leaves the position
        // alone. The colour is compared now, before the engine data is rewritten, so colorChanged
        // reflects the colour that was stored before the edit.
        bool flag = (newTextLocation.X == -1 && newTextLocation.Y == -1) || (newTextLocation.Y == this.Container().GetTop() && newTextLocation.X == this.Container().GetLeft());
        bool colorChanged = this.GetColor() != textColor;
        if (!flag)
        {
            // Height and width are captured first so the new bottom and right keep the size.
            // Example: top 10, left 20, height 30 and width 40, moved to X 5 and Y 7, give top 7,
            // left 5, bottom 37 and right 45.
            int height = this.Container().Height;
            int width = this.Container().Width;
            this.Container().SetTop(newTextLocation.Y);
            this.Container().SetLeft(newTextLocation.X);
            this.Container().SetBottom(this.Container().GetTop() + height);
            this.Container().SetRight(this.Container().GetLeft() + width);
            if (this.typeTool != null)
            {
                this.typeTool.bmpc()[4] = Convert.ToDouble(this.Container().GetLeft());
                this.typeTool.bmpc()[5] = Convert.ToDouble(this.Container().GetTop());
            }
        }

        PsdLayer layer = null;
        // Takes the first layer, or else the first later layer with positive width and height. It
        // throws when there are no layers or when none has a positive size.
        if (this.Options().GetLayers().Length != 0)
        {
            layer = this.Options().GetLayers()[0];
            if (layer.Width <= 0 || layer.Height <= 0)
            {
                for (int i = 1; i < this.Options().GetLayers().Length; i++)
                {
                    if (this.Options().GetLayers()[i].Width > 0 && this.Options().GetLayers()[i].Height > 0)
                    {
                        layer = this.Options().GetLayers()[i];
                        break;
                    }
                }
            }

            if (layer.Width <= 0 || layer.Height <= 0)
            {
                throw new PsdImageException(StringTable.GetString(1522752397));
            }
        }
        else
        {
            throw new PsdImageException(StringTable.GetString(1522752084));
        }

        // layerData must be refreshed here because UpdateLayerFill uses it further down.
        this.RefreshLayerData();
        // Only the text given to WriteText has this marker removed. The engine data, the layer
        // fill and the renderer lines all receive newText with its markers intact.
        string functionBody = newText.Replace(StringTable.GetString(1522931345), string.Empty);
        this.WriteText(functionBody);
        string s = this.GetEngineData();
        this.ReplaceTextInEngineData(ref s, newText);
        this.ApplyColorToText(ref s, textColor);
        // GetFont reads the raw record, which UpdateEngineData only overwrites later, so this
        // compares the requested size with the stored size.
        this.sizeChanged = Math.Abs(this.GetFont().Size - newFontSize) > 0.1;
        this.GetTextDocument().GetBounds().avix().abom().bbdx().clnx().aytm(newFontSize);
        this.GetTextDocument().GetBounds().avix().aboo().bvkx(0).byrr().clnx().aytm(newFontSize);
        if (this.layerData != null)
        {
            this.UpdateLayerFill(newText, newFontSize, textColor);
        }

        // This call may rewrite the font entries in s. UpdateEngineData then stores the fully
        // patched string in every raw data record.
        this.GetFontFromEngineData(ref s, this.sizeChanged, newFontSize);
        this.UpdateEngineData(s);
        TextLayer textLayer = (TextLayer)this.Container();
        string text = newText;
        // newText is shared out across the existing lines, and each line takes as many characters
        // as its current title has. An empty title takes 1 character, and no line takes more than
        // what remains. Example: titles of length 3 and 4 with "abcdefghi" give "abc" and "defg",
        // and the leftover "hi" is appended to the last line, making "defghi".
        IDocumentMetadata[] lines = textLayer.GetRenderer().pzl();
        int j;
        for (j = 0; j < lines.Length; j++)
        {
            IDocumentMetadata line = lines[j];
            if (colorChanged)
            {
                line.GetPageSettings().aytz(textColor);
            }

            if (this.sizeChanged)
            {
                line.GetPageSettings().aytm(newFontSize);
            }

            if (text.Length > 0)
            {
                int num2;
                if (line.GetTitle().Length == 0)
                {
                    num2 = 1;
                }
                else if (line.GetTitle().Length < text.Length)
                {
                    num2 = line.GetTitle().Length;
                }
                else
                {
                    num2 = text.Length;
                }

                string text2 = text.Substring(0, num2);
                // When a marker falls inside the chunk but not at its end, the chunk is cut to end
                // one character past the marker's start.
                if (text2.Contains(StringTable.GetString(1522931345)) && !text2.EndsWith(StringTable.GetString(1522931345)))
                {
                    num2 = text2.IndexOf(StringTable.GetString(1522931345), StringComparison.Ordinal) + 1;
                    text2 = text.Substring(0, num2);
                }

                line.SetTitle(text2);
                text = text.Substring(num2, text.Length - num2);
            }
            else
            {
                // Once the text runs out, bavr is called once for each remaining line, always with
                // the same index j.
                int num3 = lines.Length - j;
                int num4 = 0;
                for (; num4 < num3; num4++)
                {
                    textLayer.GetRenderer().bavr(j);
                }

                break;
            }

            // Text left over after the last line is split into new runs when it holds a marker.
            // Each run copies colour, size, level and depth from the last line before being added
            // with bavp. Without a marker, the leftover is appended to the last line's title.
            if (j == lines.Length - 1 && text.Length > 0)
            {
                if (text.Contains(StringTable.GetString(1522931345)))
                {
                    foreach (IDocumentMetadata line2 in TextRunFactory.ParseTextRuns(text))
                    {
                        line2.GetPageSettings().aytz(textColor);
                        line2.GetPageSettings().aytm(newFontSize);
                        ((IPathLevels)line2.GetPageSettings()).SetLevel(line.GetPageSettings().aytn());
                        ((IPathLevels)line2.GetPageSettings()).wlz(line.GetPageSettings().wly());
                        ((IPathLevels)line2.GetPageSettings()).SetDepth(line.GetPageSettings().ayuy());
                        textLayer.GetRenderer().bavp(line2);
                    }
                }
                else
                {
                    line.SetTitle(line.GetTitle() + text);
                }

                text = string.Empty;
            }
        }

        // The string record receives newText with its markers, followed by the terminator that
        // Text adds.
        this.Text(newText);
        textLayer.GetRenderer().bavs();
    }

    public string ApplyColorToText(ref string engineData, Color color)
    {
        // The old values are removed starting 2 characters after the opening delimiter and ending
        // 1 before the closing one. Four formatted components in A, R, G, B order are inserted
        // there. The inserted text is returned, or an empty string when the colour key is missing.
        int num = engineData.IndexOf(StringTable.GetString(1522752423), StringComparison.Ordinal);
        if (num != -1)
        {
            int num2 = engineData.IndexOf(StringTable.GetString(1522945202), num, StringComparison.Ordinal);
            int num3 = engineData.IndexOf(StringTable.GetString(1522929931), num, StringComparison.Ordinal);
            engineData = engineData.Remove(num2 + 2, num3 - num2 - 3);
            string text = this.FormatColorComponent(color.A) + this.FormatColorComponent(color.R) + this.FormatColorComponent(color.G) + this.FormatColorComponent(color.B);
            engineData = engineData.Insert(num2 + 2, text);
            return text;
        }

        return string.Empty;
    }

    internal void RasterizeLayer(bool multiLine)
    {
        TextLayer textLayer = (TextLayer)this.Container();
        RasterImage rasterImage = null;
        try
        {
            TextImageRenderer renderer = new TextImageRenderer(textLayer);
            rasterImage = renderer.Render(true);
            ImageBlock3 observedState = ContainerHelper.ResolveBlock((Image)rasterImage);
            // LicenseException is thrown when the block state is not None or the license level is
            // not DocumentProcessing, and, in addition, the state is not Trial and the pixel
            // format is not Argb32.
            if (observedState != ImageBlock3.None || ResourceLoader2.Create() != LicenseLevel.DocumentProcessing)
            {
                if (observedState != ImageBlock3.Trial && rasterImage.dobv() != ColorTransformContext.Argb32)
                {
                    throw new LicenseException(typeof(TextRunElement), this, StringTable.GetString(1522740257));
                }
            }

            // For multi-line text, the layer is shifted horizontally by the gap between the layer
            // width and the rendered width. Example: width 100 and rendered width 60 move left by
            // 40 for Far and by 20 for Center.
            if (textLayer.GetStringFormat() != null & multiLine)
            {
                if (textLayer.GetStringFormat().LineAlignment == StringAlignment.Far)
                {
                    PsdLayer layer = this.Container();
                    layer.SetLeft(layer.GetLeft() + (textLayer.Width - rasterImage.Width));
                }
                else if (textLayer.GetStringFormat().LineAlignment == StringAlignment.Center)
                {
                    PsdLayer layer2 = this.Container();
                    layer2.SetLeft(layer2.GetLeft() + (textLayer.Width - rasterImage.Width) / 2);
                }
            }

            // Bottom and right are set from the rendered image, so the layer takes the image's
            // size.
            this.Container().SetBottom(this.Container().GetTop() + rasterImage.Height);
            this.Container().SetRight(this.Container().GetLeft() + rasterImage.Width);
            ImageLoaders.LayerPixelLoader pixelLoader = new ImageLoaders.LayerPixelLoader(rasterImage, this.Container());
            // Pixels are copied into the layer only when the bounds flag dqvu is set.
            if (rasterImage.Bounds.dqvu)
            {
                rasterImage.LoadPartialArgb32Pixels(rasterImage.Bounds, pixelLoader);
            }

            textLayer.PreviewImage = rasterImage;
            this.Container().dobt(true);
        }
        catch (Exception)
        {
            // On failure, the preview is detached before the image is disposed, and the exception
            // is rethrown unchanged.
            if (rasterImage != null)
            {
                textLayer.PreviewImage = null;
                rasterImage.Dispose();
            }

            throw;
        }
    }

    internal void ReplaceLayerData(PathElement document)
    {
        if (this.typeTool != null)
        {
            for (int i = 0; i < this.typeTool.bmpm().Length; i++)
            {
                if (this.typeTool.bmpm()[i] is RawDataRecord3)
                {
                    // Every raw data record receives the newly encoded document. textDocument and
                    // warpSettings are then rebuilt from those same bytes.
                    byte[] data = document.Encode();
                    ((RawDataRecord3)this.typeTool.bmpm()[i]).SetData(data);
                    this.LoadTextDocument(data);
                }
            }
        }
    }

    internal void RefreshEngineBounds(RectangleF box, float fontSize)
    {
        this.RefreshLayerData();
        if (this.layerData == null)
        {
            return;
        }

        // Bounds are written into the list entry at the bmpo index. The dictionary is serialized
        // back into the payload only when TryWriteBounds reports success.
        Dictionary<string, object> dictionary = this.layerData.LoadDictionary();
        IColorNames names = PsdLayerData.CreateLayerInfo(dictionary);
        int selectedIndex = this.typeTool.bmpo();
        List<object> list = PropertyListReader.GetList(dictionary, names.GetName02());
        if (list != null && list.Count > selectedIndex && PsdLayerFactory2.TryWriteBounds((Dictionary<string, object>)list[selectedIndex], box, names, fontSize))
        {
            string s = this.layerData.SerializeToString(dictionary);
            this.layerData.SetPayloadText(s);
        }
    }

    private string FormatColorComponent(int a)
    {
        // The component is scaled from 0–255 down to 0–1. Commas are replaced so the decimal
        // separator is always a dot, whatever the culture. A leading '0' is dropped when a is not
        // 0, so text such as 0.5 would become .5.
        float num = (float)a / 255f;
        string var = num.ToString(StringTable.GetString(1522752053)).Replace(',', '.');
        if (var[0] == '0' && a != 0)
        {
            var = var.Remove(0, 1);
        }

        return var + StringTable.GetString(1522931482);
    }

    private void UpdateLayerFill(string a, double b, Color c)
    {
        this.layerData.SetLayerFill(this.typeTool.bmpo(), a, b, c);
    }

    internal static byte[] EscapePostScriptBytes(string functionBody, bool useTaggedBlockText)
    {
        byte[] bytes = PsdTextLayerEditor.TextEncoding.GetBytes(functionBody);
        List<byte> list = new List<byte>();
        // Bytes are taken in pairs, and a final unpaired byte is not copied. A 92 byte is added
        // before the second byte for the pairs (0,40) and (6,40), and for (0,47) unless
        // useTaggedBlockText is set.
        for (int i = bytes.Length, num = 0; num < i - 1; num += 2)
        {
            list.Add(bytes[num]);
            if (bytes[num] == 0 && bytes[num + 1] == 40)
            {
                list.Add(92);
            }

            if (bytes[num] == 6 && bytes[num + 1] == 40)
            {
                list.Add(92);
            }

            if (bytes[num] == 0 && bytes[num + 1] == 47 && !useTaggedBlockText)
            {
                list.Add(92);
            }

            PsdTextLayerEditor.EscapeByte(bytes[num], bytes[num + 1], list);
            list.Add(bytes[num + 1]);
        }

        return list.ToArray();
    }

    private static void EscapeByte(byte a, byte b, List<byte> c)
    {
        // A first byte of 92 is doubled by placing another 92 before it. A second byte of 92 or 41
        // gets a 92 placed before it. Example: the pair (0,41) becomes 0, 92, 41.
        if (a == 92)
        {
            byte item = c[c.Count - 1];
            c.RemoveAt(c.Count - 1);
            c.Add(92);
            c.Add(item);
        }

        if (b == 92 || b == 41)
        {
            c.Add(92);
        }
    }

    private string GetEngineData()
    {
        string result;
        if (this.textDocumentChanged)
        {
            byte[] array = this.textDocument.Encode();
            result = PsdTextLayerEditor.DataEncoding.GetString(array, 0, array.Length);
        }
        else
        {
            result = this.ReadEngineData();
        }

        return result;
    }

    private void ReplaceTextInEngineData(ref string a, string b)
    {
        int num = a.IndexOf(StringTable.GetString(1522752059), StringComparison.Ordinal);
        // The start is 3 characters past the opening marker after the key. The end is 3 characters
        // before the next closing marker. Example: an opening marker at 100 and a closing marker
        // at 150 remove the 45 characters from 103 to 147 inclusive.
        int index = a.IndexOf(StringTable.GetString(1522931819), num, StringComparison.Ordinal) + 3;
        int num2 = a.IndexOf(StringTable.GetString(1522931795), index + 1, StringComparison.Ordinal) - 3;
        byte[] array = PsdTextLayerEditor.EscapePostScriptBytes(b, false);
        string var = PsdTextLayerEditor.DataEncoding.GetString(array, 0, array.Length);
        a = a.Remove(index, num2 - index + 1);
        a = a.Insert(index, var);
    }

    private void RefreshLayerData()
    {
        // Uses the first PsdLayerData resource. If none is found, layerData keeps its previous
        // value.
        if (this.Options() != null && this.Options().GetResources() != null)
        {
            foreach (ImageHeaderBase resource in this.Options().GetResources())
            {
                if (resource is PsdLayerData)
                {
                    this.layerData = (PsdLayerData)resource;
                    return;
                }
            }
        }
    }

    private string ReadEngineData()
    {
        string result = string.Empty;
        if (this.typeTool != null)
        {
            // There is no break, so the last raw data record wins. PsdImageException is thrown
            // when there is no record or its text is empty.
            foreach (WmfObjectBase item in this.typeTool.bmpm())
            {
                if (item is RawDataRecord3)
                {
                    byte[] data = ((RawDataRecord3)item).GetData();
                    result = PsdTextLayerEditor.DataEncoding.GetString(data, 0, data.Length);
                }
            }
        }

        if (string.IsNullOrEmpty(result))
        {
            throw new PsdImageException(StringTable.GetString(1522752047));
        }

        return result;
    }

    private Color ParseColor(string[] a)
    {
        int num5;
        ColorModes colorMode = (this.Container().Container as PsdImage2).GetColorMode();
        // Five CMYK values become alpha plus inverted, black-scaled channels. Example: 1 0 1 1 0
        // gives A 255, R (255−0)(255−0)/255 = 255, G 0 and B 0. Five values outside CMYK mode, or
        // any count other than 4 or 5, throw.
        if (a.Length == 5 && colorMode == ColorModes.Cmyk)
        {
            int num = this.ParseComponent(a[0]);
            int num2 = this.ParseComponent(a[1]);
            int num3 = this.ParseComponent(a[2]);
            int num4 = this.ParseComponent(a[3]);
            num5 = this.ParseComponent(a[4]);
            return Color.FromArgb(num, (255 - num2) * (255 - num5) / 255, (255 - num3) * (255 - num5) / 255, (255 - num4) * (255 - num5) / 255);
        }

        if (a.Length == 4)
        {
            int a2 = this.ParseComponent(a[0]);
            int a3 = this.ParseComponent(a[1]);
            int a4 = this.ParseComponent(a[2]);
            int a5 = this.ParseComponent(a[3]);
            return Color.FromArgb(a2, a3, a4, a5);
        }

        throw new PsdImageException(StringTable.GetString(1522752190));
    }

    private int ParseComponent(string a)
    {
        string text = a;
        // Adds a prefix to text that starts with '.', since FormatColorComponent writes values
        // that way. The result is scaled by 255 and truncated, so 0.5 becomes 127.
        if (text[0] == '.')
        {
            text = text.Insert(0, StringTable.GetString(1522932355));
        }

        return (int)(float.Parse(text, CultureInfo.InvariantCulture) * 255f);
    }

    private void UpdateEngineData(string a)
    {
        this.WriteEngineData(PsdTextLayerEditor.DataEncoding.GetBytes(a));
    }

    private void WriteEngineData(byte[] a)
    {
        if (this.typeTool != null)
        {
            // Writes to every raw data record, so all of them stay the same after an update.
            foreach (WmfObjectBase item in this.typeTool.bmpm())
            {
                if (item is RawDataRecord3)
                {
                    ((RawDataRecord3)item).SetData(a);
                }
            }
        }
    }

    private void InitializeTextDocument()
    {
        if (this.typeTool != null)
        {
            // Each raw data record reloads the document and adds a change handler. With several
            // records, the last one loaded becomes textDocument.
            foreach (WmfObjectBase item in this.typeTool.bmpm())
            {
                if (item is RawDataRecord3)
                {
                    byte[] data = ((RawDataRecord3)item).GetData();
                    this.LoadTextDocument(data);
                    this.textDocument.AddHandler(new EventHandler(this.OnTextDocumentChanged));
                }
            }
        }
    }

    private void LoadTextDocument(byte[] a)
    {
        // The text document and the warp settings are both built from the same parsed dictionary.
        PropertyListReader reader = new PropertyListReader(new ByteStreamReader(a));
        Dictionary<string, object> dictionary = (Dictionary<string, object>)reader.ReadValue();
        this.textDocument = new PathElement(dictionary);
        this.warpSettings = new PageInfoReader(dictionary);
        this.ApplyEngineSettings(this.textDocument.GetBounds().avix());
    }

    private void OnTextDocumentChanged(object sender, EventArgs e)
    {
        this.textDocumentChanged = true;
    }
}
