/// <summary>
/// Checks the text options in a binding's option list: each TextVerifyOptions is first marked
/// invalid and then handed to the TextSignatureVerifier2 instance from TypeCache, other option
/// types are skipped, and the overall result is read back from the source afterwards.
/// </summary>
internal sealed class TextSignatureVerifier4 : TypeCache<TextSignatureVerifier4>, IVerifier
{
	public bool Verify2(StyleSourceBinding binding)
	{
		foreach (GalnoRas.Signature.Options.VerifyOptions item in binding.GetSource().cbyu())
		{
			GalnoRas.Signature.Options.TextVerifyOptions textVerifyOptions2 = item as GalnoRas.Signature.Options.TextVerifyOptions;
			if (textVerifyOptions2 == null)
			{
				continue;
			}
			textVerifyOptions2.SetValid(false);
			TypeCache<TextSignatureVerifier2>.GetOrCreate().Verify(binding, textVerifyOptions2);
		}
		return binding.GetSource().cbzj();
	}

	public System.Collections.Generic.List<GalnoRas.Signature.Options.VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
	{
		return binding.GetSource().cbyu();
	}

	public bool VerifyAt(StyleSourceBinding binding, int index, object value, GalnoRas.Signature.Options.VerifyOptions options)
	{
		return false;
	}
}
