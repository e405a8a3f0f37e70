/*
 * Pops the top item from the reader's stack and pushes a new PropertyDictionary sized by that
 * number. Any item that is not a NumericValue2 throws instead.
 */
using System;

internal sealed class DictionaryAssigner : NamedReference
{
	internal override void Accept(DocumentReader3 param)
	{
		if (param == null)
		{
			return;
		}
		TypedValue value = param.PopItem();
		if (!(value is NumericValue2))
		{
			throw new Exception(ResourceStrings2.GetString(-923436142));
		}
		param.PushItem(new PropertyDictionary(((NumericValue2)value).GetValue()));
	}
}
