/*
 * Encodes raw image bytes as a PDF image XObject. The encoder writes pixel data into the stream
 * buffer during initialization, and may also yield an indexed palette and a soft mask, which
 * become separate objects. The dictionary entries then describe size, color space and bits per
 * component, and link to those objects. WriteDictionaryEntries reads the palette and mask fields,
 * and WriteBody clears them once they are written.
 */
using System;

internal sealed class ImageXObject : ContentStreamWriter3, IColorSpaceProvider
{
	private ImageEncoder imageEncoder;
	private AlphaMaskImage softMask;
	private ContentStreamWriter3 palette;
	private int paletteCount;
	private readonly string imageName;
	internal ImageXObject(FormFieldContext context, string imageName, byte[] imageData, RelativeBounds bounds) : base(context)
	{
		this.imageEncoder = ImageEncoder.CreateForPage(context, imageData, bounds);
		this.imageName = imageName;
	}
	public void ApplyFrame(TransformMatrix matrix)
	{
		this.imageEncoder.AddClipPath(matrix);
	}
	protected override void InternalInitialize()
	{
		// If encoding fails, the error is logged on the owner and an empty image is encoded
		// instead, so the object still has data to write. Out-of-memory errors get their own
		// message.
		try
		{
			this.InitializeDataMethod();
		}
		catch (OutOfMemoryException)
		{
			this.GetOwner().SetProperty(LogLevel3.Error, "Not enough memory to load the image.");
			this.ResetToEmptyImage();
		}
		catch
		{
			this.GetOwner().SetProperty(LogLevel3.Error, "Image can not be processed. Possibly unsupported image format.");
			this.ResetToEmptyImage();
		}
	}
	private void ResetToEmptyImage()
	{
		// The fallback encoder has no bounds, and an exception while encoding the empty image is
		// not caught here.
		this.imageEncoder = ImageEncoder.CreateForPage(this.GetOwner(), ImageDecoder.GetEmptyImage(), null);
		this.InitializeDataMethod();
	}
	private void InitializeDataMethod()
	{
		this.imageEncoder.WriteImage(this.GetBuffer());
		if (this.imageEncoder.GetPalette() != null && this.imageEncoder.GetPalette().Length != 0)
		{
			this.CreatePallet(this.imageEncoder.GetPalette());
		}
		if (this.imageEncoder.GetSoftMask() != null && this.imageEncoder.GetSoftMask().Length != 0)
		{
			this.softMask = new AlphaMaskImage(this.GetOwner(), this.imageEncoder.GetSoftMask(), this.imageEncoder.GetImageInfo().GetWidth(), this.imageEncoder.GetImageInfo().GetHeight(), this.imageEncoder.IsModified());
		}
	}
	protected override void WriteBody(FontStream stream)
	{
		base.WriteBody(stream);
		if (this.palette != null)
		{
			this.palette.WriteTo(stream);
			this.palette = null;
		}
		if (this.softMask != null)
		{
			this.softMask.WriteTo(stream);
			this.softMask = null;
		}
	}
	/// <summary>
	/// Writes three bytes per entry in red, green, blue order and drops alpha, so 4 entries give a
	/// 12-byte lookup table.
	/// </summary>
	private void CreatePallet(ArgbColor3[] palletData)
	{
		this.palette = new ContentStreamWriter3(this.GetOwner());
		this.paletteCount = palletData.Length;
		for (int i = 0; i < this.paletteCount; i++)
		{
			this.palette.Write((byte)palletData[i].Red2());
			this.palette.Write((byte)palletData[i].Green2());
			this.palette.Write((byte)palletData[i].Blue2());
		}
	}
	internal override StreamFilter CreateCompressionFilter()
	{
		return this.imageEncoder.CreateFilter();
	}
	internal override void WriteDictionaryEntries(PdfWriter cosObject)
	{
		cosObject.WriteName("/Type", "/XObject");
		cosObject.WriteName("/Subtype", "/Image");
		cosObject.Write("/Width", this.imageEncoder.GetImageInfo().GetWidth());
		cosObject.Write("/Height", this.imageEncoder.GetImageInfo().GetHeight());
		if (this.palette != null)
		{
			// An indexed color space takes the highest palette index, so 256 entries give 255,
			// followed by a reference to the palette stream.
			cosObject.WriteName("/ColorSpace", string.Format("[{0}/DeviceRGB {1} {2}]", this.imageEncoder.GetColorSpace().GetName(), this.paletteCount - 1, this.palette.ReferenceString()));
		}
		else
		{
			cosObject.WriteName("/ColorSpace", this.imageEncoder.GetColorSpace().GetName());
		}
		cosObject.Write("/BitsPerComponent", this.imageEncoder.GetBitsPerComponent());
		if (this.softMask != null)
		{
			cosObject.WriteName("/SMask", this.softMask.ReferenceString());
		}
		// Interpolation is requested only when the encoder has compression enabled.
		if (this.imageEncoder.IsCompressionEnabled())
		{
			cosObject.Write("/Interpolate", true);
		}
	}
	public string ResourceName
	{
		get
		{
			return this.imageName;
		}
	}
	string IColorSpaceProvider.ReferenceString()
	{
		return this.ReferenceString();
	}
}
