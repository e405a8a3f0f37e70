/// <summary>
/// Matches a node when the attribute named by GetName() ends with the argument. The comparison uses
/// StringHelper.brpv when ChildNode.dpxj accepts the name, and exact equality otherwise. An empty
/// argument, or a source failing the dzrv/dzrw check, never matches.
/// </summary>
internal sealed class SuffixFilter : FieldDescriptorBase2
{
	internal SuffixFilter(FieldContext6 context, string name, string argument) : base(context, name, StringTable2.Lookup(-2076439853), argument)
	{
	}
	internal override bool MatchesSuffix(INode2 node, MatchContext context)
	{
		if (GetSource().dzrv() && !GetSource().dzrw())
		{
			return false;
		}
		if (GetArgument().Length == 0)
		{
			return false;
		}
		string value = node.GetAttribute(GetName());
		if (value == null || value.Length < GetArgument().Length)
		{
			return false;
		}
		string suffix = value.Substring(value.Length - GetArgument().Length, GetArgument().Length);
		if (ChildNode.dpxj(GetName()))
		{
			return StringHelper.brpv(suffix, GetArgument());
		}
		return suffix == GetArgument();
	}
}
