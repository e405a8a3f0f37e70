/*
 * Holds the placed resource and data source of a linked smart object, loads the linked content's
 * pixels and works out where that content goes. LoadPixels opens the source as embedded bytes or a
 * file and reads every pixel. It records content bounds either from the union of a PSD's layers or
 * by scanning other images for non-transparent pixels. The static ComputeBounds combines
 * ComputeScaledSize and ComputeOffset to place content of given bounds on a smart object layer
 * according to an anchor.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;
using System;
using System.IO;

internal sealed class LinkedSmartObjectInfo : IBoundsProvider
{
	private PlacedResource placedResource;

	private LinkDataSource dataSource;

	private Rectangle contentBounds;

	/// <summary>
	/// True only when there is a placed resource and a source that OpenSource can open; other
	/// sources make OpenSource throw.
	/// </summary>
	public bool IsSourceSupported
	{
		get
		{
			if (this.placedResource != null && this.dataSource is LiFdDataSource)
			{
				return true;
			}
			if (this.placedResource != null && this.dataSource is LiFeDataSource)
			{
				return true;
			}
			return false;
		}
	}

	public LinkedSmartObjectInfo(PlacedResource placedResource, LinkDataSource dataSource)
	{
		this.placedResource = placedResource;
		this.dataSource = dataSource;
	}

	/// <summary>
	/// Set only by LoadPixels, so it holds its default value until pixels are loaded.
	/// </summary>
	public Rectangle ContentBounds
	{
		get
		{
			return this.contentBounds;
		}
	}

	private void SetContentBounds(Rectangle bounds)
	{
		this.contentBounds = bounds;
	}

	public Rectangle GetBounds()
	{
		return this.placedResource.Bounds;
	}

	/// <summary>
	/// step is the sampling interval for the transparency scan of non-PSD content. The returned
	/// rectangle starts at 0, 0 and spans the whole loaded image, and the source stream is disposed
	/// before returning.
	/// </summary>
	internal PixelsData LoadPixels(int step)
	{
		using (Stream sourceStream = LinkedSmartObjectInfo.OpenSource(this.dataSource))
		{
			Rectangle rectangle;
			int[] array;
			// PSD content takes its bounds from its layers; anything else is loaded as a single
			// layer and scanned.
			if (this.dataSource.FileType == "psd")
			{
				using (PsdImage psdImage = (PsdImage)Image.Load(sourceStream))
				{
					rectangle = new Rectangle(0, 0, psdImage.Width, psdImage.Height);
					array = psdImage.LoadArgb32Pixels(rectangle);
					this.SetContentBounds(LinkedSmartObjectInfo.ComputeLayersBounds(psdImage.Layers, psdImage.Bounds));
				}
			}
			else
			{
				using (Layer layer = new Layer(sourceStream))
				{
					rectangle = new Rectangle(0, 0, layer.Width, layer.Height);
					array = layer.LoadArgb32Pixels(rectangle);
					this.SetContentBounds(LinkedSmartObjectInfo.ComputeContentBounds(layer, step));
				}
			}
			return new PixelsData(array, rectangle);
		}
	}

	internal static Point ComputeOffset(SmartObjectLayer layer, SmartObjectAnchor anchor, Size size)
	{
		// By default the new size is centred on the layer: top 100, height 50 and new height 70
		// give a top of 90.
		int top = layer.Top - (size.Height - layer.Size.Height) / 2;
		int left = layer.Left - (size.Width - layer.Size.Width) / 2;
		// Top/KeepHeight and Left/KeepWidth fix only one edge, so the other axis stays centred.
		switch (anchor)
		{
		case SmartObjectAnchor.Bottom:
			top = layer.Bottom - size.Height;
			break;
		case SmartObjectAnchor.Top:
		case SmartObjectAnchor.KeepHeight:
			top = layer.Top;
			break;
		case SmartObjectAnchor.Left:
		case SmartObjectAnchor.KeepWidth:
			left = layer.Left;
			break;
		case SmartObjectAnchor.Right:
			left = layer.Right - size.Width;
			break;
		case SmartObjectAnchor.KeepSize:
			top = layer.Top;
			left = layer.Left;
			break;
		}
		return new Point(left, top);
	}

	internal static Rectangle ComputeBounds(SmartObjectLayer layer, Rectangle contentBounds, SmartObjectAnchor anchor)
	{
		Size size = LinkedSmartObjectInfo.ComputeScaledSize(layer, contentBounds, anchor);
		Point point = LinkedSmartObjectInfo.ComputeOffset(layer, anchor, size);
		return new Rectangle(point, size);
	}

	internal static Size ComputeScaledSize(SmartObjectLayer layer, Rectangle contentBounds, SmartObjectAnchor anchor)
	{
		int width = layer.Size.Width;
		int height = layer.Size.Height;
		int contentsWidth = layer.ContentsBounds.Width;
		int contentsHeight = layer.ContentsBounds.Height;
		int targetWidth = contentBounds.Width;
		int targetHeight = contentBounds.Height;
		// Layer size is scaled by the ratio of the given content bounds to the layer's current
		// contents bounds: a 200-wide layer whose contents are 100 wide, given 150-wide bounds,
		// becomes 300 wide.
		double scaleX = (double)targetWidth / (double)contentsWidth;
		double scaleY = (double)targetHeight / (double)contentsHeight;
		// Math.Round with no mode rounds halves to even, so 2.5 becomes 2.
		int scaledWidth = (int)Math.Round((double)width * scaleX, 0);
		int scaledHeight = (int)Math.Round((double)height * scaleY, 0);
		// Keep anchors restore the layer's own size on the named axis or axes.
		switch (anchor)
		{
		case SmartObjectAnchor.KeepHeight:
			scaledHeight = height;
			break;
		case SmartObjectAnchor.KeepWidth:
			scaledWidth = width;
			break;
		case SmartObjectAnchor.KeepSize:
			scaledWidth = width;
			scaledHeight = height;
			break;
		}
		return new Size(scaledWidth, scaledHeight);
	}

	/// <summary>
	/// Finds the box of pixels whose alpha (the top ARGB byte) is non-zero. Top and bottom are
	/// sought in every step-th column, and left and right in every step-th row between them, so a
	/// larger step is faster but can miss thin content. The result is inclusive: edges 2 and 5 give
	/// a width of 4.
	/// </summary>
	private static Rectangle ComputeContentBounds(RasterImage image, int step)
	{
		int left = int.MaxValue;
		int top = int.MaxValue;
		int right = 0;
		int bottom = 0;
		int[] array = image.LoadArgb32Pixels(new Rectangle(0, 0, image.Width, image.Height));
		for (int i = 0; i < image.Width; i += step)
		{
			for (int j = 0; j < image.Height; j++)
			{
				if (j < top)
				{
					int index = i + j * image.Width;
					byte alpha = (byte)(array[index] >> 24);
					if (alpha > 0)
					{
						top = j;
					}
				}
			}
		}
		for (int k = 0; k < image.Width; k += step)
		{
			// Scans only rows below the top already found.
			for (int j = image.Height - 1; j > top; j--)
			{
				if (j > bottom)
				{
					int index = k + j * image.Width;
					byte alpha = (byte)(array[index] >> 24);
					if (alpha > 0)
					{
						bottom = j;
					}
				}
			}
		}
		for (int j = top; j <= bottom; j += step)
		{
			for (int k = 0; k < image.Width; k++)
			{
				if (k < left)
				{
					int index = k + j * image.Width;
					byte alpha = (byte)(array[index] >> 24);
					if (alpha > 0)
					{
						left = k;
					}
				}
			}
		}
		for (int j = top; j <= bottom; j += step)
		{
			for (int k = image.Width - 1; k > left; k--)
			{
				if (k > right)
				{
					int index = k + j * image.Width;
					byte alpha = (byte)(array[index] >> 24);
					if (alpha > 0)
					{
						right = k;
					}
				}
			}
		}
		return new Rectangle(left, top, right - left + 1, bottom - top + 1);
	}

	/// <summary>
	/// Unions the rectangles returned by each layer's ammo(), then clamps the union to the canvas.
	/// Right and bottom are exclusive edges, checked against the canvas width and height.
	/// </summary>
	private static Rectangle ComputeLayersBounds(Layer[] layers, Rectangle canvasBounds)
	{
		int left = int.MaxValue;
		int top = int.MaxValue;
		int right = 0;
		int bottom = 0;
		Layer[] array = layers;
		foreach (Layer layer in array)
		{
			if (layer.ammo().X < left)
			{
				left = layer.ammo().X;
			}
			if (layer.ammo().Y < top)
			{
				top = layer.ammo().Y;
			}
			if (layer.ammo().X + layer.ammo().Width > right)
			{
				right = layer.ammo().X + layer.ammo().Width;
			}
			if (layer.ammo().Y + layer.ammo().Height > bottom)
			{
				bottom = layer.ammo().Y + layer.ammo().Height;
			}
		}
		if (canvasBounds.Left > left)
		{
			left = canvasBounds.Left;
		}
		if (canvasBounds.Top > top)
		{
			top = canvasBounds.Top;
		}
		if (canvasBounds.Width < right)
		{
			right = canvasBounds.Width;
		}
		if (canvasBounds.Height < bottom)
		{
			bottom = canvasBounds.Height;
		}
		return new Rectangle(left, top, right - left, bottom - top);
	}

	private static Stream OpenSource(LinkDataSource source)
	{
		LiFdDataSource embeddedSource = source as LiFdDataSource;
		if (embeddedSource != null)
		{
			// Embedded link: the data bytes become the stream.
			return new MemoryStream(embeddedSource.Data);
		}
		LiFeDataSource externalSource = source as LiFeDataSource;
		if (externalSource != null)
		{
			// External link: the stored path is parsed as a URI and its local path is opened for
			// reading.
			Uri uri = new Uri(externalSource.FullPath);
			return File.OpenRead(uri.LocalPath);
		}
		throw new ArgumentException("Unsupported LinkDataSource type");
	}
}
