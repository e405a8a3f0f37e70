/*
 * Accepts a name only if it exactly equals a LineJoin2 member name, then stores the parsed value
 * for GetKind. Null, empty or unknown names return false and leave the stored kind unchanged.
 */
using System;

/// <summary>
/// Parses a name into a kind.
/// </summary>
internal sealed class KindParser : NameValidator
{
    private LineJoin2 kind;

	/// <summary>
	/// Gets the kind.
	/// </summary>
	internal LineJoin2 GetKind()
	{
		return kind;
	}

	private void SetKind(LineJoin2 value)
	{
		kind = value;
	}

	internal override bool IsValidName(string paramName)
	{
		if (string.IsNullOrEmpty(paramName))
		{
			return false;
		}

		try
		{	
			string[] strs = Enum.GetNames(typeof(LineJoin2));
			bool isDefined = false;

			// The exact name match rejects numeric strings such as "1" that Enum.Parse alone would
			// accept.
			for (int i = 0; i < strs.Length; i++)
			{
				if (strs[i] == paramName)
				{
					isDefined = true;
					break;
				}
			}

			if (!isDefined)
			{
				return false;
			}

			SetKind((LineJoin2)Enum.Parse(typeof(LineJoin2), paramName));
		}
		catch (Exception)
		{
			return false;
		}

		return true;
	}
}
