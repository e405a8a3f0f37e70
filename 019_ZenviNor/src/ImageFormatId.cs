using System;

/// <summary>
/// An image format identified by its GUID
/// </summary>
sealed class ImageFormatId
{
    /// <summary>
    /// The format GUID
    /// </summary>
    System.Guid guid;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageFormatId"/> class.
    /// </summary>
    /// <param name="guid">The guid<see cref="System.Guid"/></param>
    public ImageFormatId(System.Guid guid)
    {
        // The GUID is the whole identity. Equals and GetHashCode use only this field.
        this.guid = guid;
    }

    /// <summary>
    /// Static fields are set in textual order when the type is first used. Each GUID string must
    /// parse, or the type initializer fails and the class becomes unusable.
    /// </summary>
    private static ImageFormatId memoryBmp = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565830)));
    private static ImageFormatId bmp = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565907)));
    private static ImageFormatId emf = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565936)));
    private static ImageFormatId wmf = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923566013)));
    private static ImageFormatId jpeg = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923566026)));
    private static ImageFormatId png = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923566055)));
    private static ImageFormatId gif = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565620)));
    private static ImageFormatId tiff = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565633)));
    private static ImageFormatId exif = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565726)));
    /// <summary>
    /// The spare formats have no accessor and no ToString or ToImageFormat branch. Those methods
    /// give them the generic fallback.
    /// </summary>
    private static ImageFormatId spareFormat1 = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565739)));
    private static ImageFormatId spareFormat2 = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565768)));
    private static ImageFormatId unknown = new ImageFormatId(new System.Guid(ResourceStrings2.GetString(-923565333)));

    /// <summary>
    /// The MemoryBmp
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetMemoryBmp()
    {
        return memoryBmp;
    }

    /// <summary>
    /// The Bmp
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetBmp()
    {
        return bmp;
    }

    /// <summary>
    /// The Emf
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetEmf()
    {
        return emf;
    }

    /// <summary>
    /// The Wmf
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetWmf()
    {
        return wmf;
    }

    /// <summary>
    /// The Gif
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetGif()
    {
        return gif;
    }

    /// <summary>
    /// The Jpeg
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetJpeg()
    {
        return jpeg;
    }

    /// <summary>
    /// The Png
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetPng()
    {
        return png;
    }

    /// <summary>
    /// The Tiff
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetTiff()
    {
        return tiff;
    }

    /// <summary>
    /// The Exif
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetExif()
    {
        return exif;
    }

    /// <summary>
    /// The Unknown
    /// </summary>
    /// <returns>The <see cref="ImageFormatId"/></returns>
    public static ImageFormatId GetUnknown()
    {
        return unknown;
    }

    /// <summary>
    /// The Guid
    /// </summary>
    /// <returns>The <see cref="System.Guid"/></returns>
    public System.Guid GetGuid()
    {
        return this.guid;
    }

    /// <summary>
    /// The Equals
    /// </summary>
    /// <param name="obj">The obj<see cref="System.Object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public override bool Equals(object obj)
    {
        ImageFormatId dst = obj as ImageFormatId;
        if (dst != null)
        {
            // Two instances with the same GUID are equal even when they are different objects.
            return guid == dst.guid;
        }
        return false;
    }

    /// <summary>
    /// The GetHashCode
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public override int GetHashCode()
    {
        return this.guid.GetHashCode();
    }

    /// <summary>
    /// The ToString
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public override string ToString()
    {
        // No == operator is defined here, so these checks compare references. A new instance with
        // a standard GUID still skips them and falls through to the generic text.
        if (this == ImageFormatId.memoryBmp)
        {
            return ResourceStrings2.GetString(-923565346);
        }
        if (this == ImageFormatId.bmp)
        {
            return ResourceStrings2.GetString(-923565394);
        }
        if (this == ImageFormatId.emf)
        {
            return ResourceStrings2.GetString(-923565388);
        }
        if (this == ImageFormatId.wmf)
        {
            return ResourceStrings2.GetString(-923565382);
        }
        if (this == ImageFormatId.gif)
        {
            return ResourceStrings2.GetString(-923565440);
        }
        if (this == ImageFormatId.jpeg)
        {
            return ResourceStrings2.GetString(-923405762);
        }
        if (this == ImageFormatId.png)
        {
            return ResourceStrings2.GetString(-923565418);
        }
        if (this == ImageFormatId.tiff)
        {
            return ResourceStrings2.GetString(-923565412);
        }
        if (this == ImageFormatId.exif)
        {
            return ResourceStrings2.GetString(-923527934);
        }
        if (this == ImageFormatId.unknown)
        {
            return ResourceStrings2.GetString(-923565471);
        }
        // Any instance that is not one of the static ones is shown with its GUID between two fixed
        // strings.
        return ResourceStrings2.GetString(-923565450) + this.guid.ToString() + ResourceStrings2.GetString(-923330056);
    }

    /// <summary>
    /// The FindCodec
    /// </summary>
    /// <returns>The <see cref="ProfileInfo"/></returns>
    internal ProfileInfo FindCodec()
    {
        // Gives the first standard profile whose device GUID matches, or null when none does.
        foreach (ProfileInfo format in ProfileInfo.GetStandardProfiles())
        {
            if (format.GetDeviceGuid().Equals(this.guid))
            {
                return format;
            }
        }
        return null;
    }

    /// <summary>
    /// The ToImageFormat
    /// </summary>
    /// <returns>The <see cref="ImageFormat3"/></returns>
    internal ImageFormat3 ToImageFormat()
    {
        // This compares references, like ToString. MemoryBmp and Bmp both map to Bmp. EMF, WMF,
        // EXIF, the spare formats and any other instance map to Unsupported.
        if (this == memoryBmp)
        {
            return ImageFormat3.Bmp;
        }
        if (this == bmp)
        {
            return ImageFormat3.Bmp;
        }
        if (this == gif)
        {
            return ImageFormat3.Gif;
        }
        if (this == jpeg)
        {
            return ImageFormat3.Jpeg;
        }
        if (this == png)
        {
            return ImageFormat3.Png;
        }
        if (this == tiff)
        {
            return ImageFormat3.Tiff;
        }
        return ImageFormat3.Unsupported;
    }
}
