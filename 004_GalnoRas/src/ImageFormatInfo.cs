/*
 * Defines a fixed set of image format descriptors, each a struct holding only a lowercase code
 * such as "png". The static constructor creates the shared list, then builds each of the nine
 * formats, records it in that list through Configure and stores it in its own static field, so
 * GetAll and the individual getters return the same codes. ToImageFormat maps a code to the
 * matching System.Drawing format, and ToImageOptions passes that result on to
 * TransparentSignatureRenderer to build image options.
 */
using System.Collections.Generic;
using SelneNo;

internal struct ImageFormatInfo
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo bmp;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo emf;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo wmf;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo jpeg;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo png;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo gif;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo tiff;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo exif;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static ImageFormatInfo icon;


    /// <summary>
    /// Holds every instance built in the static constructor, in creation order; GetAll hands out
    /// this same list object, so an Add or Remove by any caller changes what all later callers see.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static List<ImageFormatInfo> supportedTypes;
    /// <summary>
    /// The code ToImageFormat switches on; it is null in default(ImageFormatInfo), which then maps
    /// to PNG.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string fileCode;

    static ImageFormatInfo()
    {
        // The list must exist before the first Configure call, because Configure adds to GetAll();
        // creating it later would throw NullReferenceException on that Add.
        SetAll(new List<ImageFormatInfo>());
        // Because the type is a struct, the list and the static field each hold their own copy;
        // both carry the same code, so ToImageFormat gives the same result for either.
        SetBmp(Configure(new ImageFormatInfo("bmp")));
        SetEmf(Configure(new ImageFormatInfo("emf")));
        SetWmf(Configure(new ImageFormatInfo("wmf")));
        SetJpeg(Configure(new ImageFormatInfo("jpeg")));
        SetPng(Configure(new ImageFormatInfo("png")));
        SetGif(Configure(new ImageFormatInfo("gif")));
        SetTiff(Configure(new ImageFormatInfo("tiff")));
        SetExif(Configure(new ImageFormatInfo("exif")));
        SetIcon(Configure(new ImageFormatInfo("icon")));
    }

    /// <summary>
    /// Chaining to this() zero-initializes every field first, which the struct needs before it can
    /// call the instance method SetExtension.
    /// </summary>
    public ImageFormatInfo(string fileCode) : this()
    {
        this.SetExtension(fileCode);
    }

    public static ImageFormatInfo GetBmp()
    {
        return bmp;
    }

    private static void SetBmp(ImageFormatInfo a_s)
    {
        bmp = a_s;
    }

    public static ImageFormatInfo GetEmf()
    {
        return emf;
    }

    private static void SetEmf(ImageFormatInfo a_s)
    {
        emf = a_s;
    }

    public static ImageFormatInfo GetWmf()
    {
        return wmf;
    }

    private static void SetWmf(ImageFormatInfo a_s)
    {
        wmf = a_s;
    }

    public static ImageFormatInfo GetJpeg()
    {
        return jpeg;
    }

    private static void SetJpeg(ImageFormatInfo a_s)
    {
        jpeg = a_s;
    }

    public static ImageFormatInfo GetPng()
    {
        return png;
    }

    private static void SetPng(ImageFormatInfo a_s)
    {
        png = a_s;
    }

    public static ImageFormatInfo GetGif()
    {
        return gif;
    }

    private static void SetGif(ImageFormatInfo a_s)
    {
        gif = a_s;
    }

    public static ImageFormatInfo GetTiff()
    {
        return tiff;
    }

    private static void SetTiff(ImageFormatInfo a_s)
    {
        tiff = a_s;
    }

    public static ImageFormatInfo GetExif()
    {
        return exif;
    }

    private static void SetExif(ImageFormatInfo a_s)
    {
        exif = a_s;
    }

    public static ImageFormatInfo GetIcon()
    {
        return icon;
    }

    private static void SetIcon(ImageFormatInfo a_s)
    {
        icon = a_s;
    }

    public static List<ImageFormatInfo> GetAll()
    {
        return supportedTypes;
    }

    private static void SetAll(List<ImageFormatInfo> a_s)
    {
        supportedTypes = a_s;
    }

    public string GetExtension()
    {
        ref ImageFormatInfo value = ref this;
        var result = value.fileCode;
        return result;
    }

    private void SetExtension(string a_s)
    {
        fileCode = a_s;
    }

    public System.Drawing.Imaging.ImageFormat ToImageFormat()
    {
        string code = GetExtension();
        // Matching is exact and case-sensitive: "BMP" or "jpg" finds no case, and neither does a
        // null code, so all of them fall through to the PNG default below.
        switch (code)
        {
            case "bmp":
                return System.Drawing.Imaging.ImageFormat.Bmp;
            case "emf":
                return System.Drawing.Imaging.ImageFormat.Emf;
            case "wmf":
                return System.Drawing.Imaging.ImageFormat.Wmf;
            case "jpeg":
                return System.Drawing.Imaging.ImageFormat.Jpeg;
            case "png":
                return System.Drawing.Imaging.ImageFormat.Png;
            case "gif":
                return System.Drawing.Imaging.ImageFormat.Gif;
            case "tiff":
                return System.Drawing.Imaging.ImageFormat.Tiff;
            case "exif":
                return System.Drawing.Imaging.ImageFormat.Exif;
            case "icon":
                return System.Drawing.Imaging.ImageFormat.Icon;
        }
        return System.Drawing.Imaging.ImageFormat.Png;
    }

    public ImageOptionsBase ToImageOptions()
    {
        ref ImageFormatInfo value = ref this;
        // The code is mapped to an ImageFormat first, so an unknown code produces options for PNG.
        ImageOptionsBase imageOptionsBase = TransparentSignatureRenderer.CreateImageOptionsFromFormat(value.ToImageFormat());
        return imageOptionsBase;
    }

    /// <summary>
    /// Registers the instance in the shared list and returns it unchanged, so each static
    /// constructor line can create, record and store a format in one expression.
    /// </summary>
    private static ImageFormatInfo Configure(ImageFormatInfo imageType)
    {
        GetAll().Add(imageType);
        return imageType;
    }
}
