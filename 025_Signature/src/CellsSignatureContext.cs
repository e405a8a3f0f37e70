using Aspose.Cells;

using GalnoRas.Signature.Options;

/// <summary>
/// Signing context for spreadsheet documents.
/// </summary>
internal sealed class CellsSignatureContext : SigningContext
{
	/// <summary>
	/// The loaded workbook.
	/// </summary>
	private Workbook workbook;

	/// <summary>
	/// Creates an instance.
	/// </summary>
	public CellsSignatureContext()
	{
	}

	/// <summary>
	/// Gets the workbook.
	/// </summary>
	/// <returns>Workbook instance.</returns>
	public Workbook Workbook()
	{
		return workbook;
	}

	/// <summary>
	/// Sets the workbook.
	/// </summary>
	/// <param name="value">Document workbook.</param>
	public void SetWorkbook(Workbook value)
	{
		workbook = value;
	}

	/// <summary>
	/// Registers the handlers of this instance.
	/// </summary>
	internal override void OnFinalizeState()
	{
		// The image export handler is added after the cells saver, so it follows it in the handler
		// list.
		SetPageCounter(SingletonBase<ExcelLoader>.Instance());
		AddSaveHandler(SingletonBase<CellsSaver>.Instance());

		if (GetSaveOptions() is ExportImageSaveOptions) {
			AddSaveHandler(SingletonBase<ImageExportHandler>.Instance());
		}
	}

	/// <summary>
	/// Finishes processing of this instance.
	/// </summary>
	internal override void Finish()
	{
		// The page count is read only while a workbook is loaded.
		try {
			if (Workbook() != null) {
				GetPageCounter().LoadFromSource(this);
			}
		} finally {
			// Runs even if page loading throws. The workbook is disposed, and both references are
			// cleared so nothing holds the disposed instance.
			if (Workbook() != null) {
				Workbook().Dispose();
				SetWorkbook(null);
				SetDocument(null);
			}
			// Size limits are reset whether or not a workbook was loaded.
			GetLoadOptions().SetSizeMb(0);
			GetSaveOptions().SetSizeMb(0);
		}
	}
}
