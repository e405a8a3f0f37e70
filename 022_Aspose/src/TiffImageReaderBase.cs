using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal abstract class TiffImageReaderBase : DisposableObject, IBufferEstimator, IRegionSetter, IInfoHolder
{
	protected readonly long streamOffset;
	protected readonly TiffStreamReader reader;
	protected readonly ITiffMetadata image;

	private BlockKind options;

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffImageReaderBase"/> class.
	/// </summary>
	/// <param name="reader">The reader.</param>
	/// <param name="position">The position.</param>
	/// <param name="page">The page.</param>
	/// <exception cref="ArgumentNullException">reader, page</exception>
	protected TiffImageReaderBase(TiffStreamReader reader, long position, ITiffMetadata page)
	{
		if (reader == null)
			throw new ArgumentNullException("reader");

		if (page == null)
			throw new ArgumentNullException("page");

		this.reader = reader;
		this.streamOffset = position;

		this.image = page;

		// The options start from the page's image and can be replaced later through the property.
		this.options = ((Image)page.zhr()).jli();
	}

	/// <summary>
	/// Gets or sets the options.
	/// </summary>
	public BlockKind Options
	{
		get { return this.options; }
		set { this.options = value; }
	}

	/// <summary>
	/// Sets the region to read.
	/// </summary>
	/// <param name="rect">The rect.</param>
	public abstract void SetRegion(Rectangle rect);

	/// <summary>
	/// Gets the required bytes per point.
	/// </summary>
	/// <returns>The required bytes.</returns>
	public abstract ulong GetRequiredBytes();

	/// <summary>
	/// Gets the rectangle bytes per page.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <returns>Bytes per page in selected rectangle.</returns>
	public ulong EstimateBytes(Rectangle rect)
	{
		// Height times stride; for example a 10 by 4 region at 3 bytes per point gives 4 * 30 =
		// 120 bytes.
		return (ulong)rect.Height * this.EstimateStride(rect);
	}

	/// <summary>
	/// Gets the rectangle bytes per row.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <returns>Bytes per row in selected rectangle.</returns>
	public ulong EstimateStride(Rectangle rect)
	{
		// Width times the per-point size from the derived reader; the ulong casts keep large
		// regions from overflowing int.
		return (ulong)rect.Width * this.GetRequiredBytes();
	}
}
