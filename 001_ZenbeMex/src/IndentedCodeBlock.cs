/*
 * Block that collects line text into bdds only when byqy() is above 3. It reports kind
 * IndentedCode, counts spaces and tabs as indent with a size of 4, and yields no prefix, suffix or
 * segment text.
 */
using System;
using System.Collections.Generic;


internal sealed class IndentedCodeBlock : TextBuffer
{
	public IndentedCodeBlock()
	{
	}

	internal override bool TryAddLine(string text, int indent)
	{
		if (!(base.byqg(text, indent)))
		{
			return false;
		}
		// byqy() values from 0 to 3 are refused, so 4 or more is needed, the same as IndentSize().
		if (this.byqy() <= 3)
		{
			return false;
		}
		if (StringHelper.brpw(this.byqx()))
		{
			return false;
		}
		this.bdds().Add(this.byqx());
		return true;
	}

	internal override bool TryAddBlock(Block2 block)
	{
		switch (block.Kind2())
		{
			case BlockType.Paragraph:
				{
					return false;
				}
			case BlockType.IndentedCode:
				{
					this.bdds().Add(block.byqx());
					this.bddo();
					return true;
				}
			case BlockType.BlankLine:
				{
					// With byqq() true and no List found by byqf, byqh(List) is called and the
					// line is refused. Otherwise bddo runs first, and the text is stored through
					// brpv(text, 4).
					if (this.byqq())
					{
						if (this.byqf(BlockType.List, false) == null)
						{
							this.byqh(BlockType.List);
							return false;
						}
						this.bddo();
					}
					this.bdds().Add(StringHelper.brpv(block.byqx(), 4));
					return true;
				}
		}
		return base.TryAddBlock(block);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockType Kind2()
	{
		return BlockType.IndentedCode;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int ContentWidth()
	{
		return (this.byqy() + this.byra());
	}

	protected override string GetText()
	{
		// Only trailing vertical tabs are removed from the base text; other trailing whitespace
		// stays.
		return base.GetText().TrimEnd(new char[]
		{
			'\u000B' /* '\v' */
		});
	}

	protected override string ExtractPrefix(string line, int pos)
	{
		return System.String.Empty;
	}

	protected override string ExtractSuffix(string line, int size)
	{
		return System.String.Empty;
	}

	protected override string ExtractSegment(string line, int offset, int size)
	{
		return System.String.Empty;
	}

	protected override bool IsIndentChar(char ch)
	{
		return ch == ' ' || ch == '\t';
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int IndentSize()
	{
		return 4;
	}
}
