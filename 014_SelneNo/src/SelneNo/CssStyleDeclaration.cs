/*
 * CSS rule that owns a declaration list and a rule list, passing 4 to the base constructor. The
 * public GetDeclarations and the IStyleContainer version return the same list object.
 */
using System.Diagnostics;
using SelneNo.Exceptions.FileFormats.Web;
using SelneNo.FileFormats.Web;
using SelneNo.Internal.ImageTransform.TpObjects;

namespace SelneNo;

internal sealed class CssStyleDeclaration : CssRuleBase, IStyleContainer, ICssRule
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CssRuleList ruleList;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TaggedItemList declarations;

	public CssStyleDeclaration(StyleSheetContext context, ICssRule parentRule)
		: base(context, parentRule, 4)
	{
		ruleList = new CssRuleList(context);
		declarations = new TaggedItemList();
	}

	public override string CssText
	{
		get
		{
			// Built anew on each read from a decoded format string, the declarations' joined
			// values and the list that GetSelectors returns.
			return string.Format(StringDecoder.DecodeString(312674161), GetDeclarations().JoinedValues(), GetSelectors());
		}
	}

	IStringList2 IStyleContainer.GetDeclarations()
	{
		return declarations;
	}

	public TaggedItemList GetDeclarations()
	{
		return declarations;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IItemList GetSelectors()
	{
		return ruleList;
	}
}
