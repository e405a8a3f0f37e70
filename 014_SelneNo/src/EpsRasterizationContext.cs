/*
 * Gathers, from an EPS image and optional rasterization options, the geometry needed to place the
 * image on a page: page size, content bounds, bounding box, borders, flip state, background colour
 * and text replacements. Pixel sizes are converted to points along the way. CreateTransform turns
 * these values into the 2D transform that maps content onto the page.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Eps;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Serialized)]
internal sealed class EpsRasterizationContext
{
	private SelneNo.SizeF pageSize;

	private System.Drawing.RectangleF contentBounds;

	private System.Drawing.RectangleF boundingBox;

	private SelneNo.Color backgroundColor;

	private float borderX;

	private float borderY;

	private bool isFlipped;

	private Dictionary<string, string> textMapping;

	[DefaultConstructor]
	public EpsRasterizationContext(EpsImage epsImage, VectorRasterizationOptions options)
	{
		this.BoundingBox = GraphicsConversions.ToDrawing(epsImage.BoundingBox);
		// The image bounds are converted from pixels to points here, while BoundingBox above is
		// taken in the image's own units without conversion.
		this.ContentBounds = UnitConverter2.PixelsRectangleToPoints((System.Drawing.RectangleF)GraphicsConversions.ToDrawing(epsImage.Bounds));
		this.IsFlipped = epsImage.IsFlipped;
		VectorRasterizationOptions rasterizationOptions = options;
		// The image's own bounds set the page size in three cases: there are no options, their
		// page size is empty, or it equals the image size. Otherwise the requested size is used.
		// Both paths convert pixels to points.
		if (rasterizationOptions == null || rasterizationOptions.PageSize.IsEmpty || rasterizationOptions.PageSize == (SelneNo.SizeF)epsImage.Size)
		{
			this.PageSize = new SelneNo.SizeF((float)UnitConverter2.PixelsToPoints((double)epsImage.Bounds.Width), (float)UnitConverter2.PixelsToPoints((double)epsImage.Bounds.Height));
		}
		else
		{
			this.PageSize = new SelneNo.SizeF((float)UnitConverter2.PixelsToPoints((double)rasterizationOptions.PageSize.Width), (float)UnitConverter2.PixelsToPoints((double)rasterizationOptions.PageSize.Height));
		}
		// Without options the borders stay 0, BackgroundColor keeps its default value and
		// TextMapping stays null.
		if (rasterizationOptions != null)
		{
			this.BorderX = (float)UnitConverter2.PixelsToPoints((double)rasterizationOptions.BorderX);
			this.BorderY = (float)UnitConverter2.PixelsToPoints((double)rasterizationOptions.BorderY);
			this.BackgroundColor = rasterizationOptions.BackgroundColor;
			this.TextMapping = rasterizationOptions.ReplaceTextMapping;
		}
	}

	[Serialized]
	public SelneNo.SizeF PageSize
	{
		get
		{
			return this.pageSize;
		}
		private set
		{
			this.pageSize = value;
		}
	}

	[Serialized]
	public System.Drawing.RectangleF ContentBounds
	{
		get
		{
			return this.contentBounds;
		}
		private set
		{
			this.contentBounds = value;
		}
	}

	[Serialized]
	public System.Drawing.RectangleF BoundingBox
	{
		get
		{
			return this.boundingBox;
		}
		private set
		{
			this.boundingBox = value;
		}
	}

	[Serialized]
	public SelneNo.Color BackgroundColor
	{
		get
		{
			return this.backgroundColor;
		}
		private set
		{
			this.backgroundColor = value;
		}
	}

	[Serialized]
	public float BorderX
	{
		get
		{
			return this.borderX;
		}
		private set
		{
			this.borderX = value;
		}
	}

	[Serialized]
	public float BorderY
	{
		get
		{
			return this.borderY;
		}
		private set
		{
			this.borderY = value;
		}
	}

	[Serialized]
	public bool IsFlipped
	{
		get
		{
			return this.isFlipped;
		}
		private set
		{
			this.isFlipped = value;
		}
	}

	[Serialized]
	public Dictionary<string, string> TextMapping
	{
		get
		{
			return this.textMapping;
		}
		set
		{
			this.textMapping = value;
		}
	}

	/// <summary>
	/// Calls run in this order: border translation, content-to-page scaling and, for flipped
	/// images, a translation followed by a -1 Y scale. A 200 by 100 point content area on a 400 by
	/// 300 point page scales by 2 horizontally and 3 vertically.
	/// </summary>
	public Transform2D CreateTransform()
	{
		Transform2D transform = new Transform2D();
		transform.Translate(this.BorderX, this.BorderY);
		transform.Scale(this.PageSize.Width / this.ContentBounds.Width, this.PageSize.Height / this.ContentBounds.Height);
		if (this.IsFlipped)
		{
			// For a bounding box at (10, 20) sized 100 by 50, the translation is (-10, 70) before
			// Y is mirrored.
			transform.Translate(-this.BoundingBox.X, this.BoundingBox.Y + this.BoundingBox.Height);
			transform.Scale(1f, -1f);
		}
		return transform;
	}
}
