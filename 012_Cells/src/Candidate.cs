/// <summary>
/// Holds the argument array by reference; ShouldCoerce starts false.
/// </summary>
internal sealed class Candidate
{
	internal CellValue5[] Arguments;

	internal bool ShouldCoerce;

	/// <summary>constructs a new candidate</summary>
	/// <param name='arguments'>the arguments</param>
	internal Candidate(CellValue5[] arguments)
	{
		this.Arguments = arguments;
	}
}
