/*
 * Creates System.Drawing fonts, loading font data into private font collections.
 * CreateFont(CacheKey) resolves the font data, has LoadFontFamily register it, sizes the font from
 * the key's height and falls back to the generic sans-serif family when no family loads.
 * LoadFontFamily keeps static caches shared by every call: collections by path and the lowercased
 * keys already processed, so each key is loaded at most once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

internal sealed class FontFactory2
{
    /// <summary>
    /// PrivateFontCollection for the Fonts.
    /// </summary>
    private static PrivateFontCollection defaultCollection = new PrivateFontCollection();

    /// <summary>
    /// Per FontCollection path PrivateFontCollection Dictionary.
    /// </summary>
    private static Dictionary<String, PrivateFontCollection> collectionsByPath =
        new Dictionary<String, PrivateFontCollection>();

    /// <summary>
    /// Names of the font families already loaded.
    /// </summary>
    private static List<String> loadedFamilies = new List<String>();

    public static Font CreateFont(string fontName, float fontSize, FontStyle style)
    {
        return new Font(fontName, fontSize, style);
    }

    public static Font CreateFont(string fontName, float fontSize, FontStyle style, GraphicsUnit unit)
    {
        return new Font(fontName, fontSize, style, unit);
    }

    /// <summary>
    /// Returns null for null input and for any ArgumentException, including one from FontFamily
    /// when the name is absent from the chosen collection.
    /// </summary>
    private static FontFamily LoadFontFamily(DataSource3 fontFace)
    {
        try
        {
            if (fontFace == null)
            {
                return null;
            }

            // Get the Font name and find the Font file with same name to load.
            string fontKey = fontFace.c().ToLower();

            // Initialize PrivateFontCollection for searching the FontFile.
            PrivateFontCollection fontCollection;

            // Search for a PrivateFontCollection with a name as the FontCollection
            // associated with the specific FontFamilySpecification.
            if (collectionsByPath.ContainsKey(fontFace.n()))
            {
                fontCollection = collectionsByPath[fontFace.n()];
            }
            else
            {
                fontCollection = defaultCollection;
            }

            // The key is checked before the source, so once a key is recorded, later calls skip
            // loading and reuse whichever collection the lookup above chose.
            if (!loadedFamilies.Contains(fontKey) && fontFace.mjl().Exists())
            {
                BaseMarker ex = fontFace.mjl();

                if (ex as FileStreamSource != null)
                {
                    FileStreamSource fex = (FileStreamSource) ex;

                    // A collection already built for this file is reused instead of adding the
                    // file again.
                    if (collectionsByPath.ContainsKey(fex.Path()))
                    {
                        fontCollection = collectionsByPath[fex.Path()];
                    }
                    else
                    {
                        try
                        {
                            fontCollection = new PrivateFontCollection();
                            fontCollection.AddFontFile(fex.Path());
                            collectionsByPath.Add(fex.Path(), fontCollection);
                        }
                        catch (FileNotFoundException fne)
                        {
                            // This fallback runs when AddFontFile throws FileNotFoundException
                            // while the path does exist; the whole file is read, and it is decoded
                            // only when its first four bytes match a resource string.
                            if (File.Exists(fex.Path()))
                            {
                                //Read the font file
                                byte[] array = null;
                                using (FileStream s = File.OpenRead(fex.Path()))
                                {
                                    array = new byte[s.Length];
                                    s.Read(array, 0, array.Length);
                                    s.Close();
                                }

                                // A file shorter than four bytes makes GetString throw an
                                // ArgumentException, which the outer handler turns into a null
                                // result.
                                if (array != null && Encoding.UTF8.GetString(array, 0, 4) ==
                                    ResourceCache.Lookup(596698563))
                                {
                                    //Decode the font data
                                    byte[] fnt = FontDataDecoder.d(array);
                                    // The buffer is pinned so that its address stays fixed while
                                    // the collection reads from it. The cached collection is never
                                    // disposed, so the pin is kept unless the add fails.
                                    GCHandle pointer = GCHandle.Alloc(fnt, GCHandleType.Pinned);
                                    try
                                    {
                                        IntPtr fontPointer = pointer.AddrOfPinnedObject();
                                        fontCollection.AddMemoryFont(fontPointer,
                                            fnt.Length);
                                        collectionsByPath.Add(fex.Path(), fontCollection);
                                    }
                                    catch (FileNotFoundException fref)
                                    {
                                        // A FileNotFoundException from the memory add is swallowed
                                        // after unpinning, so the path is not cached but the key
                                        // is still marked loaded below.
                                        pointer.Free();
                                    }
                                    catch
                                    {
                                        pointer.Free();
                                        throw;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    StreamSource fex = ex as StreamSource;

                    if (fex != null)
                    {
                        var data = fex.GetData();
                        // AddMemoryFont takes a pointer, so the stream bytes are copied into
                        // unmanaged memory first. The collection keeps using that memory, so it is
                        // released only when the call fails.
                        IntPtr fnt = Marshal.AllocHGlobal(data.Length);
                        try
                        {
                            Marshal.Copy(data, 0, fnt, data.Length);
                            fontCollection.AddMemoryFont(fnt, data.Length);
                        }
                        catch
                        {
                            Marshal.FreeHGlobal(fnt);
                            throw;
                        }
                    }
                }

                // The key is recorded even when nothing was added, e.g. for a source of neither
                // kind or a failed fallback, so it is never retried.
                loadedFamilies.Add(fontKey);
            }

            // The family is looked up by fontFace.d(), not by the lowercased key used for caching.
            return new FontFamily(fontFace.d(), fontCollection);
        }
        catch (ArgumentException)
        {
            // The caller falls back to a generic font.
            return null;
        }
    }

    public static DataSource3 FindFontData(CacheKey theFont)
    {
        return FontResolver.FindFont(theFont);
    }

    public static Font CreateFont(CacheKey font)
    {
        var style = GetFontStyle(font);

        DataSource3 fontData = FontResolver.FindFont(font);

        FontFamily family = FontFactory2.LoadFontFamily(fontData);
        if (family == null)
        {
            family = FontFamily.GenericSansSerif;
        }

        float emSize = 0;

        // A positive height is a cell height converted to an em size: height 20 with em height
        // 2048 and line spacing 2355 gives 20 * 2048 / 2355, about 17.39. A negative height is
        // used directly as the em size, and zero gives 16.
        if (font.d > 0)
        {
            int height = font.d;

            var emHeight = family.GetEmHeight(style);
            var lineSpacing = family.GetLineSpacing(style);
            // Metrics from the font data replace those of the loaded family, which may be the
            // sans-serif fallback.
            if (fontData != null)
            {
                emHeight = fontData.mjh();
                lineSpacing = fontData.mjy();
            }

            emSize = (float)(height * emHeight) / (float) lineSpacing;
        }
        else if (font.d < 0)
        {
            emSize = Math.Abs(font.d);
        }
        else
        {
            emSize = 16;
        }

        Font theNewFont = null;

        // Only the FontFamily overload uses the family from the private collection; the name
        // overload is used when that family lacks the style. font.O is passed as the GDI character
        // set.
        if (family.IsStyleAvailable(style))
        {
            theNewFont = new Font(family, emSize, style, GraphicsUnit.World, font.O);
        }
        else
        {
            theNewFont = new Font(family.Name, emSize, style, GraphicsUnit.World, font.O);
        }

        return theNewFont;
    }

    public static FontStyle GetFontStyle(CacheKey theFont)
    {
        FontStyle style = FontStyle.Regular;

        // Any nonzero flag adds its style.
        if (theFont.B != 0)
        {
            style |= FontStyle.Italic;
        }

        if (theFont.m != 0)
        {
            style |= FontStyle.Strikeout;
        }

        if (theFont.b != 0)
        {
            style |= FontStyle.Underline;
        }

        // Weights of 600 and up count as bold, so 600 is bold and 400 is not.
        if (theFont.n >= 600)
        {
            style |= FontStyle.Bold;
        }

        return style;
    }
}
