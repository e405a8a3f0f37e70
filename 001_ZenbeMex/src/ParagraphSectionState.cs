/*
 * Represents a paragraph-level layout mark whose kind code can be refined from context each time
 * EntityKind is read. The getter may rewrite the stored kind from the owner's section start, may
 * turn kind 21788 into 10528 once, and may report 10784 without storing it. Text, ContentWidth,
 * Clone, IsSuppressed and IsBorderlessCell all read the derived kind. The style and markProps
 * fields each back several typed accessor pairs, and CopyFrom and ApplyFrom move or merge section
 * properties between instances.
 */
using System;

internal sealed class ParagraphSectionState : LayoutEntity
{
	private readonly ZenbeMex.Paragraph paragraph;

	internal ParagraphSectionState(int fieldType, ZenbeMex.Paragraph containingPara)
	{
		this.kind = fieldType;
		this.paragraph = containingPara;
	}

	/// <summary>
	/// Reading this property can change kind, so it has side effects.
	/// </summary>
	internal override int EntityKind
	{
		get
		{
			DocumentContext8 secPr;
			if (CharWidths.awqm(this.kind) && this.GetBlockOwner() != null)
			{
				// The section start of the owner's properties sets the stored kind: Continuous
				// gives 21858, EvenPage 21860, OddPage 21859, NewColumn 21861, and any other value
				// 21857.
				if (((secPr = this.GetBlockOwner().dnxe()).dtje().yfg()) && (secPr.dtjc() != null) &&
					(secPr.dtjc().dnwq() != null))
				{
					switch (((PageSetupData)secPr.dtjc().dnwq()).SectionStart())
					{
						case ZenbeMex.SectionStart.Continuous:
							this.kind = 21858;
							break;

						case ZenbeMex.SectionStart.EvenPage:
							this.kind = 21860;
							break;

						case ZenbeMex.SectionStart.OddPage:
							this.kind = 21859;
							break;

						case ZenbeMex.SectionStart.NewColumn:
							this.kind = 21861;
							break;

						default:
							this.kind = 21857;
							break;
					}
				}
			}
			else if (!this.TestFlag((ushort)0x200) && this.HasContainer() && 21788 == this.kind)
			{
				if (this.aqxa().yfg() && this.GetJustification() <= 0 && !this.dejv().eecw())
				{
					if (!this.GetSpanParent().dnwx() || !this.GetSpanParent().clex().dnwx())
					{
						if (CharWidths.awqs(NodeNavigator2.bzdh(this.GetPrev()).EntityKind))
						{
							this.kind = 10528;
						}
					}
				}

				this.SetFlag((ushort)0x200, true);
			}
			else if (this.kind == 21788 || this.kind == 21779)
			{
				if (this.GetJustification() > 0 || (this.GetBlockOwner() != null && this.GetBlockOwner().dynu().Frame().ewop()))
				{
					return 10784;
				}
			}

			return this.kind;
		}
	}

	internal override int CharCount
	{
		get
		{
			// Counts as one character unless the entity is flagged.
			return !this.IsFlagged() ? 1 : 0;
		}
	}

	internal override string Text
	{
		get
		{
			// Throws InvalidOperationException for any derived kind not listed in GetKindText.
			return GetKindText(this.EntityKind);
		}
	}

	internal override int ContentWidth
	{
		get
		{
			// Kind 10528 gets the fixed width dpqv(144) and 10784 gets zero. Kinds that pass awqq
			// fill the rest of a primary container, Width() minus Left(), and otherwise get zero.
			if (this.EntityKind == 10528)
			{
				return UnitConverter.dpqv(144);
			}

			if (this.EntityKind == 10784)
			{
				return 0;
			}

			if (CharWidths.awqq(this.EntityKind))
			{
				return (this.GetContainer() != null && this.GetContainer().IsPrimary()) ? this.GetContainer().Width() - this.Left() : 0;
			}

			return base.ContentWidth;
		}
	}

	internal override LayoutEntity Clone()
	{
		// Reading EntityKind first may update kind. A transient 10784 is replaced by the stored
		// kind, so the clone derives it again on its own.
		int entityKind = this.EntityKind;
		ParagraphSectionState verticalTextAlignment = new ParagraphSectionState(entityKind == 10784 ? this.kind : entityKind, this.GetParagraph());
		verticalTextAlignment.SetFormat(this.GetFormat());
		verticalTextAlignment.style = this.style;
		verticalTextAlignment.markProps = this.markProps;
		this.CopyTo(verticalTextAlignment);
		return verticalTextAlignment;
	}

	BorderSet3 spanData;

	internal override BorderSet3 GetSpanData()
	{
		// Created lazily, and only for kinds that pass awqr; for other kinds this returns null
		// until SetSpanData assigns a value.
		if (this.spanData == null && CharWidths.awqr(this.EntityKind))
		{
			this.spanData = new BorderSet3();
		}

		return this.spanData;
	}

	internal override void SetSpanData(BorderSet3 value)
	{
		this.spanData = value;
	}

	[ZenbeMex.XAttr.xxb]
	int kind;
	
	internal override bool IsCollapsed()
	{
		return base.IsCollapsed();
	}

	internal override void SetCollapsed(bool value)
	{
		base.SetCollapsed(value);
	}

	/// <summary>
	/// Moves rather than copies: run props, section props and span data go to dest and are cleared
	/// here. Afterwards this instance becomes kind 21537 and dest becomes 21639.
	/// </summary>
	internal void CopyFrom(ParagraphSectionState dest)
	{
		dest.SetRunProps(this.GetRunProps());
		dest.SetParagraphProps(this.GetParagraphProps());
		dest.spanData = this.spanData;
		this.SetRunProps((BodyHelper)null);
		this.SetParagraphProps((PageSetupData)null);
		this.SetSpanData((BorderSet3)null);
		this.kind = 21537;
		dest.kind = 21639;
	}

	/// <summary>
	/// True only for kind 21577 when deju().djmx() is false, the cell format of the owner's clex()
	/// passes bfbm(), this is the line's dhfq() entry, and none of border entries 0 to 4 has cadw()
	/// or cadx().
	/// </summary>
	internal bool IsBorderlessCell()
	{
		if (this.EntityKind != 21577)
		{
			return false;
		}

		if (this.deju().djmx())
		{
			return false;
		}

		if (this.GetBlockOwner() == null || this.GetBlockOwner().clex() == null)
		{
			return false;
		}

		if (!((TableCellNode)this.GetBlockOwner().clex()).GetCellFormat().bfbm())
		{
			return false;
		}

		bool hasBorder;
		bool isFirst = this.GetLine().dhfq() == this;
		hasBorder = false;
		ParagraphFormat3 bd = this.GetBlockOwner().dynu();
		// Checks five border entries and stops at the first one with a border.
		for (int i = 0; i <= 4 && !hasBorder; i++)
		{
			BorderLine bdr = bd.Shading()[(ZenbeMex.BorderType)i];
			hasBorder |= bdr.cadw() || bdr.cadx();
		}

		return isFirst && !hasBorder;
	}

	ParagraphFormat3 format;
	internal ParagraphFormat3 GetFormat()
	{
		return this.format;
	}

	internal void SetFormat(ParagraphFormat3 value)
	{
		this.format = value;
	}

	/// <summary>
	/// Shared by the style, frame and section-property accessors. Each getter casts the field to
	/// its own type, so it holds whichever value was set last.
	/// </summary>
	StyleRef2 style;
	internal CellFormat2 GetStyle()
	{
		CellFormat2 rPr = (CellFormat2)this.style;
		// A null field falls back to CellFormat2.bfax(null) rather than returning null.
		if (rPr == null)
		{
			rPr = CellFormat2.bfax(null);
		}

		return rPr;
	}

	internal void SetStyle(CellFormat2 value)
	{
		this.style = value;
	}

	internal CellFormatProps GetFrame()
	{
		return (CellFormatProps)this.style;
	}

	internal void SetFrame(CellFormatProps value)
	{
		this.style = (StyleRef2)value;
	}

	/// <summary>
	/// Shared in the same way by the shading and run-property accessors.
	/// </summary>
	StyleRef2 markProps;
	internal ShadingProperties GetShading2()
	{
		return (ShadingProperties)this.markProps;
	}

	internal void SetShading(ShadingProperties value)
	{
		this.markProps = (StyleRef2)value;
	}

	/// <summary>
	/// Section properties
	/// </summary>
	internal PageSetupData GetParagraphProps()
	{
		return (PageSetupData)this.style;
	}

	internal void SetParagraphProps(PageSetupData value)
	{
		this.style = value;
	}

	internal BodyHelper GetRunProps()
	{
		return (BodyHelper)this.markProps;
	}

	internal void SetRunProps(BodyHelper value)
	{
		this.markProps = value;
	}

	bool dirty;
	internal bool IsDirtyState()
	{
		return this.dirty;
	}

	internal void SetDirtyState(bool value)
	{
		this.dirty = value;
	}

	internal ZenbeMex.Paragraph GetParagraph()
	{
		return this.paragraph;
	}

	internal override bool IsSuppressed
	{
		// Only kind 21537 can be suppressed, and only when both document checks dsah() and dsai()
		// hold.
		get
		{ return this.EntityKind == 21537 && this.Document().dsah() && this.Document().dsai(); }
	}

	/// <summary>
	/// A null source does nothing. Otherwise this shares the source's span data, clones this
	/// instance's section properties and overwrites the listed page settings from the source's,
	/// which must not be null.
	/// </summary>
	internal void ApplyFrom(ParagraphSectionState source)
	{
		if (source == null)
		{
			return;
		}

		this.spanData = source.spanData;
		PageSetupData sectionPrVal = PageSetupData.Clone(this.GetParagraphProps());
		sectionPrVal.PageHeight(source.GetParagraphProps().PageHeight());
		sectionPrVal.Gutter(source.GetParagraphProps().Gutter());
		sectionPrVal.FooterDistance(source.GetParagraphProps().FooterDistance());
		sectionPrVal.PageWidth(source.GetParagraphProps().PageWidth());
		sectionPrVal.RightMargin(source.GetParagraphProps().RightMargin());
		sectionPrVal.HeaderDistance(source.GetParagraphProps().HeaderDistance());
		sectionPrVal.PageBorders(source.GetParagraphProps().PageBorders());
		sectionPrVal.PageBorderAppliesTo(source.GetParagraphProps().PageBorderAppliesTo());
		sectionPrVal.PageBorderDistanceFrom(source.GetParagraphProps().PageBorderDistanceFrom());
		sectionPrVal.SuppressEndnotes(source.GetParagraphProps().SuppressEndnotes());
		sectionPrVal.SectionStart(source.GetParagraphProps().SectionStart());
		sectionPrVal.SuppressLineNumbers(source.GetParagraphProps().SuppressLineNumbers());
		// When the source has no line-number start set, the start is reset here rather than copied
		// as a default.
		if (source.GetParagraphProps().HasLineNumberStart())
		{
			sectionPrVal.LineNumberStart(source.GetParagraphProps().LineNumberStart());
		}
		else
		{
			sectionPrVal.ResetLineNumberStart();
		}

		this.SetParagraphProps(PageSetupData.cmif(sectionPrVal));
		// For kinds that pass awqr, the new properties are pushed to the owner's clex().
		// dnws(false) runs in finally, so the flag is cleared even if yfb throws.
		if (CharWidths.awqr(EntityKind))
		{
			BoundsInfo doc = (BoundsInfo)this.GetBlockOwner().clex();
			doc.dnws(true);

			try
			{
				doc.yfb(this.GetParagraphProps());
			}
			finally
			{
				doc.dnws(false);
			}
		}
	}

	/// <summary>
	/// Several kinds share one text: 21515, 21536, 21537 and 21639 share one; 10528 and 21788 share
	/// another; and 21577, 21586 and 21595 share a third.
	/// </summary>
	private static string GetKindText(int fieldType)
	{
		switch (fieldType)
		{
			case 21514:
				return StringTable2.Lookup(-2076780386);

			case 21513:
				return StringTable2.Lookup(-2076977744);

			case 21515:
			case 21536:
			case 21537:
			case 21639:
				return StringTable2.Lookup(-2076780219);

			case 21857:
				return StringTable2.Lookup(-2076977745);

			case 21858:
				return StringTable2.Lookup(-2076977713);

			case 21860:
				return StringTable2.Lookup(-2076977682);

			case 21859:
				return StringTable2.Lookup(-2076978162);

			case 21861:
				return StringTable2.Lookup(-2076978129);

			case 21779:
				return StringTable2.Lookup(-2076978099);

			case 10528:
			case 21788:
				return StringTable2.Lookup(-2076978062);

			case 21577:
			case 21586:
			case 21595:
				return StringTable2.Lookup(-2076780163);

			case 10784:
				return StringTable2.Lookup(-2076978079);

			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076978024));
		}
	}
}
