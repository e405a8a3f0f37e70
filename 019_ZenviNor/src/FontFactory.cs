/// <summary>
/// Provides the extensions for fonts.
/// </summary>
internal sealed class FontFactory
{
    /// <summary>
    /// Shared fallback loader, used when no loader is registered for the font's display name or
    /// file path.
    /// </summary>
    private static ModuleLoader defaultLoader = new ModuleLoader();

    /// <summary>
    /// Looked up by display name or by file path, but LoadFace only ever adds entries keyed by file
    /// path.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, ModuleLoader> loaders = new System.Collections.Generic.Dictionary<string, ModuleLoader>();

    /// <summary>
    /// Lowercased PostScript names already loaded. Once a name is in this list, LoadFace skips all
    /// loading for it.
    /// </summary>
    private static System.Collections.Generic.List<string> loadedKeys = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Creates an instance of a text font.
    /// </summary>
    /// <param name="fontName">Name of the font.</param>
    /// <param name="emSize">Size of the em.</param>
    /// <param name="style">The style.</param>
    /// <returns></returns>
    public static TextFont CreateFont(string fontName, float emSize, FontStyle3 style)
    {
        return new TextFont(fontName, emSize, style);
    }

    /// <summary>
    /// Creates an instance of a text font.
    /// </summary>
    /// <param name="fontName">Name of the font.</param>
    /// <param name="emSize">Size of the em.</param>
    /// <param name="style">The style.</param>
    /// <param name="unit">The unit.</param>
    /// <returns></returns>
    public static TextFont CreateFont(string fontName, float emSize, FontStyle3 style, UnitKind unit)
    {
        return new TextFont(fontName, emSize, style, unit);
    }

    /// <summary>
    /// Gets Font Info using the font attributes.
    /// </summary>
    /// <param name="font">Font attributes to use.</param>
    /// <returns>Font definitions info.</returns>
    private static FontFace LoadFace(GlyphFont font)
    {
        try
        {
            ModuleLoader loader;

            // Lowercased, so names differing only in case share one entry in loadedKeys.
            string key = font.GetPostScriptName().ToLower();
            FileStreamSource cachedFileSource = font.GetSource() as FileStreamSource;
            if (loaders.ContainsKey(font.GetDisplayName()))
            {
                loader = loaders[font.GetDisplayName()];
            }
            else if (cachedFileSource != null && loaders.ContainsKey(cachedFileSource.GetFilePath()))
            {
                loader = loaders[cachedFileSource.GetFilePath()];
            }
            else
            {
                loader = defaultLoader;
            }
            // Loading runs at most once per lowercased PostScript name. Later calls reuse
            // whichever loader the lookup above selected.
            if (!loadedKeys.Contains(key) && font.GetSource().__nceae01a7a3abcc20c6741e82())
            {
                StreamSourceBase2 source = font.GetSource();
                FileStreamSource fileSource = source as FileStreamSource;
                if (fileSource != null)
                {
                    if (loaders.ContainsKey(fileSource.GetFilePath()))
                    {
                        loader = loaders[fileSource.GetFilePath()];
                    }
                    else
                    {
                        try
                        {
                            // If LoadFile throws, the Add below is skipped, so a failed path gets
                            // no loader entry.
                            loader = new ModuleLoader();
                            loader.LoadFile(fileSource.GetFilePath());
                            loaders.Add(fileSource.GetFilePath(), loader);
                        }
                        catch (System.IO.FileNotFoundException)
                        {
                            // Fallback for a FileNotFoundException from the loader while the file
                            // exists on disk. The file is read whole, and its first four bytes,
                            // decoded as UTF-8, are compared with a resource string. On a match,
                            // the bytes are converted by OutlineConverter before loading.
                            if (System.IO.File.Exists(fileSource.GetFilePath()))
                            {
                                string fileName = fileSource.GetFilePath();
                                byte[] byteArray = null;
                                System.IO.FileStream fileStream = System.IO.File.OpenRead(fileName);
                                try
                                {
                                    byteArray = new byte[fileStream.Length];
                                    fileStream.Read(byteArray, 0, byteArray.Length);
                                    fileStream.Close();
                                }
                                finally
                                {
                                    if (fileStream != null)
                                    {
                                        ((System.IDisposable)fileStream).Dispose();
                                    }
                                }
                                // A file shorter than four bytes makes GetString throw
                                // ArgumentOutOfRangeException. That is an ArgumentException, so
                                // the catch below turns it into a null face.
                                if (byteArray != null && System.Text.Encoding.UTF8.GetString(byteArray, 0, 4) == ResourceStrings2.GetString(-923528300))
                                {
                                    byte[] ttf = OutlineConverter.ConvertPath(byteArray);
                                    // Pinned so the address handed to the native loader stays
                                    // valid while it reads. The handle is freed in finally even if
                                    // loading throws.
                                    System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.Alloc(ttf, System.Runtime.InteropServices.GCHandleType.Pinned);
                                    try
                                    {
                                        loader.LoadFromMemory(gCHandle.AddrOfPinnedObject(), ttf.Length);
                                        loaders.Add(fileSource.GetFilePath(), loader);
                                    }
                                    catch (System.IO.FileNotFoundException)
                                    {
                                    }
                                    finally
                                    {
                                        gCHandle.Free();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A memory source loads into the loader chosen above, usually the default one,
                    // and that loader is not added to loaders.
                    ByteArrayStreamSource2 memorySource = source as ByteArrayStreamSource2;
                    if (memorySource != null)
                    {
                        byte[] fontData = memorySource.GetData();
                        // The bytes are copied to unmanaged memory for the native loader.
                        // The buffer is released in finally.
                        System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(fontData.Length);
                        try
                        {
                            System.Runtime.InteropServices.Marshal.Copy(fontData, 0, intPtr, fontData.Length);
                            loader.LoadFromMemory(intPtr, fontData.Length);
                        }
                        finally
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
                        }
                    }
                }

                // Reached even when the FileNotFoundException path loaded nothing, so that name is
                // not tried again on later calls.
                loadedKeys.Add(key);
            }

            // The face pairs the family name with whichever loader was selected or loaded above.
            return new FontFace(font.GetFamilyName(), loader);
        }
        catch (System.ArgumentException)
        {
            return null;
        }
    }

    /// <summary>
    /// Resolves the glyph font for the given record.
    /// </summary>
    /// <param name="record">The record to resolve.</param>
    /// <returns>Glyph font.</returns>
    public static GlyphFont ResolveFace(DeviceRecord record)
    {
        return ShapeNameRegistry.axpj(record);
    }

    /// <summary>
    /// Creates a font object by the given specifics.
    /// </summary>
    /// <param name="record">Text style to use.</param>
    /// <returns></returns>
    public static TextFont CreateFromStyle(DeviceRecord record)
    {
        FontStyle3 style = ToFontStyle(record);
        GlyphFont glyphFont = ShapeNameRegistry.axpj(record);
        FontFace face = LoadFace(glyphFont);
        if (face == null)
        {
            face = FontFace.CreatePlatformDefault();
        }
        float emSize = 0f;
        // A positive recordId is scaled by em over un. For example, a height of 12 with 2048 units
        // per em and an x-height of 1024 gives 12 * 2048 / 1024 = 24.
        if (record.recordId > 0)
        {
            int height = record.recordId;
            int em = face.GetAscentFor(style);
            int un = face.GetAdvanceFor(style);
            // When a glyph font was resolved, its units per em and x-height replace the face's
            // ascent and advance values.
            if (glyphFont != null)
            {
                em = glyphFont.GetUnitsPerEm();
                un = glyphFont.GetXHeight();
            }
            emSize = (float)(height * em) / (float)un;
        }
        else if (record.recordId < 0)
        {
            emSize = System.Math.Abs(record.recordId);
        }
        else
        {
            // Zero falls back to a size of 16.
            emSize = 16f;
        }
        TextFont result = null;
        // A face that supports the style is used directly. Otherwise the font is rebuilt from the
        // family name alone, so style resolution happens inside TextFont.
        if (face.SupportsStyle(style))
        {
            result = new TextFont(face, emSize, style, UnitKind.World, record.channel);
        }
        else
        {
            result = new TextFont(face.GetFamilyName(), emSize, style, UnitKind.World, record.channel);
        }
        return result;
    }

    /// <summary>
    /// Each nonzero field adds one flag, and eysy at 600 or more adds Bold. For example, kind 1,
    /// mode 0, level 0 and eysy 700 give Italic | Bold.
    /// </summary>
    public static FontStyle3 ToFontStyle(DeviceRecord record)
    {
        FontStyle3 style = FontStyle3.Regular;
        if (record.kind != 0)
        {
            style |= FontStyle3.Italic;
        }
        if (record.mode != 0)
        {
            style |= FontStyle3.Strikeout;
        }
        if (record.level != 0)
        {
            style |= FontStyle3.Underline;
        }
        if (record.eysy >= 600)
        {
            style |= FontStyle3.Bold;
        }
        return style;
    }
}
