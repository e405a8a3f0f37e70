/*
 * Saves laid-out pages as an XPS package. Begin must run first to store the context and build the
 * page writer, and each WritePage call adds one page. Finish closes the writer and signs the
 * package when the options carry a signature, then saves it to the output stream.
 */
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Saving;

internal sealed class XpsSaveHandler : SaveHandlerBase
{
	private XpsPageWriter pageWriter;

	private SaveContext2 saveContext;

	public XpsSaveHandler()
	{
	}

	protected override void Begin(SaveContext2 context, LayoutContext3 layout)
	{
		saveContext = context;
		pageWriter = CreatePageWriter(context, layout);
	}

	protected override void WritePage(LayoutItem2 page)
	{
		pageWriter.AddPage((LayoutNode2)page);
	}

	protected override SaveOutputParameters Finish()
	{
		pageWriter.Close();
		XpsSaveOptions xpsSaveOptions = saveContext.SaveOptions as XpsSaveOptions;
		if (xpsSaveOptions != null && xpsSaveOptions.DigitalSignatureDetails != null)
		{
			DigitalSignature digitalSignature = xpsSaveOptions.DigitalSignatureDetails.GetSignature();
			if (digitalSignature != null)
			{
				SignatureWriter3 signatureWriter = new SignatureWriter3(pageWriter.GetPackage());
				signatureWriter.Sign(digitalSignature);
			}
		}
		pageWriter.GetPackage().Save(saveContext.OutputStream);
		return new SaveOutputParameters(StringTable.Get(1247036871));
	}

	private static XpsPageWriter CreatePageWriter(SaveContext2 context, LayoutContext3 layout)
	{
		// This is a direct cast, so save options of any other type throw InvalidCastException.
		XpsSaveOptions xpsSaveOptions = (XpsSaveOptions)context.SaveOptions;
		return new XpsPageWriter(layout, xpsSaveOptions.CreatePageSettings(context.Document));
	}
}
