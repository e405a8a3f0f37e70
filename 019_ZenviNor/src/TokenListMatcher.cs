/*
 * Matches a document's layer name against a list of layer prefixes, and renders that list as a
 * pattern string: prefix, identifier, joined entries, suffix.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class TokenListMatcher : NamedObject
{
	private IList<string> layers;

	public TokenListMatcher(IList<string> a)
		: base(ResourceStrings2.GetString(-923506379))
	{
		layers = a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override short GetOperatorCode()
	{
		return 6;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPattern()
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (layers.Count != 0)
		{
			stringBuilder.Append(layers[0]);
			for (int i = 1; i < layers.Count; i++)
			{
				stringBuilder.Append(ResourceStrings2.GetString(-923333588)).Append(layers[i]);
			}
		}
		return ResourceStrings2.GetString(-923330392) + GetIdentifier() + stringBuilder.ToString() + ResourceStrings2.GetString(-923333629);
	}

	public override bool Matches(IDrawingDocument a, string b)
	{
		string text;
		// A value stored on the document under this key takes precedence over the current layer
		// from the resource table.
		if (a.Contains(ResourceStrings2.GetString(-923506375)))
		{
			text = a.GetValue(ResourceStrings2.GetString(-923506375));
		}
		else
		{
			IResourceTable resourceTable = (IResourceTable)a.GetAttributes();
			text = resourceTable.GetResources().GetCurrentLayer().GetName();
		}
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		IList<string> list = layers;
		foreach (string item in list)
		{
			if (MatchesPrefix(text, item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches when both are equal ignoring case, or when a starts with b and the next character is
	/// '-'. For b "wall", "WALL" and "wall-2" match but "walls" does not.
	/// </summary>
	internal bool MatchesPrefix(string a, string b)
	{
		if (a.Length < b.Length)
		{
			return false;
		}
		if (a.Length == b.Length)
		{
			return a.Equals(b, System.StringComparison.OrdinalIgnoreCase);
		}
		if (!a.StartsWith(b, System.StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}
		return a[b.Length] == '-';
	}
}
