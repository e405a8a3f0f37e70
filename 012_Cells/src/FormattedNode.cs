/*
 * Holds a symbol string paired with a diacritic kind, along with a bit set of flags. Setting
 * either Text or Value sets flags 1 and 2 and derives the other through MathSymbolMaps, so the two
 * stay paired. AppendText and WriteTo render the node and its children in two text forms.
 */
using System;
using System.Text;

internal sealed class FormattedNode : NodeBase
{
	internal float BorderWidth;

	internal float CornerRadius;

	internal float LeftInset;

	internal float RightInset;

	internal float TopInset;

	internal float BottomInset;

	internal float Skew;

	internal float Rotation;

	internal float ScaleX;

	internal float ScaleY;

	internal float Opacity;

	private DiacriticKind diacriticKind;

	private string text;

	private int flags;

	internal FormattedNode(HeaderOptions a, NodeBase b, CommandCode e)
		: base(a, b, e)
	{
		text = StringTable.buhs(-1669471989);
	}

	internal bool HasFlag(int a)
	{
		return (flags & a) != 0;
	}

	internal void AddFlag(int a)
	{
		flags |= a;
	}

	public string Text()
	{
		return text;
	}

	/// <summary>
	/// Null or empty input is ignored; otherwise only the first character is kept, so "ab" stores
	/// "a".
	/// </summary>
	public void Text(string a)
	{
		if (a != null && a.Length > 0)
		{
			AddFlag(1);
			AddFlag(2);
			text = a[0].ToString();
			diacriticKind = MathSymbolMaps.ParseDiacritic(text);
		}
	}

	public DiacriticKind Value()
	{
		return diacriticKind;
	}

	public void Value(DiacriticKind a)
	{
		AddFlag(1);
		AddFlag(2);
		diacriticKind = a;
		text = MathSymbolMaps.FormatDiacritic(a);
	}

	/// <summary>
	/// a must be a FormattedNode, or the cast throws InvalidCastException.
	/// </summary>
	internal override void CopyStateFrom(NodeBase a, NodeState b)
	{
		FormattedNode obj = (FormattedNode)a;
		flags = obj.flags;
		text = obj.text;
		diacriticKind = obj.diacriticKind;
		base.CopyStateFrom(a, b);
	}

	/// <summary>
	/// Compares base state, flags and text; diacriticKind is not compared.
	/// </summary>
	public override bool Equals(object a)
	{
		FormattedNode obj = a as FormattedNode;
		if (obj == null)
		{
			return false;
		}
		if (base.Equals((NodeBase)a) && flags == obj.flags && text == obj.text)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes nothing when there are no children. Otherwise it writes the mapped symbol, then
	/// braces that hold the first child's text only when that child has children of its own.
	/// </summary>
	internal override void AppendText(StringBuilder a)
	{
		if (puh != null)
		{
			a.Append(MathSymbolMaps.MapSymbol(text));
			a.Append('{');
			NodeBase node = puh[0];
			if (node.puh != null && node.puh.Count > 0)
			{
				node.AppendText(a);
			}
			a.Append('}');
			if (text == StringTable.buhs(-1669471982))
			{
				a.Append('}');
			}
		}
	}

	internal override void WriteTo(TextWriter a)
	{
		if (puh != null)
		{
			a.audc(StringTable.buhs(-1669471971));
			for (int i = 0; i < puh.Count; i++)
			{
				puh[i].WriteTo(a);
			}
			a.audc(StringTable.buhs(-1669471959));
			// Looks up SecondarySymbols by the first character of the symbol text.
			a.auda((string)MathSymbolMaps.SecondarySymbols[(object)Text()[0]]);
			a.auda();
			a.auda();
		}
	}
}
