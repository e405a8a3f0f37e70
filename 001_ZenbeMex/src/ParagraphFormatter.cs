/*
 * Works out the numeric style code for a layout node tied to a Paragraph, and derives its name,
 * spacing and tab stops from that code. StyleCode is the hub: reading it may store a code mapped
 * from a ListInfo's section start, may store 10528 once, or may report 10784 without storing it.
 * Because of this, Name, Spacing, GetTabStops, HasVisibleBorders, IsSpecial and Clone can depend
 * on when they run. Two slots, format and extraFormat, back several typed accessor pairs. CopyFrom
 * and CopyBordersFrom move these slots and the tab stops between two formatters.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.Revisions;
using ZenbeMex.Settings;

internal sealed class ParagraphFormatter : LayoutNode11
{
	private readonly Paragraph paragraph;
	private TabStopList2 tabStops;
	private int styleCode;
	private ParagraphFormat2 sectionFormat;
	/// <summary>
	/// format backs the BorderSet, RowFormat3 and PageSetup3 accessors, and extraFormat backs the
	/// FrameFormat and LayoutSettings accessors. Each setter overwrites whatever another pair
	/// stored there, and a getter whose cast does not fit the stored object throws
	/// InvalidCastException.
	/// </summary>
	private StructuralHashBase format;
	private StructuralHashBase extraFormat;
	private bool flagged;

	internal ParagraphFormatter(int code, Paragraph paragraph)
	{
		styleCode = code;
		this.paragraph = paragraph;
	}

	/// <summary>
	/// The first two branches assign styleCode, so later reads see the new value. The third branch
	/// only returns 10784 and is re-evaluated on every read.
	/// </summary>
	internal override int StyleCode
	{
		get
		{
			if (NodeTypes.adzn(styleCode) && fary() != null)
			{
				ListInfo listInfo = fary().azxa();
				if (listInfo.dqkt().ydt() && listInfo.dqkr() != null && listInfo.dqkr().azwl() != null)
				{
					switch (((PageSetup3)listInfo.dqkr().azwl()).GetSectionStart())
					{
						case SectionStart.Continuous:
							styleCode = 21858;
							break;
						case SectionStart.EvenPage:
							styleCode = 21860;
							break;
						case SectionStart.OddPage:
							styleCode = 21859;
							break;
						case SectionStart.NewColumn:
							styleCode = 21861;
							break;
						default:
							styleCode = 21857;
							break;
					}
				}
			}
			else if (!this.faqm(512) && farr() && styleCode == 21788)
			{
				if (this.azwk().ydt() && farn() <= 0 && !bjut().dlct())
				{
					if (!bjur().azwt() || !bjur().bjur().azwt())
					{
						if (NodeTypes.adzt(ElementCursor.dtrp(farv()).StyleCode))
							styleCode = 10528;
					}
				}

				this.faqm(512, true);
			}
			else if (styleCode == 21788 || styleCode == 21779)
			{
				if (farn() > 0 || (fary() != null && fary().dnge().GetShading().cbtd()))
					return 10784;
			}

			return styleCode;
		}
	}

	internal override int Flag => !faql() ? 1 : 0;

	/// <summary>
	/// GetNameForCode throws for any unlisted code, so Name is only usable while StyleCode is one
	/// of its cases.
	/// </summary>
	internal override string Name => GetNameForCode(StyleCode);

	internal override int Spacing
	{
		get
		{
			if (StyleCode == 10528)
				return (int)UnitConverter4.dors(144);

			if (StyleCode == 10784)
				return 0;

			if (NodeTypes.adzr(StyleCode))
			{
				if (aqhs() == null || !aqhs().azwj())
					return 0;

				return aqhs().aqhu() - brpo();
			}

			return base.Spacing;
		}
	}

	internal override LayoutNode11 Clone()
	{
		// Reads the StyleCode property, so a pending rewrite is applied first; a computed 10784 is
		// not stored, so the clone re-evaluates it. format and extraFormat are shared by reference.
		int code = StyleCode;
		var result = new ParagraphFormatter(code == 10784 ? styleCode : code, GetParagraph());
		result.SetSectionFormat(GetSectionFormat());
		result.format = format;
		result.extraFormat = extraFormat;

		exxo(result);
		return result;
	}

	internal override TabStopList2 GetTabStops()
	{
		// The list is created lazily and only for codes adzs accepts. For other codes this returns
		// null unless a list was set, and after SetTabStops(null) the next call builds a fresh
		// list.
		if (tabStops == null && NodeTypes.adzs(StyleCode))
			tabStops = new TabStopList2();

		return tabStops;
	}

	internal override void SetTabStops(TabStopList2 value)
	{
		tabStops = value;
	}

	internal override bool GetFlag()
	{
		return base.GetFlag();
	}

	internal override void SetFlag(bool value)
	{
		base.SetFlag(value);
	}

	/// <summary>
	/// Moves state from this node into other: numbering, paragraph properties and the shared
	/// tab-stop list go to other before this node's copies are nulled. Reversing that order would
	/// hand nulls to other. Any frame or borders that other held in those slots are replaced.
	/// </summary>
	internal void CopyFrom(ParagraphFormatter other)
	{
		other.SetNumbering(GetNumbering());
		other.SetParagraphProperties(GetParagraphProperties());
		other.tabStops = tabStops;
		this.SetNumbering((LayoutSettings)null);
		this.SetParagraphProperties((PageSetup3)null);
		SetTabStops(null);
		styleCode = 21537;
		other.styleCode = 21639;
	}

	/// <summary>
	/// Returns true only when every guard passes and none of BorderType 0 to 4 is boxed or visible.
	/// The TableCell cast throws InvalidCastException if fary().bjur() is some other type.
	/// </summary>
	internal bool HasVisibleBorders()
	{
		if (StyleCode != 21577)
			return false;

		if (bjus().aspp())
			return false;

		if (fary() == null || fary().bjur() == null)
			return false;

		if (!((TableCell)fary().bjur()).etnj().aldz())
			return false;

		bool isSame = didd().bdcc() == this;
		bool hasBorder = false;
		var paragraphFormat = fary().dnge();
		for (int i = 0; i <= 4 && !hasBorder; i++)
		{
			var border = paragraphFormat.GetBorders()[(BorderType)i];
			hasBorder |= border.IsBoxed() || border.HasVisibleBorder();
		}

		return isSame && !hasBorder;
	}

	internal ParagraphFormat2 GetSectionFormat()
	{
		return sectionFormat;
	}

	internal void SetSectionFormat(ParagraphFormat2 value)
	{
		sectionFormat = value;
	}

	internal BorderSet GetBorders()
	{
		// An empty slot yields the BorderSet.aldk result, which is not stored in format, so edits
		// to it persist only if passed to SetBorders.
		var result = (BorderSet)format;
		if (result == null)
			result = BorderSet.aldk((BorderSet)null);

		return result;
	}

	internal void SetBorders(BorderSet value)
	{
		format = value;
	}

	internal RowFormat3 GetShading()
	{
		return (RowFormat3)format;
	}

	internal void SetShading(RowFormat3 value)
	{
		format = value;
	}

	internal FrameFormat GetFrame()
	{
		return (FrameFormat)extraFormat;
	}

	internal void SetFrame(FrameFormat value)
	{
		extraFormat = value;
	}

	internal PageSetup3 GetParagraphProperties()
	{
		return (PageSetup3)format;
	}

	internal void SetParagraphProperties(PageSetup3 value)
	{
		format = value;
	}

	internal LayoutSettings GetNumbering()
	{
		return (LayoutSettings)extraFormat;
	}

	internal void SetNumbering(LayoutSettings value)
	{
		extraFormat = value;
	}

	internal bool IsFlagged()
	{
		return flagged;
	}

	internal void SetFlagged(bool value)
	{
		flagged = value;
	}

	internal Paragraph GetParagraph()
	{
		return paragraph;
	}

	/// <summary>
	/// 21537 is the code CopyFrom stores on the node it empties, and both fasd() tests must also
	/// hold.
	/// </summary>
	internal override bool IsSpecial => StyleCode == 21537 && fasd().drzt() && fasd().drzu();

	/// <summary>
	/// A null other changes nothing. Otherwise other's format slot must hold a non-null PageSetup3,
	/// and the tab-stop list is shared by reference.
	/// </summary>
	internal void CopyBordersFrom(ParagraphFormatter other)
	{
		if (other == null)
			return;

		tabStops = other.tabStops;
		// Starts from CloneSettings of this node's settings and overwrites the listed fields with
		// other's; unlisted fields keep whatever CloneSettings produced.
		var result = PageSetup3.CloneSettings(GetParagraphProperties());
		result.SetLinesPerPage(other.GetParagraphProperties().GetLinesPerPage());
		result.SetGutter(other.GetParagraphProperties().GetGutter());
		result.SetLeftMargin(other.GetParagraphProperties().GetLeftMargin());
		result.SetRightMargin(other.GetParagraphProperties().GetRightMargin());
		result.SetTopMargin(other.GetParagraphProperties().GetTopMargin());
		result.SetBottomMargin(other.GetParagraphProperties().GetBottomMargin());
		result.SetPageBorders(other.GetParagraphProperties().GetPageBorders());
		result.SetPageBorderAppliesTo(other.GetParagraphProperties().GetPageBorderAppliesTo());
		result.SetPageBorderDistanceFrom(other.GetParagraphProperties().GetPageBorderDistanceFrom());
		result.SetDifferentFirstPage(other.GetParagraphProperties().GetDifferentFirstPage());
		result.SetSectionStart(other.GetParagraphProperties().GetSectionStart());
		result.SetEvenAndOddHeaders(other.GetParagraphProperties().GetEvenAndOddHeaders());
		if (other.GetParagraphProperties().HasLineNumberStart())
			result.SetLineNumberStart(other.GetParagraphProperties().GetLineNumberStart());
		else
			result.ClearLineNumberStart();

		SetParagraphProperties(PageSetup3.exge(result));
		if (NodeTypes.adzs(StyleCode))
		{
			var layout = (SectionLayout)fary().bjur();
			layout.azwn(true);
			// azwn(false) sits in finally so the flag is reset even when ydo throws.
			try
			{
				layout.ydo(GetParagraphProperties());
			}
			finally
			{
				layout.azwn(false);
			}
		}
	}

	/// <summary>
	/// Names are shared by 21515/21536/21537/21639, by 10528/21788 and by 21577/21586/21595; any
	/// other code throws InvalidOperationException.
	/// </summary>
	private static string GetNameForCode(int code)
	{
		switch (code)
		{
			case 21514:
				return StringTable.cgza(1247280904);
			case 21513:
				return StringTable.cgza(1246950427);
			case 21515:
			case 21536:
			case 21537:
			case 21639:
				return StringTable.cgza(1247279159);
			case 21857:
				return StringTable.cgza(1246950418);
			case 21858:
				return StringTable.cgza(1246948338);
			case 21860:
				return StringTable.cgza(1246948305);
			case 21859:
				return StringTable.cgza(1246948273);
			case 21861:
				return StringTable.cgza(1246948242);
			case 21779:
				return StringTable.cgza(1246948208);
			case 10528:
			case 21788:
				return StringTable.cgza(1246948197);
			case 21577:
			case 21586:
			case 21595:
				return StringTable.cgza(1247279151);
			case 10784:
				return StringTable.cgza(1246948180);
		}

		throw new System.InvalidOperationException(StringTable.cgza(1246948163));
	}
}
