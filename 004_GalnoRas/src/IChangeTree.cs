/// <summary>
/// Styled change that exposes its change collections as groups and formats an integer path as text.
/// </summary>
internal interface IChangeTree : IStyledChange
{
	IChangeCollection[] GetGroups();

	string FormatPath(int[] path);
}
