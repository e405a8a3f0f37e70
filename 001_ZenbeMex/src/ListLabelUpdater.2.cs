/// <summary>
/// Updates the document's list labels on the first Refresh only, ignores later calls, and reports
/// its own runtime type.
/// </summary>
internal sealed class ListLabelUpdater : ITypeReporter
{
	private bool updated;

	private readonly ZenbeMex.Document document;

	internal ListLabelUpdater(ZenbeMex.Document document)
	{
		this.document = document;
	}

	void ITypeReporter.Refresh()
	{
		if (!updated)
		{
			document.UpdateListLabels();
			updated = true;
		}
	}

	System.Type ITypeReporter.GetReportedType()
	{
		return GetType();
	}
}
