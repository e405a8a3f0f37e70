/*
 * Base for CSS rules that hold an ordered list of child rules and serialize themselves. Subclasses
 * supply equality, the rule kind, the at-rule name and serialization. WriteChildren writes each
 * child through ITextSerializer, with a newline or a space after it depending on the options.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class ElementGroup : ListNodeBase, IFontResource, ComparisonBase2, CssRule2, ITextSerializer, System.IEquatable<ComparisonBase2>
{

	#region Constructor

	protected ElementGroup()
	{
	}

	#endregion

	public abstract bool Equals(ComparisonBase2 other);

	[System.Runtime.CompilerServices.SpecialName]
	public abstract CssRuleKind2 RuleKind();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract string AtRuleName();

	public abstract string Serialize(FormatOptions options);

	public abstract void Serialize(FormatOptions options, TextWriter writer);

	/// <summary>
	/// Returns the list itself rather than a copy, so anything a caller adds or removes changes
	/// what WriteChildren writes.
	/// </summary>
	public System.Collections.Generic.List<CssRule2> GetChildren()
	{
		return children;
	}

	protected void WriteChildren(FormatOptions context, TextWriter writer)
	{
		// Every child, the last one included, is followed by a newline or a space. An empty list
		// writes nothing.
		if (GetChildren().Count == 0)
		{
			return;
		}
		// The loop stops one short, and the last child is written after it.
		for (var i = 0; i < GetChildren().Count - 1; i++)
		{
			((ITextSerializer)GetChildren()[i]).Serialize(context, writer);
			if (context.IsMultiline())
			{
                writer.WriteLine();
            }
			else
			{
				writer.Write(' ');
			}
		}
		((ITextSerializer)GetChildren()[GetChildren().Count - 1]).Serialize(context, writer);
		if (context.IsMultiline())
		{
			writer.WriteLine();
        }
		else
		{
			writer.Write(' ');
		}
	}

	#region Private Fields

	private readonly System.Collections.Generic.List<CssRule2> children = new System.Collections.Generic.List<CssRule2>();

	#endregion
}
