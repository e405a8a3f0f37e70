using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Drawing.Imaging;

/// <summary>
/// Writes metadata signatures into image property items.
/// </summary>
internal sealed class MetadataSignatureApplier : TypeCache<MetadataSignatureApplier>, ISigner
{
	/// <summary>
	/// Write metadata.
	/// </summary>
	/// <param name="processor">Signature processor which holds the image and the options.</param>
	public void Sign(SignedDocumentProcessor processor)
	{
		// The format check runs first, so a DICOM document is reported even when there is nothing
		// to write.
		ValidateFormat(processor);
		ImageSignature2 signature = processor as ImageSignature2;

		// Nothing is written when there is no input or the option list is empty.
		if (signature.GetProcessInput() == null || signature.GetSignOptions().GetItems().Count <= 0) // Check metadata signature array size
		{
			return;
		}

		System.Drawing.Image img = signature.GetOrLoadImage();
		int? sz = img?.PropertyItems?.Length;

		// Signatures go only into an image that already has property items; an image without any
		// is left unchanged.
		if (img != null && sz.GetValueOrDefault() > 0) // Check array of properties exists (size > 0)
		{
			// The last existing property item serves as the template that every signature is
			// filled into.
			PropertyItem x = img.PropertyItems[sz.GetValueOrDefault() - 1];

			foreach (SignOptions opt in signature.GetSignOptions().GetItems())
			{
				MetadataSignOptions metadataSign = opt as MetadataSignOptions;
				if (metadataSign != null)
				{
					try
					{
						foreach (MetadataSignature metadata in metadataSign.Signatures)
						{
							WriteSignature(img, metadata, x);
							// Each signature is recorded and logged right after it is written into
							// the image.
							metadataSign.AddSignature(new object[] { metadata });
							processor.LogSignatureAdded(metadataSign, 0);
						}

						// Progress is raised once per metadata option, after all of its
						// signatures; a false result ends the whole run.
						if (!signature.RaiseProcessProgress())
						{
							return;
						}
					}
					finally
					{
						// Complete runs even when writing throws or when progress stops the run.
						metadataSign.Complete();
					}
				}
			}
		}
	}

	/// <summary>
	/// Write metadata.
	/// </summary>
	/// <param name="processor">Signature processor.</param>
	/// <param name="options">Sign options.</param>
	public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
	{
		ValidateFormat(processor);
	}

	/// <summary>
	/// Write metadata signature.
	/// </summary>
	/// <param name="img">An image where save signature.</param>
	/// <param name="signature">Signature to write.</param>
	/// <param name="p">Property item, where to save signature.</param>
	private static void WriteSignature(System.Drawing.Image img, MetadataSignature signature, PropertyItem p)
	{
		ImageMetadataSignature n = signature as ImageMetadataSignature;

		// Signatures that are not image metadata, and a missing template item, are skipped without
		// error.
		if (n != null && p != null)
		{
			p = n.FillPropertyItem(p);
			img.SetPropertyItem(p); // Save signature object
		}
	}

	/// <summary>
	/// Validate metadata for DICOM.
	/// </summary>
	/// <param name="metadata">Processor to check.</param>
	private static void ValidateFormat(SignedDocumentProcessor metadata)
	{
		if (metadata.GetDocumentFormat() == DocumentFormat2.Dcm) // Check DICOM format
		{
			ErrorReporter2.Report("GALNORAS.SIGNATURE.METADATA.VALIDATION.DICOM", Array.Empty<object>());
		}
	}
}
