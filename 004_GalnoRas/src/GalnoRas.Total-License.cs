/*
 * Hands image conversions to a ConversionPassthrough step when the options ask for more than a
 * plain conversion: certain target formats, a size or non-96 resolution, grayscale, rotation, flip
 * or tone changes, a watermark on a note, CAD or project document, or a multi-page CAD or project
 * document. Options that are not image options, or that ask for none of these, leave the document
 * unchanged. TaskRunner adds helpers for printing, checking license status and rewrapping
 * exceptions.
 */
using System;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class ImageConversionStep : IConvertProcessor
{
	private readonly ConverterSettings _converterSettings;

	public ImageConversionStep(ConverterSettings converterSettings)
	{
		_converterSettings = converterSettings;
	}

	public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions quavaLioption, CancellationToken cancellationToken = default(CancellationToken))
	{
		ImageQuavaLioptions imageQuavaLioptions = quavaLioption as ImageQuavaLioptions;

		if (imageQuavaLioptions == null)
			return document;

		// The checks short-circuit left to right, so the first true one stops the rest; e.g. a Psd
		// target triggers the pass-through before any size or document check runs.
		if (ToolsTotalHandleError(imageQuavaLioptions) || HandleErrors(imageQuavaLioptions) || HandleGrayScaleErrors(imageQuavaLioptions) || HandleRotateErrors(imageQuavaLioptions) || HandleFlipErrors(imageQuavaLioptions) || ToolsTotalHandleError(document, imageQuavaLioptions) || ToolsTotalHandleError(document))
		{
			ConversionPassthrough handler = new ConversionPassthrough(_converterSettings);
			return handler.Process(document, quavaLioption, cancellationToken);
		}

		return document;
	}

	private bool ToolsTotalHandleError(ImageQuavaLioptions options)
	{
		return options.Format == ImageFileType.Psb || options.Format == ImageFileType.Psd || options.Format == ImageFileType.Svgz;
	}

	private bool HandleErrors(ImageQuavaLioptions options)
	{
		// Width 0, Height 0 and a 96 by 96 resolution give false; a width of 800 or a horizontal
		// resolution of 150 gives true.
		return options.Width > 0 || options.Height > 0 || options.HorizontalResolution != 96 || options.VerticalResolution != 96;
	}

	private bool HandleRotateErrors(ImageQuavaLioptions options) => options.RotateAngle != 0;

	private bool HandleGrayScaleErrors(ImageQuavaLioptions options) => options.Grayscale;

	private bool HandleFlipErrors(ImageQuavaLioptions options)
	{
		return options.FlipMode != ImageFlipModes.None || options.Brightness != 0 || options.Gamma != 0f || options.Contrast != 0;
	}

	private bool ToolsTotalHandleError(IConvertibleDocument document, ImageQuavaLioptions options)
	{
		// A watermark matters only for these three document kinds; any other document returns
		// false even with a watermark set.
		if (document is NoteDocumentLoader || document is CadDocumentLoader || document is ProjectDocumentInfoProvider)
		{
			return options.Watermark != null;
		}
		return false;
	}

	private bool ToolsTotalHandleError(IConvertibleDocument document)
	{
		// A CAD or project document with two or more pages triggers the pass-through; a single
		// page does not.
		if (document is CadDocumentLoader || document is ProjectDocumentInfoProvider)
		{
			return document.PageCount > 1;
		}

		return false;
	}
}

internal static class TaskRunner
{
	public static void Print(string fireDir)
	{
		AgentInfo.Print(fireDir);
	}

	public static bool IsReady()
	{
		return MeteredLicense.GetLicenseStatus() == LicenseState2.Licensed;
	}

	private static T FormatStepValue<T>(ResultFunc<T> action)
	{
		var result = default(T);
		try
		{
			result = action();
		}
		catch (Exception exception)
		{
			// Only the message is carried over; the caught exception is not attached as the inner
			// exception.
			throw new InvalidOperationException(exception.Message);
		}
		return result;
	}

	private delegate T0 ResultFunc<T0>();
}
