/*
 * Keeps a text layer of a layered image in sync with an editable document stored as bytes in a
 * block record's binary chunk. At construction, each binary chunk is parsed into a CompositeRecord
 * and a SettingsReader. A change event on that record switches later reads from the raw chunk
 * bytes to reserialisation of the in-memory record. SetWrkData is the main edit path: it moves the
 * layer, rewrites the string literal and colour tag inside the document text, and writes the text
 * back to the chunk. It then shares the new text out among the drawable's collection items.
 * InsertLayer then renders the drawable and resizes the layer bounds to the rendered result.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;
using System;
using System.Collections.Generic;
using System.Text;

[StringValue]
internal sealed partial class PsdRasterImage : PageDrawerBase
{
    /// <summary>
    /// Converts between the binary chunk bytes and the string form that the document text is
    /// searched and edited in.
    /// </summary>
    private static readonly Encoding s_uniCode;
    /// <summary>
    /// Encodes the new text before EncodeStringLiteral walks its bytes two at a time.
    /// </summary>
    private static readonly Encoding s_literalEncoding;

    /// <summary>
    /// Block record whose trailing children hold the label (first NamedRecord) and the document
    /// bytes (BinaryChunk); almost every member does nothing or returns empty when it is null.
    /// </summary>
    private CadBlockRecord m_vectorLayer;
    /// <summary>
    /// First PsdLayerData image resource, cached by GetRepositoryLayer; it stays null until that
    /// method runs and finds one.
    /// </summary>
    private PsdLayerData m_vectorObjectLayer;
    /// <summary>
    /// Parsed document, replaced on every LoadDocument call; it is null when the block record has
    /// no binary chunk.
    /// </summary>
    private CompositeRecord m_tempVectorMask;
    private SettingsReader m_documentInfo;
    /// <summary>
    /// Set by the change handler attached in PrepareVectoreImage; once true, PrepareData
    /// reserialises m_tempVectorMask instead of rereading the chunk.
    /// </summary>
    private bool m_initWrkFlag;
    /// <summary>
    /// True when the last SetWrkData call found the font size differing from the requested value by
    /// more than 0.1.
    /// </summary>
    private bool m_changeAngle;

    #region CTORS

    /// <summary>
    /// Loads the document from the block record immediately, so the other members can be called
    /// straight after construction.
    /// </summary>
    public PsdRasterImage(ImageSource source, PsdLayerInfo layerInfo, CadBlockRecord blockRecord)
        : base(source, layerInfo)
    {
        m_vectorLayer = blockRecord;
        PrepareVectoreImage();
    }

    /// <summary>
    /// Both encodings are looked up by resource name once per process.
    /// </summary>
    static PsdRasterImage()
    {
        s_uniCode = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923675293));
        s_literalEncoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923782826));
    }
    #endregion
    #region METHODS


    /// <summary>
    /// Passes 0f and the current change flag, so the font comes from the stored text without
    /// applying a new size.
    /// </summary>
    public override FontSpec GetFont()
    {
        string sText = GetData();
        return UpdateFont(ref sText, m_changeAngle, 0f);
    }

    /// <summary>
    /// Reads the colour tag from the chunk text, or returns black when the tag is absent.
    /// </summary>
    public override Color GetColor()
    {
        string sText = GetData();
        int index = sText.IndexOf(ResourceStrings2.GetString(-923777523), StringComparison.Ordinal);
        if (index != -1)
        {
            //let's get color tag tet
            int lastIndex = sText.IndexOf(ResourceStrings2.GetString(-923276259), index, StringComparison.Ordinal);
            // The value sits between lastIndex+1 and finalIndex-2; Trim removes padding, and the
            // space-separated parts go to GetColor(string[]).
            int finalIndex = sText.IndexOf(ResourceStrings2.GetString(-923330056), index, StringComparison.Ordinal);
            string[] sOriginalColor = sText.Substring(lastIndex + 1, finalIndex - lastIndex - 2).Trim().Split(' ');
            return GetColor(sOriginalColor);
        }
        return Color.Black;
    }
    /// <summary>
    /// Returns the label of the first NamedRecord child, or an empty string when there is none.
    /// </summary>
    public override string GetText()
    {
        string value = string.Empty;
        if (m_vectorLayer != null)
        {
            foreach (ContainerSegment item in m_vectorLayer.GetTrailingChildren())
            {
                if (item is NamedRecord)
                {
                    value = ((NamedRecord)item).GetLabel();
                    break;
                }
            }
        }
        return value;
    }
    /// <summary>
    /// The stored label gets a trailing '\0' that GetText does not strip, so a value read back
    /// after SetText keeps that character.
    /// </summary>
    public override void SetText(string value)
    {
        if (m_vectorLayer != null)
        {
            foreach (ContainerSegment item in m_vectorLayer.GetTrailingChildren())
            {
                if (item is NamedRecord)
                {
                    ((NamedRecord)item).SetLabel(value + '\0');
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Returns the block record's transform array itself; SetWrkData writes positions 4 and 5 of it
    /// directly.
    /// </summary>
    internal double[] GetPixelData()
    {
        if (m_vectorLayer != null) return m_vectorLayer.GetTransform();
        return null;
    }
    internal void SetPixelData(double[] value)
    {
        if (m_vectorLayer != null) m_vectorLayer.SetTransform(value);
    }
    #endregion
    /// <summary>
    /// Vertical alignment defaults to Near; an alignment number parsed from the text selects Center
    /// for 2 and Far for 1, and any other number keeps Near.
    /// </summary>
    internal override TextFormat3 CreateSurface()
    {
        string findString = GetData();
        TextFormat3 aLayer = new TextFormat3();
        aLayer.SetVerticalAlignment(AlignmentKind4.Near);
        int start = findString.IndexOf(ResourceStrings2.GetString(-923777508), 0, StringComparison.Ordinal);
        if (start == -1) return aLayer;
        else
        {
            // The number starts 14 characters after the tag; int.Parse throws if the text between
            // there and the end token is not an integer.
            int end = findString.IndexOf(ResourceStrings2.GetString(-923309299), start + 14, StringComparison.Ordinal);
            if (end != -1)
            {
                int type = int.Parse(findString.Substring(start + 14, end - start - 14).Trim());
                if (type == 2) aLayer.SetVerticalAlignment(AlignmentKind4.Center);
                else if (type == 1) aLayer.SetVerticalAlignment(AlignmentKind4.Far);
            }
        }
        return aLayer;

    }
    internal CompositeRecord GetPsdDocument()
    {
        return m_tempVectorMask;
    }
    internal SettingsReader GetDocumentInfo()
    {
        return m_documentInfo;
    }
    public bool HasChanged()
    {
        return m_changeAngle;
    }
    #region OVERRIDED



    /// <summary>
    /// Proceeds only when the root owner mode is Default and the license state is Licensed, or when
    /// the mode is Trial; any other case throws a LicenseException.
    /// </summary>
    public override void PrepareVectoreImage(string strShapeData, Point location, float angle, Color color)
    {
        ByteFlags mode = HierarchyHelper.GetRootOwner((CadRasterImage2)GetReader());
        if (mode != ByteFlags.Default || XmlNameMapper.GetLicenseState() != CompressionType4.Licensed)
        {
            if (mode != ByteFlags.Trial)
                throw new System.ComponentModel.LicenseException(typeof(PsdRasterImage), this, ResourceStrings2.GetString(-923782456));
        }
        SetWrkData(strShapeData, location, angle, color);
    }
    private void SetWrkData(string strShapeData, Point location, float angle, Color color)
    {
        // colorChanged compares against the colour still stored in the text, so it must be
        // computed before ApplyColorTag rewrites it.
        bool samePosition = location.Y == GetReader().GetTop() && location.X == GetReader().GetLeft();
        bool colorChanged = GetColor() != color;

        if (!samePosition)
        {
            // The current DpiY and DpiX act as height and width here, so moving the layer keeps
            // its size; for example, top 10 and DpiY 40 moved to Y 100 gives bottom 140.
            int height = GetReader().GetDpiY();
            int width = GetReader().GetDpiX();
            GetReader().SetTop(location.Y);
            GetReader().SetLeft(location.X);
            GetReader().SetBottom(GetReader().GetTop() + height);
            GetReader().SetRight(GetReader().GetLeft() + width);
            if (m_vectorLayer != null)
            {
                // Keeps the transform's translation at positions 4 and 5 in line with the new left
                // and top.
                m_vectorLayer.GetTransform()[4] = Convert.ToDouble(GetReader().GetLeft());
                m_vectorLayer.GetTransform()[5] = Convert.ToDouble(GetReader().GetTop());
            }
        }

        ImageSource baseLayer = null;
        // Checks that the layer set exists and that some layer has positive DpiX and DpiY: layer 0
        // if it qualifies, else the first later one that does; otherwise it throws.
        if (GetTileSource().GetLayers().Length != 0)
        {
            baseLayer = GetTileSource().GetLayers()[0];
            if (baseLayer.GetDpiX() <= 0 || baseLayer.GetDpiY() <= 0)
            {
                for (int i = 1; i < GetTileSource().GetLayers().Length; i++)
                {
                    if (GetTileSource().GetLayers()[i].GetDpiX() > 0 && GetTileSource().GetLayers()[i].GetDpiY() > 0)
                    {
                        baseLayer = GetTileSource().GetLayers()[i];
                        break;
                    }
                }
            }
            if (baseLayer.GetDpiX() <= 0 || baseLayer.GetDpiY() <= 0)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923777033));
            }
        }
        else
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923777058));
        }

        // The order here matters: the repository layer is cached first, then the text is fetched,
        // its string literal and colour are replaced, sizes are set, and only then is the text
        // written back by SetData.
        GetRepositoryLayer();
        WriteAlignedText(strShapeData.Replace(ResourceStrings2.GetString(-923330462), string.Empty));
        string sText = PrepareData();
        SetPsdStrCode(ref sText, strShapeData);
        ApplyColorTag(ref sText, color);

        // A difference of 0.1 or less counts as unchanged, which avoids resizing every item on
        // float rounding.
        m_changeAngle = System.Math.Abs(GetFont().GetSize() - angle) > 0.1;

        GetPsdDocument().Header().GetEngineData().GetEngineDict().GetEditor().GetStyle().SetWidth(angle);
        GetPsdDocument().Header().GetEngineData().GetResources().GetAt(0).GetSheet().GetStyle().SetWidth(angle);

        if (m_vectorObjectLayer != null)
        {
            SetRepositoryLayer(strShapeData, angle, color);
        }
        UpdateFont(ref sText, m_changeAngle, angle);
        SetData(sText);

        DrawableObject drawable = (DrawableObject)GetReader();
        string wrkData = strShapeData;
        // Shares strShapeData out among the existing items: each takes as many characters as its
        // current name length (1 if the name is empty), capped by what is left. For example, names
        // of lengths 3 and 5 with "abcdefgh" give "abc" and "defgh".
        INamedValue4[] repositoryLayers = drawable.GetCollection().GetItems();
        for (int pos = 0; pos < repositoryLayers.Length; pos++)
        {
            INamedValue4 al = repositoryLayers[pos];
            if (colorChanged)
            {
                al.GetValue().SetForeColor(color);
            }
            if (m_changeAngle)
            {
                al.GetValue().SetWidth(angle);
            }
            if (wrkData.Length > 0)
            {
                int len;
                if (al.GetName().Length == 0) len = 1;
                else if (al.GetName().Length < wrkData.Length) len = al.GetName().Length;
                else len = wrkData.Length;
                string wrkSource = wrkData.Substring(0, len);
                // If the marker string occurs inside the taken piece but not at its end, the piece
                // is cut to end just after the marker's first character, so each item ends at a
                // marker.
                if (wrkSource.Contains(ResourceStrings2.GetString(-923330462)) && !wrkSource.EndsWith(ResourceStrings2.GetString(-923330462)))
                {
                    len = wrkSource.IndexOf(ResourceStrings2.GetString(-923330462), System.StringComparison.Ordinal) + 1;
                    wrkSource = wrkData.Substring(0, len);
                }
                al.SetName(wrkSource);
                wrkData = wrkData.Substring(len, wrkData.Length - len);
            }
            //clear not used layers
            else
            {
                // Once the text runs out, every item from pos onward is removed by repeatedly
                // removing at pos; an empty strShapeData therefore clears the whole collection.
                int recordsToProcess = repositoryLayers.Length - pos;
                for (int i = 0; i < recordsToProcess; i++)
                {
                    drawable.GetCollection().RemoveAt(pos);
                }
                break;

            }
            // Text left over after the last item either becomes new items built by LayerFactory2,
            // when it contains the marker, or is appended to the last item's name.
            if (pos == repositoryLayers.Length - 1 && wrkData.Length > 0)
            {
                if (wrkData.Contains(ResourceStrings2.GetString(-923330462)))
                {
                    // New items copy the colour and width passed in, plus the layer, name and
                    // options of the last existing item.
                    foreach (INamedValue4 layer1 in LayerFactory2.Create(wrkData))
                    {
                        layer1.GetValue().SetForeColor(color);
                        layer1.GetValue().SetWidth(angle);
                        ((ISized)layer1.GetValue()).SetLayer(al.GetValue().GetLayer());
                        ((ISized)layer1.GetValue()).SetName(al.GetValue().GetName());
                        ((ISized)layer1.GetValue()).SetOptions(al.GetValue().GetOptions());
                        drawable.GetCollection().Add(layer1);
                    }
                }
                else al.SetName(al.GetName() + wrkData);
                wrkData = string.Empty;
            }
        }
        SetText(strShapeData);
        drawable.GetCollection().Refresh();
    }


    /// <summary>
    /// Replaces the colour value inside the tag with the four channel strings in A, R, G, B order
    /// and returns them; it returns empty when the tag is absent.
    /// </summary>
    public string ApplyColorTag(ref string sText, Color color)
    {
        // let's get color tag tet
        int pos1 = sText.IndexOf(ResourceStrings2.GetString(-923777523), StringComparison.Ordinal);
        if (pos1 != -1)
        {
            int pos2 = sText.IndexOf(ResourceStrings2.GetString(-923276259), pos1, StringComparison.Ordinal);
            int pos3 = sText.IndexOf(ResourceStrings2.GetString(-923330056), pos1, StringComparison.Ordinal);

            // Removes the characters from pos2+2 through pos3-2; for example, with pos2 10 and
            // pos3 30 it removes 17 characters at indices 12 to 28, leaving pos3-1 and pos3 in
            // place.
            sText = sText.Remove(pos2 + 2, pos3 - pos2 - 3);
            string strTColor = string.Concat(GetHexRepresentation(color.A), GetHexRepresentation(color.R), GetHexRepresentation(color.G), GetHexRepresentation(color.B));
            sText = sText.Insert(pos2 + 2, strTColor);
            return strTColor;
        }
        return string.Empty;
    }
    /// <summary>
    /// Renders the drawable, applies the same license rule as PrepareVectoreImage, and sizes the
    /// layer bounds to the rendered canvas.
    /// </summary>
    internal void InsertLayer(bool bSetCenter)
    {
        DrawableObject drawable = (DrawableObject)GetReader();
        RasterCanvas currentLayerData = null;
        try
        {
            TextBlockRenderer renderer = new TextBlockRenderer(drawable);
            currentLayerData = renderer.Render(true);
            ByteFlags mode = HierarchyHelper.GetRootOwner((CadRasterImage2)currentLayerData);
            if (mode != ByteFlags.Default || XmlNameMapper.GetLicenseState() != CompressionType4.Licensed)
            {
                if (mode != ByteFlags.Trial)
                {
                    throw new System.ComponentModel.LicenseException(typeof(TextLayer), this, ResourceStrings2.GetString(-923782456));
                }
            }

            // With centring requested, Far moves left by the full width difference and Center by
            // half of it, using integer division; for example, 200 and 150 wide with Center moves
            // left by 25.
            if ((drawable.GetEngine() != null) && (bSetCenter))
            {
                if (drawable.GetEngine().GetVerticalAlignment() == AlignmentKind4.Far)
                {
                    ImageSource reader = GetReader();
                    reader.SetLeft(reader.GetLeft() + (drawable.GetDpiX() - currentLayerData.GetDpiX()));
                }
                else if (drawable.GetEngine().GetVerticalAlignment() == AlignmentKind4.Center)
                {
                    ImageSource reader = GetReader();
                    reader.SetLeft(reader.GetLeft() + (drawable.GetDpiX() - currentLayerData.GetDpiX()) / 2);
                }
            }

            GetReader().SetBottom(GetReader().GetTop() + currentLayerData.GetDpiY());
            GetReader().SetRight(GetReader().GetLeft() + currentLayerData.GetDpiX());

            PixelBlender.ChannelCompositor compositor = new PixelBlender.ChannelCompositor(currentLayerData, GetReader());
            if (currentLayerData.GetBounds().IsVisible)
            {
                currentLayerData.Draw(currentLayerData.GetBounds(), compositor);
            }

            drawable.SetContents(currentLayerData);
            GetReader().SetCacheEnabled(true);

        }
        catch (System.Exception)
        {
            // we have got not full data to create vectore layer 
            if (currentLayerData != null)
            {
                drawable.SetContents(null);
                currentLayerData.Dispose();
            }
            throw;
        }
    }
    /// <summary>
    /// Stores the serialised document in every binary chunk and reparses it, which replaces
    /// m_tempVectorMask and m_documentInfo with fresh objects.
    /// </summary>
    internal void UpdateDocument(CompositeRecord document)
    {
        if (m_vectorLayer != null)
        {
            for (int i = 0; i < m_vectorLayer.GetTrailingChildren().Length; i++)
            {
                if (m_vectorLayer.GetTrailingChildren()[i] is BinaryChunk)
                {
                    byte[] sourceArray = document.Serialize();
                    ((BinaryChunk)m_vectorLayer.GetTrailingChildren()[i]).SetData(sourceArray);
                    LoadDocument(sourceArray);
                }
            }
        }
    }
    /// <summary>
    /// Writes trimRect into the fill entry at the block record's tag index, and stores the
    /// re-encoded payload only when the index is within the list and the write succeeds.
    /// </summary>
    internal void ApplyMetadataFilter(RectangleF trimRect, float precision)
    {
        GetRepositoryLayer();
        if (m_vectorObjectLayer == null)
        {
            return;
        }
        Dictionary<string, object> dictionaryExt = m_vectorObjectLayer.LoadDictionary();
        DocumentNode vectoreInfo = PsdLayerData.CreateReader(dictionaryExt);
        int index = m_vectorLayer.FindIndexByTag();
        List<object> fillLayer = DictionaryPathAccessor.GetList(dictionaryExt, vectoreInfo.GetAuthor());
        if (fillLayer != null)
        {
            if (index < fillLayer.Count && PsdLayerFactory2.TryWriteLayerBounds((Dictionary<string, object>)fillLayer[index], trimRect, vectoreInfo, precision))
            {
                string desc = m_vectorObjectLayer.DecodeJson(dictionaryExt);
                m_vectorObjectLayer.SetPayloadText(desc);
            }
        }
    }

    #endregion
    #region HELPERS
    /// <summary>
    /// Scales a 0..255 channel to 0..1, formats it with the resource format, turns commas into
    /// dots, and drops a leading '0' for any nonzero value, so zero keeps its leading digit.
    /// </summary>
    string GetHexRepresentation(int value)
    {
        var w = value / 255.0f;
        string strColor = w.ToString(ResourceStrings2.GetString(-923413158)).Replace(',', '.');
        if (strColor[0] == '0')
        {
            if (value != 0)
            {
                strColor = strColor.Remove(0, 1);
            }
        }
        return strColor + ResourceStrings2.GetString(-923334665);
    }

    void SetRepositoryLayer(string value, double angle, Color color)
    {
        m_vectorObjectLayer.UpdateTextStyle(m_vectorLayer.FindIndexByTag(), value, angle, color);
    }

    /// <summary>
    /// Walks the encoded bytes as pairs; an odd trailing byte is dropped because the loop needs
    /// i+1. Each first byte is copied, then 0x5C is added for the pairs 00 28 and 06 28, and for 00
    /// 2F unless bCache is set.
    /// </summary>
    internal static byte[] EncodeStringLiteral(string strCode, bool bCache)
    {
        byte[] sourceArray = s_literalEncoding.GetBytes(strCode);
        List<byte> lstByte = new List<byte>();
        int sArrayLen = sourceArray.Length;
        for (int i = 0; i < sArrayLen - 1; i = i + 2)
        {
            lstByte.Add(sourceArray[i]);
            if ((sourceArray[i] == 0x00 && sourceArray[i + 1] == 0x28))
            {
                lstByte.Add(0x5C);
            }
            if ((sourceArray[i] == 0x06 && sourceArray[i + 1] == 0x28))
            {
                lstByte.Add(0x5C);
            }
            //special char '/'
            if ((sourceArray[i] == 0x00 && sourceArray[i + 1] == 0x2F && !bCache))
            {
                lstByte.Add(0x5C);
            }
            // EncodeBinPsd may insert 0x5C before the byte just added or before the second byte;
            // for example, pair 00 29 becomes 00 5C 29.
            EncodeBinPsd(sourceArray[i], sourceArray[i + 1], lstByte);
            lstByte.Add(sourceArray[i + 1]);
        }
        return lstByte.ToArray();
    }

    static void EncodeBinPsd(byte b1, byte b2, List<byte> bytes)
    {
        // When the first byte is 0x5C, it is the last byte in the list here, so the swap places a
        // 0x5C before it and yields 5C 5C.
        if (b1 == 0x5C)
        {
            var t = bytes[bytes.Count - 1];
            bytes.RemoveAt(bytes.Count - 1);
            bytes.Add(0x5C);
            bytes.Add(t);
        }

        if (b2 == 0x5C || b2 == 0x29)
        {
            bytes.Add(0x5C);
        }
    }
    string PrepareData()
    {
        string data;

        if (m_initWrkFlag)
        {
            byte[] sourceValue = m_tempVectorMask.Serialize();
            data = s_uniCode.GetString(sourceValue, 0, sourceValue.Length);
        }
        else
        {
            data = GetData();
        }

        return data;
    }
    /// <summary>
    /// The section replaced runs from 3 characters after the second marker to 3 characters before
    /// the third, inclusive; for example, skip 50 and ns 60 remove 11 characters before the encoded
    /// literal is inserted.
    /// </summary>
    void SetPsdStrCode(ref string sResult, string sSource)
    {
        int pos = sResult.IndexOf(ResourceStrings2.GetString(-923777089), StringComparison.Ordinal);
        int skip = sResult.IndexOf(ResourceStrings2.GetString(-923333573), pos, StringComparison.Ordinal) + 3;
        int ns = sResult.IndexOf(ResourceStrings2.GetString(-923333629), skip + 1, StringComparison.Ordinal) - 3;
        byte[] psdBinCode = EncodeStringLiteral(sSource, false);
        string gstr = s_uniCode.GetString(psdBinCode, 0, psdBinCode.Length);
        sResult = sResult.Remove(skip, ns - skip + 1);
        sResult = sResult.Insert(skip, gstr);
    }

    /// <summary>
    /// Caches only the first PsdLayerData resource and leaves the field unchanged when the tile
    /// source or its resources are null.
    /// </summary>
    void GetRepositoryLayer()
    {
        if (GetTileSource() == null || GetTileSource().GetImageResources() == null) return;
        foreach (ChunkDescriptor layer in GetTileSource().GetImageResources())
        {
            if (layer is PsdLayerData)
            {
                m_vectorObjectLayer = (PsdLayerData)layer;
                break;
            }

        }
    }
    /// <summary>
    /// The loop does not stop at the first binary chunk, so the last one's bytes are used; a
    /// missing block record or empty data throws PsdImageException.
    /// </summary>
    string GetData()
    {
        string data = string.Empty;
        if (m_vectorLayer != null)
        {
            foreach (ContainerSegment item in m_vectorLayer.GetTrailingChildren())
            {
                if (item is BinaryChunk)
                {
                    byte[] sourceValue = ((BinaryChunk)item).GetData();
                    data = s_uniCode.GetString(sourceValue, 0, sourceValue.Length);
                }
            }
        }
        if (String.IsNullOrEmpty(data))
        {
            //we have got not full data to create vectore layer 
            throw new PsdImageException(ResourceStrings2.GetString(-923777149));
        }
        return data;
    }

    void PostPatch(IModeProvider mode)
    {
        System.Threading.Thread.Sleep(500);
    }
    /// <summary>
    /// Five values in CMYK mode: the first is alpha, and each RGB channel is (255-x)*(255-k)/255,
    /// with k as the fifth value. Four values are read as A, R, G, B; any other count throws.
    /// </summary>
    Color GetColor(string[] pixelData)
    {
        ColorModes colorMode = (GetReader().GetOwner() as PsdImage2).GetColorMode();
        if (pixelData.Length == 5 && colorMode == ColorModes.Cmyk)
        {
            int cr = GetPixelData(pixelData[0]);
            int cg = GetPixelData(pixelData[1]);
            int cb = GetPixelData(pixelData[2]);
            int cc = GetPixelData(pixelData[3]);
            int cm = GetPixelData(pixelData[4]);
            return Color.FromArgb(cr, (255 - cg) * (255 - cm) / 255, (255 - cb) * (255 - cm) / 255, (255 - cc) * (255 - cm) / 255);
        }
        if (pixelData.Length == 4)
        {
            int a = GetPixelData(pixelData[0]);
            int r1 = GetPixelData(pixelData[1]);
            int g1 = GetPixelData(pixelData[2]);
            int b1 = GetPixelData(pixelData[3]);
            return Color.FromArgb(a, r1, g1, b1);
        }
        throw new PsdImageException(ResourceStrings2.GetString(-923777230));
    }
    /// <summary>
    /// Scales a 0..1 value by 255 and truncates it, so 0.5 gives 127; a value that starts with '.'
    /// first gets a resource-string prefix so that it parses.
    /// </summary>
    int GetPixelData(string tSource)
    {
        string value = tSource;
        //If format is number without 0
        if (value[0] == '.')
        {
            value = value.Insert(0, ResourceStrings2.GetString(-923332216));
        }
        return (int)(Single.Parse(value, System.Globalization.CultureInfo.InvariantCulture) * 255);
    }

    void SetData(string value)
    {
        SetData(s_uniCode.GetBytes(value));
    }
    /// <summary>
    /// Writes the same bytes into every binary chunk of the block record.
    /// </summary>
    void SetData(byte[] value)
    {
        if (m_vectorLayer != null)
        {
            foreach (ContainerSegment item in m_vectorLayer.GetTrailingChildren())
            {
                if (item is BinaryChunk)
                    ((BinaryChunk)item).SetData(value);
            }
        }
    }
    void PrepareVectoreImage()
    {
        if (m_vectorLayer != null)
        {
            foreach (ContainerSegment item in m_vectorLayer.GetTrailingChildren())
            {
                if (item is BinaryChunk)
                {
                    byte[] sourceArray = ((BinaryChunk)item).GetData();
                    LoadDocument(sourceArray);
                    // Any change to the parsed document makes PrepareData reserialise it; the
                    // handler is attached only here, not after later reloads.
                    m_tempVectorMask.AddHandler((sender, e) =>
                    {
                        m_initWrkFlag = true;
                    });
                }
            }
        }
    }
    /// <summary>
    /// Both wrappers are built over the same parsed dictionary, and the style is then read from the
    /// document's engine data.
    /// </summary>
    void LoadDocument(byte[] data)
    {
        DictionaryPathAccessor accessor = new DictionaryPathAccessor(new ByteReader2(data));
        Dictionary<string, object> dictionary = (Dictionary<string, object>)accessor.ReadValue();
        m_tempVectorMask = new CompositeRecord(dictionary);
        m_documentInfo = new SettingsReader(dictionary);
        ReadStyle(m_tempVectorMask.Header().GetEngineData());
    }
    #endregion
}
