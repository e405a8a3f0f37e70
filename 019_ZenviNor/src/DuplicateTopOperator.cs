/*
 * Pushes a new PropertyDictionary built from the innermost scope onto the item stack, and throws
 * when no scope is open.
 */
using System;

internal sealed class DuplicateTopOperator : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		if (reader.GetScopeDepth() < 1)
		{
			throw new Exception(ResourceStrings2.GetString(-923435509));
		}
		reader.PushItem(new PropertyDictionary(reader.GetScopeAtDepth(reader.GetScopeDepth() - 1)));
	}
}
