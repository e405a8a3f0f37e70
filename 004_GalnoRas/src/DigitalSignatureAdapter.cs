/// <summary>
/// Wraps the workbook returned by GetContext().GetValue(): Run strips its digital signature when
/// one is present, and GetSignatures turns each Aspose.Cells signature into the metadata
/// DigitalSignature type through a SignatureConverter.
/// </summary>
internal sealed class DigitalSignatureAdapter : ProcessorBase3
{
	private readonly SignatureConverter converter;

	public DigitalSignatureAdapter(WorkbookDocument2 logger)
		: base(logger)
	{
		converter = new SignatureConverter();
	}

	public override void Run()
	{
		if (GetContext().GetValue().IsDigitallySigned) {
			GetContext().GetValue().RemoveDigitalSignature();
		}
	}

	public GalnoRas.Metadata.Standards.Signing.DigitalSignature[] GetSignatures()
	{
		if (!GetContext().GetValue().IsDigitallySigned) {
			return null;
		}

		Aspose.Cells.DigitalSignatures.DigitalSignatureCollection signatures = GetContext().GetValue().GetDigitalSignature();
		System.Collections.Generic.List<GalnoRas.Metadata.Standards.Signing.DigitalSignature> list = new System.Collections.Generic.List<GalnoRas.Metadata.Standards.Signing.DigitalSignature>();
		foreach (Aspose.Cells.DigitalSignatures.DigitalSignature digitalSignature in signatures) {
			try {
				list.Add(converter.FromNorneToignature(digitalSignature));
			} catch {
				GalnoRas.Metadata.Logging.Logging.LogWarning("Get DigitalSignature Error:");
			}
		}

		if (list.Count <= 0) {
			return null;
		}

		return list.ToArray();
	}
}
