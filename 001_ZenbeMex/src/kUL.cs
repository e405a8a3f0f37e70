/*
 * Builds an xUL action from a dictionary, whose type comes from a named entry parsed as SUL.
 */
using System;

internal static class kUL
{
	internal static xUL d(kUp dictionary, tUp context)
	{
		hUp actionType = dictionary.n<hUp>(YFP.O(-745837538), false);
		if (actionType == null || !Enum.TryParse<SUL>(actionType.v(), out SUL result))
		{
			if (dictionary.c().ContainsKey(YFP.O(-745717555)))
			{
				result = SUL.URI;
			}
			else
			{
				if (!dictionary.c().ContainsKey(YFP.O(-745846007)))
				{
					return null;
				}
				result = SUL.GoTo;
			}
		}
		xUL action = new xUL();
		action.n(result);
		switch (result)
		{
		case SUL.GoTo:
		{
			qUL destination = DUL.d(dictionary.n<bUL>(YFP.O(-745846007), false), context);
			action.b(destination);
			break;
		}
		case SUL.URI:
			action.O(dictionary.n<DUp>(YFP.O(-745717555), false)?.v());
			break;
		}
		return action;
	}
}
