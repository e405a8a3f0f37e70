/*
 * Applies text signatures to Word documents and removes native text watermarks, and each method
 * returns how many changes it made. Both methods act only when the native document is a
 * ZenbeMex.Document; otherwise they return zero.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed partial class WordTextSignatureProcessor : TypeCache<WordTextSignatureProcessor>, ISignatureHandler3
{
	public int ApplyTextSignature(SignatureDocumentHandler2 handler, TextSignature signature)
	{
		int count = 0;
		ZenbeMex.Document document = handler.GetDocument().GetNativeDocument() as ZenbeMex.Document;
		if (document != null)
		{
			count += ApplySignature(document, signature, handler);
		}
		return count;
	}

	public int ApplyTextSignatures(WordsSignatureContext context, TextSignatureMetaInfo info)
	{
		int count = 0;
		// Removal happens only for native watermark info.
		if (WatermarkOptionsHelper.IsNativeWatermarkInfo(info))
		{
			ZenbeMex.Document document = context.GetDocument().GetNativeDocument() as ZenbeMex.Document;
			if (document != null)
			{
				// Only a text watermark is removed, so the count is at most 1.
				if (WatermarkOptionsHelper.GetWatermarkType(document) == ZenbeMex.WatermarkType.Text)
				{
					document.Watermark.Remove();
					count++;
				}
			}
		}
		return count;
	}
}
