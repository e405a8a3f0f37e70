/*
 * Fixes the selector's base arguments (false, a Normal default, and the list of Normal plus
 * Heading1 to Heading9), so subclasses supply only the field name.
 */
using ZenbeMex.Fields;
internal abstract class DefaultLayoutBase : FilteredSelector
{
	protected DefaultLayoutBase(string fieldName)
		: base(fieldName, false, ValueKind3.Normal, ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.Normal,
			ValueKind3.Heading1, ValueKind3.Heading2, ValueKind3.Heading3, ValueKind3.Heading4,
			ValueKind3.Heading5, ValueKind3.Heading6, ValueKind3.Heading7, ValueKind3.Heading8,
			ValueKind3.Heading9 }))
	{
	}
}
