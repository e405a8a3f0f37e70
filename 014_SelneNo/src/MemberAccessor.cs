/*
 * Wraps a MemberInfo for MemberAccessorBase, passing it to ArgumentGuard.RequireNotNull before
 * storing it.
 */
using System.Reflection;

internal sealed class MemberAccessor : MemberAccessorBase
{
	private readonly MemberInfo member;

    private EntryConverterFunc<object, object> getter;

    private PairCallback<object, object> setter;

	public MemberAccessor(MemberInfo member)
	{
	    ArgumentGuard.RequireNotNull(member, StringTable.GetString(1523566226));
		this.member = member;
	}
}
