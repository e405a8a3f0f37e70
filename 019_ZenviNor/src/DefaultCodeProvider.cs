/// <summary>
/// A view table record whose view flags always read as zero.
/// </summary>
internal class DefaultCodeProvider : ViewTableRecord
{
	protected override short ReadViewFlags()
	{
		return 0;
	}
}
