/*
 * A conversion job that declares, through CanSaveTo, which conversions it supports: each source
 * type in CadConverter2.CanLoad is paired with ten presentation output types via
 * ConversionJob.PairFileTypes. The constructor builds an ImageToWordConverter from the output
 * settings and the GetQuavaLioptions value. Writing a single output page always throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class PresentationConverter4 : ConversionJob
{
	private readonly ImageToWordConverter imageConverter;

	public PresentationConverter4(ConverterOptions options) : 
			base(
			    options)
	{
		// The base constructor has already run here, so both getters see whatever state
		// ConversionJob set up from the options.
		this.imageConverter = new ImageToWordConverter(
		       this.GetOutputSettings(), 
		       this.GetQuavaLioptions());
	}

	/// <summary>
	/// Gets a list of supported conversions.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = 
	    ConversionJob.PairFileTypes(
	        CadConverter2.CanLoad,
	        new GalnoRas.Conversion.FileTypes.FileType[]
	        {
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Ppt,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Pps,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Pptx,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Ppsx,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Odp,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Otp,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Potx,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Potm,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Pptm,
	        GalnoRas.Conversion.FileTypes.PresentationFileType.Ppsm
	        });

	   /// <summary>
	   /// Saving a single page is not supported.
	   /// </summary>
	   /// <param name="saveOptions">The document to save.</param>
	   /// <param name="stream">Where to save the result to.</param>
	   /// <param name="pageNumber">The page number.</param>
	   /// <param name="cancellationToken">Cancellation Token</param>
	   protected   override  void  WriteOutputPage(IConvertibleDocument saveOptions, System.IO.Stream stream, int pageNumber, System.Threading.CancellationToken cancellationToken = default)  =>
	    throw new NotSupportedException("Saving cad by page is not supported");
}
