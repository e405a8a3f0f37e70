/*
 * Represents an EMF metafile as an EmfCacheData object, which holds the header and is built either
 * blank by the sized constructor or by EmfCacher. The record list lives in the base Blocks
 * property. CacheData parses the records from DataStreamContainer once, and several operations
 * call it first. Width, Height and the two clip methods work only on the header. Resize changes
 * both the header and the records. Rendering goes through EmfPartialArgb32PixelLoader and requires
 * EmfIncreaseSizeOptions. Saving writes the whole object through EmfWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

internal sealed class EmfImage : ImageBase
{
    /// <summary>
    /// Holds the header that Width, Height and the clip methods read and change. GetCanvas and
    /// SetCanvas expose and replace it directly.
    /// </summary>
    private EmfCacheData m_cache;

    /// <summary>
    /// Blocks-loaded flag. It is set by the Blocks setter or after a successful parse, and it stops
    /// CacheData from parsing the records again.
    /// </summary>
    private bool isCached;

    private LoadOptions thumbnail;

    public EmfImage()
    {
        isCached = false;
    }

    /// <summary>
    /// Builds an empty metafile whose frame is given in hundredths of a millimetre and is
    /// inclusive. For example, trackWidth 5 gives a frame from 0 to 499. A 1×1 device size in
    /// millimetres and a 1×1 reference size in pixels go into the pixel-frame calculation, and the
    /// same sizes are stored in the header.
    /// </summary>
    public EmfImage(int trackWidth, int trackHeight)
    {
        isCached = false;

        EmfHeader header = new EmfHeader();
        Rectangle bounds = new Rectangle(0, 0, trackWidth * 100 - 1, trackHeight * 100 - 1);
        Size deviceSizeInMilimeters = new Size(1, 1);
        Size referenceDeviceSizeInPixels = new Size(1, 1);
        header.SetFrameInUnitsOfPixels(EmfHeaderHelper.GetFrameSizeInPixel(bounds, deviceSizeInMilimeters, referenceDeviceSizeInPixels));
        header.SetFrameInUnitsOf100thMillimeters(bounds);
        header.SetDeviceSizeInMillimeters(deviceSizeInMilimeters);
        header.SetReferenceDeviceSizeInPixels(referenceDeviceSizeInPixels);
        header.SetSign(EmfSignature.Emf);
        m_cache = new EmfCacheData();
        m_cache.SetHeader(header);
    }

    public EmfCacheData GetCanvas()
    {
        return m_cache;
    }

    public void SetCanvas(EmfCacheData cache)
    {
        m_cache = cache;
    }

    public override bool IsCached
    {
        get
        {
            return isCached;
        }
    }

    public override ResourceList Blocks
    {
        get
        {
            return base.Blocks;
        }
        // Assigning records counts as caching, so a later CacheData keeps these records and does
        // not replace them with parsed ones.
        set
        {
            isCached = true;
            base.Blocks = value;
        }
    }

    public override ImageFormat RawFormat
    {
        get { return ImageFormat.Emf; }
    }

    public override int Width
    {
        get
        {
            // int.MinValue is returned when there is no canvas or no header, so callers can tell a
            // missing size apart from a real one.
            int width = int.MinValue;
            if (GetCanvas() != null && GetCanvas().Header != null)
                width = (int)EmfHeaderHelper.GetPixelBounds(GetCanvas().Header).Width;
            return width;
        }
    }

    public override int Height
    {
        get
        {
            int height = int.MinValue;
            if (GetCanvas() != null && GetCanvas().Header != null)
                height = (int)EmfHeaderHelper.GetPixelBounds(GetCanvas().Header).Height;
            return height;
        }
    }

    internal LoadOptions GetThumbnail()
    {
        return thumbnail;
    }

    internal void SetThumbnail(LoadOptions options)
    {
        thumbnail = options;
    }

    public override void CacheData()
    {
        CacheDataWithOptions(false);
    }

    /// <summary>
    /// The parse runs only while the flag is false. If CreateCachedData throws, the flag stays
    /// false and the next call tries again. The force value is only handed on to EmfCacher.
    /// </summary>
    internal void CacheDataWithOptions(bool force)
    {
        VerifyNotDisposed();

        if (!isCached)
        {
            new EmfCacher(DataStreamContainer, force).CreateCachedData(this);
            isCached = true;
        }
    }

    /// <summary>
    /// Collects distinct font family names in first-seen order. They come from the fonts of
    /// ExtTextOut records and from EMF+ font objects nested in plus-record containers. A container
    /// with null Records is skipped.
    /// </summary>
    public override string[] GetResourceNames()
    {
        if (!IsCached)
            CacheData();

        List<string> list = new List<string>();
        foreach (ImageResource record in Blocks)
        {
            string str;
            if (record is EmfRecordExtTextOut)
            {
                EmfRecordExtTextOut exttextout = (EmfRecordExtTextOut)record;
                str = exttextout.Font.FontName;
                if (!list.Contains(str))
                    list.Add(str);
            }
            else if (record is EmfPlusRecordContainer)
            {
                EmfPlusRecord[] plusRecords = ((EmfPlusRecordContainer)record).Records;
                if (plusRecords == null)
                    continue;

                foreach (EmfPlusRecord plusRecord in plusRecords)
                {
                    if (plusRecord is EmfPlusObjectRecord)
                    {
                        EmfPlusObject plusObject = ((EmfPlusObjectRecord)plusRecord).ObjectData;
                        if (plusObject is EmfPlusFont)
                        {
                            string fontName = ((EmfPlusFont)plusObject).FamilyName;
                            if (!list.Contains(fontName))
                                list.Add(fontName);
                        }
                    }
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Crops the header's bounds; the drawing records are left as they are. The boolean tells Crop
    /// to keep the inside rather than the outside.
    /// </summary>
    public override void ClipInside(Rectangle bounds)
    {
        VerifyNotDisposed();

        EmfHeaderHelper.Crop(m_cache.Header, bounds, true);
    }

    public override void ClipOutside(Rectangle bounds)
    {
        VerifyNotDisposed();

        EmfHeaderHelper.Crop(m_cache.Header, bounds, false);
    }

    /// <summary>
    /// Width and Height are read before the clip, because both come from the header that the clip
    /// may change.
    /// </summary>
    public override void Resize(int widthInPixels, int heightInPixels, InterpolationMode2 mode)
    {
        int oldWidth = Width;
        int oldHeight = Height;
        ClipOutside(new Rectangle(0, 0, widthInPixels, heightInPixels));

        CacheData();
        // With only one block there are no drawing records to scale, so only the header crop
        // applies.
        if (Blocks.Count > 1)
        {
            // Example: an old width of 200 and a new width of 100 give a scale of 0.5. A frame
            // left of 40 then gives cutLeft = 40 − 20 = 20, which shifts the scaled content back.
            double horizontalScale = (double)widthInPixels / (double)oldWidth;
            double verticalScale = (double)heightInPixels / (double)oldHeight;

            Rectangle cropBounds = m_cache.Header.GetFrameInUnitsOfPixels();
            int cutLeft = cropBounds.Left - (int)(cropBounds.Left * horizontalScale);
            int cutTop = cropBounds.Top - (int)(cropBounds.Top * verticalScale);

            EmfRecordModifyWorldTransform newTransform = new EmfRecordModifyWorldTransform();
            newTransform.SetRecordType(EmfType.EmrModifyWorldTransform);
            newTransform.SetMode(EmfModifyWorldTransformMode.LeftMultiply);
            newTransform.SetXForm(new EmfXForm((float)horizontalScale, 0, 0, (float)verticalScale, cutLeft, cutTop));

            // The same record instance is inserted at every position below.
            EmfRecordModifyWorldTransform transform = newTransform;

            int index = 0;
            while (index < Blocks.Count)
            {
                EmfBaseRecord record = (EmfBaseRecord)Blocks[index];
                // A SetWorldTransform record replaces the current transform, so the scaling is
                // inserted again right after each one. On the next pass, index lands on the
                // inserted record, which is not a SetWorldTransform, so the loop moves on.
                if (record.GetRecordType() == EmfType.EmrSetWorldTransform)
                    Blocks.Insert(index + 1, transform);

                index += 1;
            }

            // Position 1 puts the scaling right after the first record. This makes it apply from
            // the start of the drawing.
            Blocks.Insert(1, transform);
        }
    }

    public override void Resize(int widthInPixels, int heightInPixels, BrushStyle options)
    {
        throw new NotImplementedException(StringTable.GetString(-933975710));
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        throw new NotImplementedException(StringTable.GetString(-933975710));
    }

    public override void ConvertPalette(IColorPalette newColorPalette, bool checkAplication)
    {
        throw new NotImplementedException(StringTable.GetString(-933975733));
    }

    /// <summary>
    /// Takes exactly three arguments: a Color, then dx and dy, which may be anything
    /// Convert.ToInt32 accepts (for example "4" or 2.6, which gives 3). A wrong count, a failed
    /// cast or a failed conversion falls back to the base implementation.
    /// </summary>
    public override ParentFrame CreateFromArguments(object[] oldArgs)
    {
        if (oldArgs.Length != 3)
        {
            return base.CreateFromArguments(oldArgs);
        }

        Color color;
        try
        {
            color = (Color)oldArgs[0];
        }
        catch
        {
            return base.CreateFromArguments(oldArgs);
        }

        int dx;
        try
        {
            dx = Convert.ToInt32(oldArgs[1]);
        }
        catch (Exception)
        {
            return base.CreateFromArguments(oldArgs);
        }

        int dy;
        try
        {
            dy = Convert.ToInt32(oldArgs[2]);
        }
        catch (Exception)
        {
            return base.CreateFromArguments(oldArgs);
        }

        EmfIncreaseSizeOptions options = new EmfIncreaseSizeOptions();
        options.Color = color;
        options.DeltaX = dx;
        options.DeltaY = dy;
        return options;
    }

    internal override ImageProcessor CreateFilter(RenderRequest settings)
    {
        // Only EmfIncreaseSizeOptions are accepted, because the pixel loader needs its color and
        // delta values.
        EmfIncreaseSizeOptions exportOptions = (settings as EmfIncreaseSizeOptions);
        if (exportOptions == null)
        {
            throw new ArgumentException(StringTable.GetString(-933975771));
        }

        ImageProcessor loader = EmfPartialArgb32PixelLoader.CreateInstance(this, DataStreamContainer, EmfLoadMode.Default, exportOptions);
        return loader;
    }

    internal override RenderResult RenderRegion(ParentFrame frame, LoadOptions2 loadOptions, Rectangle zone)
    {
        // Same options rule as CreateFilter, but the options come from the frame.
        EmfIncreaseSizeOptions exportOptions = (frame.GetOptions() as EmfIncreaseSizeOptions);
        if (exportOptions == null)
        {
            throw new ArgumentException(StringTable.GetString(-933975771));
        }

        EmfPartialArgb32PixelLoader loader = new EmfPartialArgb32PixelLoader(this, loadOptions);
        RenderResult result = loader.Render(exportOptions, zone);
        return result;
    }

    protected override void SaveData(Stream stream)
    {
        // target is either the caller's stream or a temporary file. The finally block uses the
        // reference comparison to know which one it must dispose.
        Stream target = stream;
        string tempFileName = string.Empty;
        try
        {
            // When a progress handler is present, the EMF is first written to a temporary file and
            // then copied into the caller's stream.
            bool useTempFile = ProgressHandler != null;
            if (useTempFile)
            {
                tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                target = new FileStream(tempFileName, FileMode.Create);
            }

            using (StreamContainer container = new StreamContainer(target))
            {
                EmfWriter writer = new EmfWriter(container);
                writer.Write(this);
            }

            if (useTempFile)
            {
                // The temporary file is rewound so that the copy starts from its first byte.
                target.Position = 0L;
                StreamCopier.Copy(target, stream, StringTable.GetString(-933973227));
            }
        }
        finally
        {
            // Cleanup errors are swallowed, so a failed delete never hides the result of the save.
            // The caller's stream is not disposed here.
            try
            {
                if (!ReferenceEquals(target, stream))
                {
                    target.Dispose();
                    File.Delete(tempFileName);
                }
            }
            catch
            {
            }
        }
    }
}
