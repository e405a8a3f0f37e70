/*
 * Matches stored text-signature meta info against an existing signature by page, type, text and
 * position within a tolerance, and builds a new TextSignature from such meta info.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class TextSignatureHandler : SignatureMatcher
{
	internal override bool Matches(SignatureMetaInfo signatureMetaInfo, BaseSignature baseSignature)
	{
		TextSignature textSignature = baseSignature as TextSignature;
		TextSignatureMetaInfo textSignatureMetaInfo = signatureMetaInfo as TextSignatureMetaInfo;
		// Both objects must be the text kinds, and the meta Text is compared with GetFontName(). A
		// signature with no page number counts as page 0.
		if (textSignatureMetaInfo == null || textSignature == null || textSignatureMetaInfo.Text != textSignature.GetFontName() || textSignatureMetaInfo.SignatureType != baseSignature.SignatureType || textSignatureMetaInfo.PageNumber != (baseSignature.PageNumber ?? 0))
		{
			return false;
		}
		// PDF documents use GetPdfTolerance, and all others use GetDefaultTolerance.
		int tolerance = ((baseSignature.GetDocumentType() != DocumentType.Pdf) ? GetDefaultTolerance() : GetPdfTolerance());
		// Top is checked only after left, width and height all pass.
		bool flag = IsWithinTolerance(textSignatureMetaInfo.Left, baseSignature.GetOriginalLeft(), tolerance) && IsWithinTolerance(textSignatureMetaInfo.Width, baseSignature.GetOriginalWidth(), tolerance) && IsWithinTolerance(textSignatureMetaInfo.Height, baseSignature.GetOriginalHeight(), tolerance);
		if (flag)
		{
			if (baseSignature.GetDocumentType() == DocumentType.Pdf)
			{
				int topTolerance = tolerance;
				// A PDF native text signature gets a fixed top tolerance of 50 in place of the PDF
				// tolerance. The other three measures keep the PDF tolerance.
				if (textSignatureMetaInfo.SignatureImplementation == TextSignatureImplementation.Native)
				{
					topTolerance = 50;
				}
				flag = IsWithinTolerance(textSignatureMetaInfo.Top, baseSignature.GetOriginalTop(), topTolerance);
			}
			else
			{
				flag = IsWithinTolerance(textSignatureMetaInfo.Top, baseSignature.GetOriginalTop(), tolerance);
			}
		}
		return flag;
	}

	internal override BaseSignature CreateSignature(SignatureMetaInfo signatureMetaInfo)
	{
		// The meta info is read through an as cast, so callers are expected to pass a
		// TextSignatureMetaInfo.
		TextSignatureMetaInfo textSignatureMetaInfo = signatureMetaInfo as TextSignatureMetaInfo;
		TextSignature textSignature = new TextSignature();
		textSignature.SetPageNumber(new int?(textSignatureMetaInfo.PageNumber));
		textSignature.SetSignatureId(textSignatureMetaInfo.GUID);
		textSignature.IsSignature = textSignatureMetaInfo.IsSignature;
		textSignature.SetDeleted(textSignatureMetaInfo.Deleted);
		textSignature.Top = textSignatureMetaInfo.Top;
		textSignature.Left = textSignatureMetaInfo.Left;
		textSignature.Width = textSignatureMetaInfo.Width;
		textSignature.Height = textSignatureMetaInfo.Height;
		textSignature.Text = textSignatureMetaInfo.Text;
		textSignature.Native = textSignatureMetaInfo.Native;
		// Row is stored as the sequence and Col as the priority.
		textSignature.SetSequence(textSignatureMetaInfo.Row);
		textSignature.SetPriority(textSignatureMetaInfo.Col);
		textSignature.CreatedOn = textSignatureMetaInfo.CreatedOn;
		textSignature.ModifiedOn = textSignatureMetaInfo.ModifiedOn;
		// ApplyMetaInfo runs after every field above has been copied.
		textSignature.ApplyMetaInfo(textSignatureMetaInfo);
		return textSignature;
	}
}
