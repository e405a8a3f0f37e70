/*
 * Composites a single color into an integer pixel grid through a byte mask, writes fixed-layout
 * binary records, and keeps a font catalog cached in a file under the local application data
 * folder. The two public block methods turn a rectangle into matching start offsets in the target
 * pixels and the mask, then walk both buffers row by row. The font cache records at construction
 * whether its file exists and reuses that file only while its saved timestamp equals the font
 * folder's current last-write time; otherwise it rescans the folder and rewrites the file.
 */
using System;

internal sealed class TileDecoder
{
    public TileDecoder()
    {
    }
    
    /// <summary>
    /// Both buffers are indexed from the same bounds corner, so mask byte (x, y) lines up with
    /// pixel (x, y); the result is always true.
    /// </summary>
    public static bool DecodeBlock(Bitmap3 target, PixelSource source, BoundsValue bounds, Channel channel)
    {
        int x = bounds.X;
        int y = bounds.Y;
        TileDecoder.BlendWithMask(target.GetPixels(), target.GetOffset(x, y), ((PixelBuffer2)target).GetStride(), source.GetData(), source.GetOffset(x, y), source.GetStride(), channel, bounds.GetWidth(), bounds.GetHeight());
        return true;
    }
    
    public static bool EncodeBlock(Bitmap3 target, PixelSource source, BoundsValue bounds, Channel channel)
    {
        int x = bounds.X;
        int y = bounds.Y;
        TileDecoder.FillWithMask(target.GetPixels(), target.GetOffset(x, y), ((PixelBuffer2)target).GetStride(), source.GetData(), source.GetOffset(x, y), source.GetStride(), channel, bounds.GetWidth(), bounds.GetHeight());
        return true;
    }
    
    private static void BlendWithMask(int[] pixels, int pixelOffset, int pixelStride, byte[] mask, int maskOffset, int maskStride, Channel channel, int width, int height)
    {
        int color = ArithmeticHelper.ToPixel(channel.GetColor());
        // After a row, the index jumps the unused rest of the stride, e.g. stride 100 and width 30
        // give a gap of 70, landing on the next row's first column.
        int pixelGap = pixelStride - width;
        int maskGap = maskStride - width;
        int pixelIndex = pixelOffset;
        int maskIndex = maskOffset;
        do {
            int column = width;
            do {
                // Each mask byte is the blend weight for the pixel at the same position.
                int alpha = mask[maskIndex++];
                pixels[pixelIndex] = ArithmeticHelper.Blend(color, pixels[pixelIndex], alpha);
                pixelIndex++;
            } while (--column != 0);
            pixelIndex += pixelGap;
            maskIndex += maskGap;
        } while (--height != 0);
    }
    
    private static void FillWithMask(int[] pixels, int pixelOffset, int pixelStride, byte[] mask, int maskOffset, int maskStride, Channel channel, int width, int height)
    {
        int color = ArithmeticHelper.ToPixel(channel.GetColor());
        int pixelGap = pixelStride - width;
        int maskGap = maskStride - width;
        int pixelIndex = pixelOffset;
        int maskIndex = maskOffset;
        do {
            int column = width;
            do {
                int alpha = mask[maskIndex++];
                int value = color;
                // Fully opaque mask bytes keep the color unchanged; any other value scales it by
                // alpha + 1, so alpha 0 passes a factor of 1 and alpha 254 passes 255.
                if (alpha != 255) {
                    value = (int)ArithmeticHelper.Scale((uint)value, (uint)(alpha + 1));
                }
                // Unlike the blend path, the existing pixel is overwritten rather than mixed with
                // the color.
                pixels[pixelIndex] = value;
                pixelIndex++;
            } while (--column != 0);
            pixelIndex += pixelGap;
            maskIndex += maskGap;
        } while (--height != 0);
    }
}

[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple=false)]
internal sealed class FieldOrPropertyAttribute : System.Attribute
{
    public FieldOrPropertyAttribute()
    {
    }
}

internal sealed class StateDeserializer : HeaderReaderBase
{
    public StateDeserializer()
    {
    }
    
    /// <summary>
    /// The caller's state is replaced through the ref parameter by a wrapper that carries the
    /// palette read from the stream.
    /// </summary>
    internal override bool Deserialize(ref ParentState state, System.IO.Stream stream)
    {
        StateWrapper wrapper = new StateWrapper(state);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        wrapper.SetPalette((PaletteRecord)new TableReader3().ReadTable(reader));
        state = wrapper;
        return true;
    }
}

internal sealed class PointSerializer : RecordWriterBase
{
    public PointSerializer()
    {
    }
    
    internal override void Serialize(Record3 record, System.IO.BinaryWriter writer)
    {
        // The two values are written first then second, and a reader must take them back in that
        // order.
        Int16Pair pair = (Int16Pair)record;
        writer.Write(pair.GetFirst());
        writer.Write(pair.GetSecond());
    }
}

internal sealed class ColorRecordSerializer : RecordWriter4
{
    public ColorRecordSerializer()
    {
    }
    
    internal override void Write(System.IO.BinaryWriter writer, Record2 record)
    {
        // Ten values are written in fixed order, one byte each; the casts keep only the low eight
        // bits, so 300 would be written as 44.
        ColorData data = (ColorData)record;
        writer.Write((byte)data.GetValue1());
        writer.Write((byte)data.GetValue2());
        writer.Write((byte)data.GetValue3());
        writer.Write((byte)data.GetValue4());
        writer.Write((byte)data.GetValue5());
        writer.Write((byte)data.GetValue6());
        writer.Write((byte)data.GetValue7());
        writer.Write((byte)data.GetValue8());
        writer.Write((byte)data.GetValue9());
        writer.Write((byte)data.GetValue10());
    }
}

internal sealed class StateView : ParentState
{
    /// <summary>
    /// Both dimensions are stored as given, with no range check.
    /// </summary>
    private short width;
    
    private short height;
    
    internal StateView(ParentState parent) : base(parent)
    {
    }
    
    internal short GetWidth()
    {
        return this.width;
    }
    
    internal void SetWidth(short value)
    {
        this.width = value;
    }
    
    internal short GetHeight()
    {
        return this.height;
    }
    
    internal void SetHeight(short value)
    {
        this.height = value;
    }
}

internal sealed class FontCache
{
    /// <summary>
    /// Full path of the cache file, fixed at construction.
    /// </summary>
    private readonly string cacheFilePath;

    /// <summary>
    /// Set only in the constructor, so a cache file written later by this instance is not read back
    /// by it.
    /// </summary>
    private bool cacheExists;

    public FontCache()
    {
        this.cacheFilePath = System.IO.Path.Combine(this.GetCacheFolder(), ResourceStrings.GetString(-1405780503));
        if (System.IO.File.Exists(this.cacheFilePath))
        {
            this.cacheExists = true;
        }
        // A missing cache triggers a best-effort creation of its folder; a failure here is ignored
        // and resurfaces only as a swallowed save error later.
        if (!this.cacheExists)
        {
            try
            {
                System.IO.Directory.CreateDirectory(this.GetCacheFolder());
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// Shared by all instances so only one folder scan runs at a time.
    /// </summary>
    private static object syncRoot = new object();
    
    public static System.Collections.Generic.Dictionary<string, EntryTable> LoadFonts(string folder)
    {
        lock (FontCache.syncRoot)
        {
            FontLibrary library = new FontLibrary(folder);
            return library.Fonts();
        }
    }

    public System.Collections.Generic.Dictionary<string, EntryTable> LoadFontsFromFolder(string folder)
    {
        System.DateTime lastWrite;
        System.Collections.Generic.Dictionary<string, EntryTable> fonts;

        bool cacheValid = false;
        // The folder's last-write time is the cache key; on non-Windows platforms it is raised to
        // the newest direct subfolder, e.g. folder 10:00 and subfolder 10:05 give 10:05; deeper
        // levels are not checked.
        lastWrite = System.IO.Directory.GetLastWriteTimeUtc(folder);
        if (System.Environment.OSVersion.Platform != System.PlatformID.Win32NT)
        {
            foreach (string subfolder in System.IO.Directory.GetDirectories(folder))
            {
                System.DateTime subfolderWrite = System.IO.Directory.GetLastWriteTimeUtc(subfolder);
                if (subfolderWrite > lastWrite)
                {
                    lastWrite = subfolderWrite;
                }
            }
        }
        {
            fonts = null;
            {
                if (this.cacheExists)
                {
                    XmlCatalogReader reader = new XmlCatalogReader(this.cacheFilePath);
                    try
                    {
                        // An exact timestamp match is required; any difference discards the cached
                        // entries.
                        cacheValid = lastWrite == reader.GetTimestamp();
                        if (cacheValid)
                        {
                            fonts = reader.ReadEntries();
                        }
                    }
                    finally
                    {
                        ((System.IDisposable)reader).Dispose();
                    }
                }
                // On a miss the folder is rescanned and the cache rewritten; save failures are
                // swallowed so the freshly scanned fonts are still returned.
                if (!cacheValid)
                {
                    fonts = FontCache.LoadFonts(folder);
                    try
                    {
                        this.SaveCache(fonts, lastWrite);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            return fonts;
        }
    }

    private void SaveCache(System.Collections.Generic.Dictionary<string, EntryTable> fonts, System.DateTime timestamp)
    {
        XmlReportWriter writer = new XmlReportWriter(this.cacheFilePath);
        try
        {
            writer.WriteTimestamp(timestamp);
            foreach (System.Collections.Generic.KeyValuePair<string, EntryTable> pair in fonts)
            {
                // Up to four faces per family are stored in the order regular, italic, bold, bold
                // italic; absent styles are skipped.
                System.Collections.Generic.List<FontFaceEntry> faces = new System.Collections.Generic.List<FontFaceEntry>(4);
                this.AddEntry(faces, pair.Value.GetEntry(FontStyle2.Regular));
                this.AddEntry(faces, pair.Value.GetEntry(FontStyle2.Italic));
                this.AddEntry(faces, pair.Value.GetEntry(FontStyle2.Bold));
                this.AddEntry(faces, pair.Value.GetEntry(FontStyle2.Bold | FontStyle2.Italic));
                // One section is written per family key, after the timestamp written above.
                writer.WriteSection(pair.Key, faces);
            }
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }
    }

    private string GetCacheFolder()
    {
        // Two resource-supplied segments are appended to the local application data folder.
        return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), ResourceStrings.GetString(-1405842121)), ResourceStrings.GetString(-1405780721));
    }

    private void AddEntry(System.Collections.Generic.IList<FontFaceEntry> faces, FileEntry entry)
    {
        // A family missing a style yields a null entry, which adds nothing.
        if (entry == null)
        {
            return;
        }
        // All names of the face are joined into a single string with a resource-supplied
        // separator.
        string names = string.Join(ResourceStrings.GetString(-1405780719), entry.GetNames().ToArray());
        // Style and weight are stored as their text forms.
        faces.Add(new FontFaceEntry(entry.GetFamilyName(), entry.GetFilePath(), names, entry.GetStyle().ToString(), entry.GetFaceIndex(), entry.GetMetrics().GetWeight().ToString()));
    }
}
