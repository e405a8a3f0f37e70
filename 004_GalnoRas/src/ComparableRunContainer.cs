/// <summary>
/// Enumerable, styled change group that exposes its runs as an array, its text, and a Clone2 method
/// returning another container.
/// </summary>
internal interface ComparableRunContainer : IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
	INamedNode2[] Runs();

	ComparableRunContainer Clone2();

	string GetText();
}
