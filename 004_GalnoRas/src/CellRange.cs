/// <summary>
/// Abstract group whose start and end rows and columns are each read by a parameterless overload
/// and replaced by a one-argument overload of the same name, plus a header-visibility flag and a
/// string reference.
/// </summary>
internal abstract class CellRange : GroupBase
{
	internal abstract int StartColumn();

	internal abstract void StartColumn(int value);

	internal abstract int StartRow();

	internal abstract void StartRow(int value);

	internal abstract int EndColumn();

	internal abstract void EndColumn(int value);

	internal abstract int EndRow();

	internal abstract void EndRow(int value);

	internal abstract bool HeaderVisible();

	internal abstract string GetReference();
}
