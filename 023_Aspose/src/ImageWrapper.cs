using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// ImageWrapper class.
/// </summary>
internal sealed class ImageWrapper : ProfileWriter
{
	#region Variables: private

	/// <summary>
	/// Image object.
	/// </summary>
	private Image image;

	#endregion

	#region Constructors: public

	/// <summary>
	/// ImageWrapper class constructor.
	/// </summary>
	public ImageWrapper(Image image)
	{
		this.image = image;
	}

	#endregion

    #region Functions: public

    /// <summary>
    /// Get image data.
    /// </summary>
    /// <returns>.</returns>
    public Image GetImage()
    {
        return image;
    }

	#endregion

	#region Properties: public override

	/// <summary>
	/// The wrapped image has no origin offset, so both offsets are always 0.
	/// </summary>
	public override Int32 OffsetX
	{ get { return 0; } }

	public override Int32 OffsetY
	{ get { return 0; } }

	/// <summary>
	/// Gets image width.
	/// </summary>
	public override Int32 GetByteCount
	{ get { return image.Width; } }

	/// <summary>
	/// Gets image height.
	/// </summary>
	public override Int32 GetTagCount
	{ get { return image.Height; } }

	/// <summary>
	/// Gets horizontal resolution.
	/// </summary>
	public override Single HorizontalResolution
	{ get { return image.HorizontalResolution; } }

	/// <summary>
	/// Gets vertical resolution.
	/// </summary>
	public override Single VerticalResolution
	{ get { return image.VerticalResolution; } }

	#endregion

	#region Functions: public override

	/// <summary>
	/// Get Graphics.
	/// </summary>
	/// <returns>Object.</returns>
    public override GraphicsWrapper CreateCanvas()
	{
        // Each call creates a new Graphics, and the caller owns the returned wrapper.
        // System.Drawing throws for images with an indexed pixel format.
        return new dR(Graphics.FromImage(image));
	}

    /// <summary>
	/// Dispose image.
	/// </summary>
    public override void Dispose()
    {
        // Disposes the wrapped image itself. GetImage and a Bitmap returned by ToBitmap become
        // unusable afterwards.
        image.Dispose();
    }

	/// <summary>
	/// Saves image to stream.
	/// </summary>
	/// <param name="stream">Stream.</param>
	public override void Write(Stream stream)
	{
		// Always saves as PNG, whatever the source format.
		image.Save(stream, ImageFormat.Png);
	}

	/// <summary>
	/// Saves image to file.
	/// </summary>
	/// <param name="filename">Filename.</param>
	public override void WriteFile(String filename)
	{
		// The format follows the image, not the file name's extension.
		image.Save(filename);
	}

	/// <summary>
	/// Converts to bitmap.
	/// </summary>
	/// <returns>Image.</returns>
	public override Bitmap ToBitmap()
	{
		// A Bitmap is returned as is, sharing this wrapper's lifetime. Any other image is copied
		// into a new Bitmap the caller must dispose.
		if (image is Bitmap)
		{
			return (Bitmap)image;
		}

		return new Bitmap(image);
	}

	#endregion
}
