/// <summary>
/// Narrows SortedFilter so that only candidates of kind Table are allowed.
/// </summary>
internal sealed class KindFilter
	: SortedFilter
{
	internal KindFilter(Argument2[] d)
		: base(d)
	{
	}
	protected sealed override bool IsAllowed(Candidate3 d)=>d.GetKind()== MemberKind2.Table;

}
