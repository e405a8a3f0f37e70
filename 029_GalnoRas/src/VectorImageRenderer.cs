/*
 * Loads a CDR or CMX multi-page image from the source stream and serves page counts, page sizes,
 * page descriptions and saves. LoadImage rejects any other format, so the Payload-based methods
 * work on one of these two types; page numbers are 1-based throughout. Before saving,
 * rasterization options for the detected format are placed on the caller's options, sized to the
 * whole image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cmx;
using SelneNo.ImageOptions;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class VectorImageRenderer : ImageHandlerBase<VectorMultipageImage>
{
	public VectorImageRenderer(ILogger logger)
		: base(logger)
	{
	}

	private bool IsCdr()
	{
		return this.Payload() is CdrImage;
	}

	private bool IsCmx()
	{
		return this.Payload() is CmxImage;
	}

	public bool IsVectorFormat()
	{
		return this.IsCdr() || this.IsCmx();
	}

	/// <summary>
	/// Overwrites the caller's VectorRasterizationOptions, so the same options object carries the
	/// new value after the call.
	/// </summary>
	public void SaveImage(Stream stream, ImageOptionsBase options)
	{
		if (this.IsVectorFormat())
		{
			options.VectorRasterizationOptions = this.CreateRasterizationOptions();
		}

		this.Payload().Save(stream, options);
	}

	/// <summary>
	/// Page 1 is array index 0; a number outside the Pages array throws from the array indexer.
	/// </summary>
	public void SavePage(int pageNumber, Stream stream, ImageOptionsBase options)
	{
		if (this.IsVectorFormat())
		{
			options.VectorRasterizationOptions = this.CreateRasterizationOptions();
		}

		this.Payload().Pages[pageNumber - 1].Save(stream, options);
	}

	/// <summary>
	/// Throws InvalidOperationException for anything other than CDR or CMX. PageSize comes from the
	/// whole image, so single-page saves use that size too.
	/// </summary>
	public VectorRasterizationOptions CreateRasterizationOptions()
	{
		VectorRasterizationOptions vectorRasterizationOptions;
		if (this.IsCdr())
		{
			vectorRasterizationOptions = new CdrRasterizationOptions();
		}
		else if (this.IsCmx())
		{
			vectorRasterizationOptions = new CmxRasterizationOptions();
		}
		else { throw new InvalidOperationException("This code expected be executed only for CDR and CMX files!"); }

		vectorRasterizationOptions.PageSize = this.Payload().Size;
		return vectorRasterizationOptions;
	}

	protected override int CountPages()
	{
		return this.Payload().Pages.Length;
	}

	protected override GridDimensions GetPageSize(int pageNumber)
	{
		Image page = this.Payload().Pages[pageNumber - 1];
		return new GridDimensions(page.Width, page.Height);
	}

	protected override VectorMultipageImage LoadImage(BaseViewOptions preloadedOptions)
	{
		Image image = ImageLoader3.fla(this.SourceStream(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
		// The loaded image is disposed before throwing, and the message carries the upper-cased
		// format name.
		if (image.FileFormat != FileFormat.Cdr && image.FileFormat != FileFormat.Cmx) { string ffName = image.FileFormat.ToString().ToUpper(); image.Dispose(); throw new GalnoRasViewerException(String.Format("Unexpected error happened while loading vector image. File format: {0}", ffName)); }

		return image as VectorMultipageImage;
	}

	protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		List<Page> pages = this.CreatePages(cancellationToken);
		return new ViewInfo(this.GetFileType(), pages);
	}

	/// <summary>
	/// Pages are numbered from 1 in array order and all marked visible; cancellation is checked
	/// before each page.
	/// </summary>
	private List<Page> CreatePages(CancellationToken cancellationToken)
	{
		List<Page> pages = new List<Page>();
		VectorMultipageImage image = this.Payload();

		int pageNumber = 1;
		foreach (Image pg in image.Pages)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());

			pages.Add(new Page(pageNumber, true, pg.Width, pg.Height));
			pageNumber++;
		}

		return pages;
	}
}
