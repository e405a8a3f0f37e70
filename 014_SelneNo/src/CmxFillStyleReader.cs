using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

/// <summary>
/// Represents reading for specific fill type.
/// </summary>
internal sealed class CmxFillStyleReader : IRecordWriter<CmxFillStyle>
{
	/// <summary>
	/// Represents the divider of tile offsets.
	/// </summary>
	private const float ImageTileOffsetDevider = 100f;

	/// <summary>
	/// Represents the divider of relative sizes.
	/// </summary>
	private const float HundredDevider = 100f;

	/// <summary>
	/// Represents the divider of absolute raster sizes.
	/// </summary>
	private const float BigDevider = 1000f;

	/// <summary>
	/// Represents the divider of absolute image sizes.
	/// </summary>
	private const float BigDevider2 = 254000f;

	/// <summary>
	/// Represents the image header flag.
	/// </summary>
	private const byte ImageHeaderTag = 1;

	/// <summary>
	/// Represents the payload type.
	/// </summary>
	private readonly FillTypes initType;

	/// <summary>
	/// Initializes a new instance of the <see cref="CmxFillStyleReader"/> class.
	/// </summary>
	/// <param name="payloadType">Type of the payload.</param>
	public CmxFillStyleReader(FillTypes payloadType)
	{
		this.initType = payloadType;
	}

	/// <summary>
	/// Assigns the raster fill style.
	/// </summary>
	/// <param name="b">The data.</param>
	/// <param name="fillStyle">The fill style.</param>
	public void Write(NestedStreamContext b, CmxFillStyle fillStyle)
	{
		AssignRasterFillStyle(b, fillStyle);
	}

	/// <summary>
	/// Checks the flags.
	/// </summary>
	/// <param name="b">The data.</param>
	/// <param name="fillStyle">The fill style.</param>
	/// <param name="flag">The flag.</param>
	/// <param name="param">The parameter.</param>
	public void WriteWithHeader(NestedStreamContext b, CmxFillStyle fillStyle, byte flag, int param)
	{
		if (flag == ImageHeaderTag)
		{
			AssignImageFillStyle(b, fillStyle);
		}
	}

	/// <summary>
	/// Arranges the parameters.
	/// </summary>
	/// <param name="b">The data.</param>
	/// <param name="fillStyle">The fill style.</param>
	/// <param name="param">The parameter.</param>
	public void WriteWithTag(NestedStreamContext b, CmxFillStyle fillStyle, ushort param)
	{
		fillStyle.FillType = initType;
		b.GetOptions().Push(fillStyle);
	}

	/// <summary>
	/// Assigns the raster fill style.
	/// </summary>
	/// <param name="bagData">The pushed data.</param>
	/// <param name="style">The CMX fill style.</param>
	private void AssignRasterFillStyle(NestedStreamContext bagData, CmxFillStyle style)
	{
		ushort imageInd = bagData.GetActiveWriter().ReadUInt16();
		int width = bagData.GetActiveWriter().ReadInt32();
		int height = bagData.GetActiveWriter().ReadInt32();

		float imageTileOffsetX = bagData.GetActiveWriter().ReadUInt16() / ImageTileOffsetDevider;
		float imageTileOffsetY = bagData.GetActiveWriter().ReadUInt16() / ImageTileOffsetDevider;
		float rcpOffset = bagData.GetActiveWriter().ReadUInt16() / ImageTileOffsetDevider;

		ushort imageFlags = bagData.GetActiveWriter().ReadUInt16();

		bagData.GetActiveStream().Seek(1, SeekOrigin.Current);

		bool imageIsRelative = ((imageFlags >> 2) & 0x0001) > 0;

		float imageWidth;
		float imageHeight;
		if (imageIsRelative)
		{
			imageWidth = width / HundredDevider;
			imageHeight = height / HundredDevider;
		}
		else
		{
			imageWidth = width / BigDevider;
			imageHeight = height / BigDevider;
		}

		ushort colorIndex1 = bagData.GetActiveWriter().ReadUInt16();
		ushort colorIndex2 = bagData.GetActiveWriter().ReadUInt16();
		bagData.GetActiveWriter().ReadUInt16(); // Skip two bytes

		style.Color1 = bagData.GetBuffer().GetColorReferences()[colorIndex1];
		style.Color2 = bagData.GetBuffer().GetColorReferences()[colorIndex2];
		CmxImageFill image = GetImageFillOrAssign(style);

		// If container has image, add it
		if (bagData.GetBuffer().GetDocumentImages()[imageInd] != null)
		{
			image.Images = bagData.GetBuffer().GetDocumentImages()[imageInd].ToArray();
		}

		image.TileOffsetX = imageTileOffsetX;
		image.TileOffsetY = imageTileOffsetY;
		image.RcpOffset = rcpOffset;
		image.PatternWidth = imageWidth;
		image.PatternHeight = imageHeight;
		image.IsRelative = imageIsRelative;
		image.OffsetType = (imageFlags & 0x0001) > 0 ? TileOffsetTypes.Column : TileOffsetTypes.Row;
		image.Rotate180 = ((imageFlags >> 1) & 0x0001) > 0;
	}

	/// <summary>
	/// Assigns the image fill style.
	/// </summary>
	/// <param name="bagData">The pushed data.</param>
	/// <param name="style">The CMX fill style.</param>
	private void AssignImageFillStyle(NestedStreamContext bagData, CmxFillStyle style)
	{
		ushort imageInd = bagData.GetActiveWriter().ReadUInt16();
		bagData.GetActiveStream().Seek(3, SeekOrigin.Current);

		int width = bagData.GetActiveWriter().ReadInt32();
		int height = bagData.GetActiveWriter().ReadInt32();

		float imageTileOffsetX = bagData.GetActiveWriter().ReadUInt16() / ImageTileOffsetDevider;
		float imageTileOffsetY = bagData.GetActiveWriter().ReadUInt16() / ImageTileOffsetDevider;
		float rcpOffset = bagData.GetActiveWriter().ReadUInt16() / ImageTileOffsetDevider;

		ushort imageFlags = bagData.GetActiveWriter().ReadUInt16();

		bagData.GetActiveStream().Seek(1, SeekOrigin.Current);

		bool imageIsRelative = ((imageFlags >> 2) & 0x0001) > 0;

		float imageWidth;
		float imageHeight;
		if (imageIsRelative)
		{
			imageWidth = width / HundredDevider;
			imageHeight = height / HundredDevider;
		}
		else
		{
			imageWidth = width / BigDevider2;
			imageHeight = height / BigDevider2;
		}

		ushort colorInd1 = bagData.GetActiveWriter().ReadUInt16();
		ushort colorInd2 = bagData.GetActiveWriter().ReadUInt16();
		bagData.GetActiveWriter().ReadUInt16(); // Skip two bytes

		style.Color1 = bagData.GetBuffer().GetColorReferences()[colorInd1];
		style.Color2 = bagData.GetBuffer().GetColorReferences()[colorInd2];
		CmxImageFill image = GetImageFillOrAssign(style);

		// If container has image, add it
		if (bagData.GetBuffer().GetDocumentImages()[imageInd] != null)
		{
			image.Images = bagData.GetBuffer().GetDocumentImages()[imageInd].ToArray();
		}

		image.TileOffsetX = imageTileOffsetX;
		image.TileOffsetY = imageTileOffsetY;
		image.RcpOffset = rcpOffset;
		image.PatternWidth = imageWidth;
		image.PatternHeight = imageHeight;
		image.IsRelative = imageIsRelative;
		image.OffsetType = (imageFlags & 0x0001) > 0 ? TileOffsetTypes.Column : TileOffsetTypes.Row;
		image.Rotate180 = ((imageFlags >> 1) & 0x0001) > 0;
	}

	/// <summary>
	/// Gets or assigns new instance of image fill for current CMX fill style.
	/// </summary>
	/// <param name="style">The CMX fill style.</param>
	/// <returns>Returns image fill</returns>
	private CmxImageFill GetImageFillOrAssign(CmxFillStyle style)
	{
		return style.ImageFill ?? (style.ImageFill = new CmxImageFill());
	}
}
