/*
 * Wraps one inner expression and writes its GetText() string after it, so subclasses choose only
 * the text and the parse node type. Parsing and rebinding delegate to the inner expression and
 * store its result. They return null when that result is null. Style flags gathered by ElementAt
 * are written between the inner output and the text, and Simplify clears them. The static
 * factories pick among the concrete variants.
 */
using System;
using System.Text;

internal abstract partial class TextDecorator : ExpressionNode4
{
	public abstract string GetText();

	protected abstract ParseNode CreateNode();

	public override bool IsValid()
	{
		return this.inner != null;
	}

	public override CellFlags ValueType()
	{
		return CellFlags.Value;
	}

	/// <summary>
	/// Any expression is accepted as the inner one, and the check always succeeds.
	/// </summary>
	public override bool CheckCompatible(Expression2 expression, FormulaParser parser)
	{
		this.inner = expression;
		return true;
	}

	public override int Width()
	{
		return this.styleFlags;
	}

	public override Expression2 ElementAt(int flags)
	{
		if (flags != 0)
		{
			// New flags are combined with those already held through BitOps2.xxi. A zero argument
			// leaves the flags unchanged.
			this.styleFlags = BitOps2.xxi(this.styleFlags, flags);
		}
		return this;
	}

	public override Expression2 Simplify()
	{
		this.styleFlags = 0;
		return this;
	}

	public override Cell2 ParseSimple(char[] chars, FormulaParser parser)
	{
		Cell2 cell = this.inner.ParseSimple(chars, parser);
		if (cell == null)
		{
			return null;
		}
		// The inner parse result becomes the child of a new node from CreateNode, so each variant
		// wraps it in its own node type.
		ParseNode node = this.CreateNode();
		node.zpn(cell);
		return node;
	}

	public static TextDecorator CreateDefault()
	{
		return new frk();
	}

	public static TextDecorator CreateOpenVariant()
	{
		return new TextDecorator.kw();
	}

	public static TextDecorator CreateCloseVariant()
	{
		return new TextDecorator.ky();
	}

	public static TextDecorator CreateMarkerVariant()
	{
		return new TextDecorator.kx();
	}

	public Expression2 GetInner()
	{
		return this.inner;
	}

	public void SetInner(Expression2 expression)
	{
		this.inner = expression;
	}

	public override void OnAccepted(Transformer transformer)
	{
		this.inner = this.inner.Accept(transformer);
	}

	public override Expression2 Rebind(char[] chars, FormulaParser parser)
	{
		this.inner = this.inner.Rebind(chars, parser);
		if (this.inner == null)
		{
			return null;
		}
		return this;
	}

	public override Expression2 ParseWithContext(char[] chars, FormulaParser parser, ByteWriter2 writer)
	{
		this.inner = this.inner.ParseWithContext(chars, parser, writer);
		if (this.inner == null)
		{
			return null;
		}
		if (this.styleFlags != 0)
		{
			BitOps2.xxh(this.styleFlags, writer);
		}
		// The writer's counter is advanced only after the inner expression has written its part.
		writer.bvbv++;
		return this;
	}

	public override Expression2 ParseLenient(char[] chars, FormulaParser parser, ByteWriter2 writer)
	{
		// The inner expression is parsed in Value context unless the parser is already in Array
		// context. The previous value is put back once the inner parse returns non-null.
		CellFlags previous = parser.airn;
		if (previous != CellFlags.Array)
		{
			parser.airn = CellFlags.Value;
		}
		this.inner = this.inner.ParseLenient(chars, parser, writer);
		if (this.inner == null)
		{
			return null;
		}
		parser.airn = previous;
		if (this.styleFlags != 0)
		{
			BitOps2.xxh(this.styleFlags, writer, 0);
		}
		// Records this node's ValueKind at the writer's current position, then advances the
		// position.
		writer.bvbx[writer.bvbv++] = this.ValueKind();
		return this;
	}

	/// <summary>
	/// A null inner expression is skipped, but the flags and text are still appended.
	/// </summary>
	public override void AppendToWithContext(char[] chars, FormulaParser parser, StringBuilder builder)
	{
		if (this.inner != null)
		{
			this.inner.AppendToWithContext(chars, parser, builder);
		}
		if (this.styleFlags != 0)
		{
			BitOps2.xxh(this.styleFlags, builder);
		}
		builder.Append(this.GetText());
	}

	public override void AppendTo(StringBuilder builder)
	{
		if (this.inner != null)
		{
			this.inner.AppendTo(builder);
		}
		if (this.styleFlags != 0)
		{
			BitOps2.xxh(this.styleFlags, builder);
		}
		builder.Append(this.GetText());
	}

	internal int styleFlags;

	protected Expression2 inner;
}
