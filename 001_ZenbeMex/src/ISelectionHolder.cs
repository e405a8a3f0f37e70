/// <summary>
/// Returns an IFilterStep selection and reports whether one exists.
/// </summary>
internal interface ISelectionHolder
{
	IFilterStep GetSelection();

	bool HasSelection();
}
