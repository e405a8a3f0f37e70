/*
 * Calls ascg(true), then checks PdfSaveOptions against the formats listed for the current
 * signature type. If the file format is listed, it calls ascg with a localization key and the
 * format's name.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;

internal sealed class SignatureSaveProvider : SignatureProviderBase
{
	/// <summary>
	/// Maps each signature type to the PDF save formats it rejects. The lookup by bbvl() needs that
	/// key to be present, or the Dictionary indexer throws KeyNotFoundException.
	/// </summary>
	private static Dictionary<SignatureType, List<PdfSaveFileFormat>> unsupportedFormats;

	public override void ApplyPdfSaveOptions()
	{
		ascg(true);
		if (bbvm() is PdfSaveOptions)
		{
			PdfSaveOptions pdfSaveOptions;
			if ((pdfSaveOptions = bbvm() as PdfSaveOptions) != null && unsupportedFormats[bbvl()].Contains(pdfSaveOptions.FileFormat))
			{
				string localizationKey = "GALNORAS.SIGNATURE.PROVIDER.WRONGSAVEFORMATTYPE";
				string[] array = new string[1];
				array[0] = pdfSaveOptions.FileFormat.ToString();
				ascg(localizationKey, array);
			}
		}
	}
}
