/*
 * Sets the Hyperlink style on a node produced through the YX visitor method, and decides which
 * inline attributes count as already covered. The node from t is styled directly when it has a
 * font; otherwise each node that RUF yields over it is styled instead. An attribute counts as
 * covered if it is in a fixed key list, if the base class accepts it, if IUk.u accepts it, or if
 * the Hyperlink style or the style from T supplies a matching value.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ww2c2b6120319b0aa;

namespace k8e3729915b111dad;

internal sealed class NUY : IUk, YX
{
	internal NUY(StyleIdentifier styleIdentifier, StyleCollection styles)
		: base(styleIdentifier, styles)
	{
	}

	Node YX.YXiFd(Node nodeDest, Node nodeSrc, bool isVisitingAsyncNode, TX inlineVisitor)
	{
		Node node = this.t(nodeDest, nodeSrc);
		// Only an inline, or a top-level shape whose U4 is not null, has a font; for any other
		// node its enumerated nodes are styled, and their results are ignored.
		if (!NUY.ApplyHyperlinkStyle(node))
		{
			foreach (Node item in new RUF(node, node))
			{
				NUY.ApplyHyperlinkStyle(item);
			}
		}
		return node;
	}

	private static bool ApplyHyperlinkStyle(Node node)
	{
		Font font = NUY.GetFont(node);
		if (font == null)
		{
			return false;
		}
		font.StyleIdentifier = StyleIdentifier.Hyperlink;
		return true;
	}

	private static Font GetFont(Node node)
	{
		if (node is Inline inline)
		{
			return inline.Font;
		}
		if (node is ShapeBase { IsTopLevel: not false } shapeBase && shapeBase.U4() != null)
		{
			return shapeBase.Font;
		}
		return null;
	}

	protected override void IUkiFv(Inline dest, Inline src)
	{
		this.c(dest, src);
	}

	protected override bool IUkiFm(int key, object value, Inline inline)
	{
		// The checks run left to right and stop at the first true.
		return NUY.IsIgnoredAttribute(key) || base.IUkiFm(key, value, inline) || this.IsProvidedByStyles(key, inline) || IUk.u(key, value);
	}

	private static bool IsIgnoredAttribute(int key)
	{
		switch (key)
		{
			case 140:
			case 160:
			case 500:
			case 510:
			case 520:
				return true;
			default:
				return false;
		}
	}

	private bool IsProvidedByStyles(int key, Inline inline)
	{
		Style style = this.GetStyle(StyleIdentifier.Hyperlink);
		if (!this.IsProvidedByStyle(style, key, inline))
		{
			return this.IsProvidedByStyle(this.T(), key, inline);
		}
		return true;
	}

	private bool IsProvidedByStyle(Style style, int key, Inline inline)
	{
		if (style == null)
		{
			return false;
		}
		object obj = style.nK(key, canInherit: false);
		if (obj == null)
		{
			return false;
		}
		// An aw value counts as supplied at once; any other value must equal both the
		// DefaultParagraphFont value and the inline's own value for the key.
		if (!(obj is aw))
		{
			object right = this.GetDefaultParagraphFontValue(key);
			if (obj.Equals(right))
			{
				object right2 = ((Hw)inline.m()).B(key);
				return obj.Equals(right2);
			}
			return false;
		}
		return true;
	}

	private object GetDefaultParagraphFontValue(int key)
	{
		Style style = this.GetStyle(StyleIdentifier.DefaultParagraphFont);
		if (style == null)
		{
			return null;
		}
		return style.nK(key, NUY.CanInherit(key));
	}

	private static bool CanInherit(int key)
	{
		// The unsigned subtraction keeps only keys 12 to 15; key 5 wraps to a huge value, so it
		// can inherit.
		if ((uint)(key - 12) <= 3u || key == 890 || key == 10010)
		{
			return false;
		}
		return true;
	}

	private Style GetStyle(StyleIdentifier styleIdentifier)
	{
		// A null T gives a null style, which IsProvidedByStyle treats as not supplied.
		if (this.T() == null)
		{
			return null;
		}
		return this.T().Styles.x3(styleIdentifier, includeBuiltIn: true);
	}
}
