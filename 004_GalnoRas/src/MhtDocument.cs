using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Represents an in-memory metafile image.
/// </summary>
[Metadata("Manual porting by design.")]
sealed class MetafileSource : ImageHolder2
{
    #region Members

    /// <summary>
    /// Static, so after EnableDualEmfType every later metafile in the process is affected; the
    /// shown code never resets it.
    /// </summary>
    private static Boolean IsEnhanced = false;
    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    private MetafileSource()
    {
        // The metafile is created against the screen device context.
        SetImage(HDC());
    }

    #endregion

    #region Methods

    #region sets

    /// <summary>
    /// Switches new metafiles to EMF-only records.
    /// </summary>
    public static void EnableDualEmfType()
    {
        IsEnhanced = true;
    }
    #endregion

    #region private methods

    private static System.Drawing.Imaging.Metafile HDC()
    {
        using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
        {
            IntPtr hdc = graphics.GetHdc();
            try
            {
                // The finally releases the HDC before the Graphics is disposed, even when the
                // Metafile constructor throws.
                return new System.Drawing.Imaging.Metafile(hdc, IsEnhanced ? EmfType.EmfOnly : EmfType.EmfPlusDual);
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }
    }
    #endregion

    #endregion
}

internal sealed class MemoryImageSavingCallback : ZenbeMex.Saving.IImageSavingCallback
{
    #region Methods

    void ZenbeMex.Saving.IImageSavingCallback.ImageSaving(ZenbeMex.Saving.ImageSavingArgs e)
    {
        // Each image goes to a new memory stream, and with KeepImageStreamOpen false ZenbeMex
        // closes it after writing the image.
        e.ImageStream = new MemoryStream();
        e.KeepImageStreamOpen = false;
    }

    #endregion
}
