/*
 * Verifies QR-code options against the presentation taken from the binding. Each
 * QrCodeVerifyOptions in the source list is set invalid and then checked through
 * ISlideSource.bnhb, and the loop stops once the binding reports cancellation; other option kinds
 * are skipped. The overall result comes from the source's cbzj even when no presentation was
 * found. VerifyAt always returns false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

internal sealed class PresentationQrCodeVerifier : TypeCache<PresentationQrCodeVerifier>, IVerifier
{
	public bool Verify2(StyleSourceBinding binding)
	{
		Aspose.Slides.Presentation presentation = ((ISlideSource)binding).__n186368888b1db55f77999d1c();
		if (presentation != null)
		{
			foreach (GalnoRas.Signature.Options.VerifyOptions verifyOptions in binding.GetSource().cbyx())
			{
				GalnoRas.Signature.Options.QrCodeVerifyOptions qrCodeVerifyOptions = verifyOptions as GalnoRas.Signature.Options.QrCodeVerifyOptions;
				if (qrCodeVerifyOptions != null)
				{
					qrCodeVerifyOptions.SetValid(false);
					ISlideSource.bnhb(binding, presentation, (GalnoRas.Signature.Options.TextVerifyOptions)qrCodeVerifyOptions);
					if (binding.GetIsCanceled())
					{
						break;
					}
				}
			}
		}
		return binding.GetSource().cbzj();
	}

	public List<GalnoRas.Signature.Options.VerifyOptions> __nc18cba50c334babb823107f8(StyleSourceBinding binding)
	{
		StyleSourceBinding source = binding;
		List<GalnoRas.Signature.Options.VerifyOptions> list = source.GetSource().cbyx();
		return list;
	}

	public bool VerifyAt(StyleSourceBinding binding, int index, object target, GalnoRas.Signature.Options.VerifyOptions options)
	{
		return false;
	}
}
