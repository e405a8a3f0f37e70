/*
 * Resolves the formatting of runs and paragraphs by combining several sources into a jbb: document
 * defaults, the table style of the enclosing cell, the paragraph style, the run's character style
 * and revision attributes, in that order. Flag bits in kbb switch individual layers on or off. A
 * single attribute is looked up through its own chain: character style, then paragraph style, then
 * table style, then defaults. Shading goes through a similar chain that falls back to the
 * paragraph, the cell and the document background.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class Cka
{
	internal static Style GetOutlineStyle(iP source)
	{
		// Passing true makes GetRunStyle read attribute 50 as a number and look the style up with
		// Ha(number, 10) instead of Ca.
		return GetRunStyle(source, (kbb)0, true);
	}

	internal static jbb GetExpandedFormatting(iP source, kbb flags)
	{
		jbb expanded = new jbb();
		ExpandFormatting(source, expanded, flags);
		return expanded;
	}

	internal static void ExpandFormatting(iP source, jbb visualOptions, kbb flags)
	{
		// The iP supplies the document, the paragraph and the run attributes, in that order.
		ExpandFormattingCore(source.iP1RIb(), source.iP1RIa(), source.iP1RId(), visualOptions, flags);
	}

	internal static void ExpandParagraphFormatting(Paragraph paragraph, jbb visualOptions, kbb flags)
	{
		ExpandFormattingCore(paragraph.Document, paragraph, paragraph.P(), visualOptions, flags);
	}

	private static void ExpandFormattingCore(DocumentBase doc, Paragraph paragraph, jbb runAttrs, jbb result, kbb flags)
	{
		StyleCollection styles = doc.Styles;
		Style runStyle = GetRunStyle(doc, runAttrs, flags, fOutlineLvl: false);
		// With bit 256 set, the paragraph's own style is skipped and the style at index 0 of the
		// collection is used instead.
		bool useParagraphStyle = (flags & (kbb)256) == 0;
		Style paragraphStyle = (useParagraphStyle ? 
            GetParagraphStyle(paragraph, flags) : styles.Ca(0, fThrow: false));
		Style tableStyle = GetTableStyle(paragraph);
		// This is computed with the original flags, so bit 128 still reaches dc even though it is
		// cleared below.
		jbb expanded = runAttrs.dc(flags);
		if ((flags & (kbb)8) != 0 && runAttrs.l())
		{
			result.s((Vab)((pP)runAttrs.r()).pP1RIb());
		}
		// Tracks whether attributes 190 or 350 come from the result, the defaults or the table
		// style. These are the same two indexes IsTableOverridable accepts.
		bool hasSpecialAttrs = result.Df1RIC(190, 350);
		bool applyRevisions = (flags & (kbb)128) == 0;
		// Since -129 is ~128, this clears bit 128 so later calls never see it. Its meaning is
		// already captured in applyRevisions.
		flags &= (kbb)(-129);
		bool useDefaults = (flags & (kbb)1) != 0;
		jbb defaults = (useDefaults ? styles.D() : new jbb());
		hasSpecialAttrs |= defaults.Df1RIC(190, 350);
		bool localViews = (flags & (kbb)32) != 0;
		defaults.B(result, localViews);
		if ((flags & (kbb)64) == 0 && paragraph != null)
		{
			Cell cell = paragraph.E();
			if (cell != null)
			{
				ZenbeMex.Tables.Table table = cell.e();
				if (table != null)
				{
					// The cast yields null for non-table styles, which skips the cell formatting
					// below.
					tableStyle = (object)tableStyle as TableStyle;
					if ((object)tableStyle != null)
					{
						((TableStyle)tableStyle).s(cell, result);
						hasSpecialAttrs |= tableStyle.Ja().Df1RIC(190, 350);
					}
				}
			}
		}
		if (paragraphStyle != null)
		{
			// A character style cannot act as a paragraph style, so Normal is used in its place.
			if (paragraphStyle.Type == StyleType.Character)
			{
				paragraphStyle = styles.Ea(StyleIdentifier.Normal, fThrow: false);
			}
			if (hasSpecialAttrs && UseTableStyleFormatting(doc, (object)tableStyle as TableStyle))
			{
				flags |= (kbb)2;
			}
			// Since -34 is ~33, this clears bits 1 and 32 for the paragraph style while keeping
			// bit 2 if it was just added.
			kbb paragraphFlags = flags & (kbb)(-34);
			paragraphStyle.db(result, paragraphFlags);
		}
		if (runStyle != null && runStyle.Type != StyleType.Paragraph)
		{
			bool keepHyperlinkStyle = (flags & (kbb)4) != 0;
			// With bit 4 set, a Hyperlink run style is not applied whole. Only the attributes
			// listed in jbb.e are copied, and attribute 120 is set when the style's caps setting
			// is not already present in the result.
			bool isHyperlink = keepHyperlinkStyle && runStyle.StyleIdentifier == StyleIdentifier.Hyperlink;
			if (!isHyperlink)
			{
				bool withRevisions = (flags & (kbb)8) != 0;
				// Only bit 8 is forwarded to the run style, so every other flag is dropped here.
				runStyle.db(result, (kbb)(withRevisions ? 8 : 0));
			}
			else
			{
				bool noAllCaps = !result.Df1RIA(120);
				bool noSmallCaps = !result.Df1RIA(110);
				if ((runStyle.Font.AllCaps && noAllCaps) || (runStyle.Font.SmallCaps && noSmallCaps))
				{
					((qY)result).h(120, pY.c);
				}
				foreach (int item in jbb.e)
				{
					object value = runStyle.gb(item, fOutlineLvl: false);
					if (value != null)
					{
						((qY)result).h(item, value);
					}
				}
			}
		}
		if (applyRevisions)
		{
			// In the revision case, a copy of the expanded attributes is merged into the result,
			// and then each revision attribute that is present (12, 14, 10010, 13, 15) is stored
			// under its own index.
			if (expanded.l() && (flags & (kbb)8) != 0)
			{
				jbb copy = sY.a(expanded);
				copy.bwa1RIb();
				copy.w(result);
				if (expanded.m())
				{
					((qY)result).h(12, ((pP)expanded.t()).pP1RIb());
				}
				if (expanded.n())
				{
					((qY)result).h(14, ((pP)expanded.u()).pP1RIb());
				}
				if (expanded.l())
				{
					((qY)result).h(10010, ((pP)expanded.r()).pP1RIb());
				}
				if (expanded.p())
				{
					((qY)result).h(13, ((pP)expanded.x()).pP1RIb());
				}
				if (expanded.q())
				{
					((qY)result).h(15, ((pP)expanded.y()).pP1RIb());
				}
			}
			else
			{
				expanded.w(result);
				expanded.M(result);
			}
		}
		// This must run after all layers are merged so that it sees the final value of attribute
		// 830.
		RemoveStaleAttribute(result, expanded);
		bool checkComment = (flags & (kbb)512) == 0;
		// Paragraphs inside a comment take attributes 190 and 350 from the BalloonText style
		// unless bit 512 is set.
		if (checkComment && paragraph != null && paragraph.GetAncestor(NodeType.Comment) != null)
		{
			Style style = styles.Ea(StyleIdentifier.BalloonText, fThrow: false);
			if (style != null)
			{
				style.Ja().q(result, 190);
				style.Ja().q(result, 350);
			}
		}
	}

	private static void RemoveStaleAttribute(jbb result, jbb runAttrs)
	{
		// For example, if the result holds a g8 at 830 and the run has 160 but no 830 of its own,
		// then 830 is removed from the result.
		if (result.Df1RIB(830) && runAttrs.Df1RIB(160) && !runAttrs.Df1RIB(830))
		{
			g8 val = result[830] as g8;
			if (val != null)
			{
				result.Df1RIo(830);
			}
		}
	}

	internal static Style GetParagraphStyle(Paragraph p, kbb flags)
	{
		if (p == null)
		{
			return null;
		}
		int revisionsView;
		// Either bit 8 or bit 16 selects revisions view 1. With neither set, view 0 is used.
		if ((flags & (kbb)8) == 0 && (flags & (kbb)16) == 0)
		{
			revisionsView = 0;
		}
		else
		{
			revisionsView = 1;
		}
		return p.J((RevisionsView)revisionsView);
	}

	internal static Style GetTableStyle(Paragraph p)
	{
		if (p == null)
		{
			return null;
		}
		if (!p.IsInCell || p.G() == null)
		{
			return null;
		}
		return p.G().Style;
	}

	internal static object GetAttribute(iP source, int attrIndex)
	{
		Style style = GetRunStyle(source, (kbb)0, fOutlineLvl: false);
		// Only a style of type Character is consulted first. A pY found there is a toggle that has
		// to be reconciled with the paragraph style.
		object obj = ((style == null || style.Type != StyleType.Character) ? null : style.gb(attrIndex, fOutlineLvl: false));
		if (obj != null)
		{
			if (obj is pY)
			{
				obj = ResolveToggle(source, attrIndex, (pY)obj);
			}
		}
		else
		{
			obj = GetParagraphStyleAttribute(source, attrIndex);
			// The table style is asked only for paragraphs inside a table, because
			// GetTableStyleAttribute dereferences the table without a null check.
			if (obj == null && IsInTable(source))
			{
				obj = GetTableStyleAttribute(source, attrIndex);
			}
		}
		if (obj == null)
		{
			return GetDefaultAttribute(source, attrIndex);
		}
		return obj;
	}

	private static Style GetRunStyle(iP source, kbb flags, bool fOutlineLvl)
	{
		Style style = null;
		jbb runAttrs = source.iP1RId();
		DocumentBase doc = source.iP1RIb();
		if (fOutlineLvl)
		{
			// In outline mode the attribute is cast to int directly, so the q call is expected to
			// return a value.
			int number = (int)runAttrs.q(50, flags);
			return doc.Styles.Ha(number, 10);
		}
		object obj = runAttrs.r(50, flags);
		if (obj != null)
		{
			return doc.Styles.Ca((int)obj, fThrow: false);
		}
		return style;
	}

	/// <summary>
	/// This works like the iP overload but takes the document and run attributes directly. It
	/// returns null when attribute 50 is absent.
	/// </summary>
	private static Style GetRunStyle(DocumentBase doc, jbb runAttrs, kbb flags, bool fOutlineLvl)
	{
		Style style = null;
		if (fOutlineLvl)
		{
			int number = (int)runAttrs.q(50, flags);
			return doc.Styles.Ha(number, 10);
		}
		object obj = runAttrs.r(50, flags);
		if (obj != null)
		{
			return doc.Styles.Ca((int)obj, fThrow: false);
		}
		return style;
	}

	private static bool IsInTable(iP source)
	{
		Paragraph paragraph = source.iP1RIa();
		if (paragraph != null)
		{
			return paragraph.G() != null;
		}
		return false;
	}

	private static pY ResolveToggle(iP source, int attrIndex, pY formatRevision)
	{
		pY result = formatRevision;
		pY paragraphValue = (pY)GetParagraphStyleAttribute(source, attrIndex);
		// When both values exist, a pY.c default wins. Otherwise the same instance in both gives
		// pY.b and different instances give pY.c.
		if (paragraphValue != null && formatRevision != null)
		{
			pY defaultValue = (pY)GetDefaultAttribute(source, attrIndex);
			if ((object)defaultValue == (object)pY.c)
			{
				return defaultValue;
			}
			result = (((object)formatRevision == (object)paragraphValue) ? pY.b : pY.c);
		}
		return result;
	}

	private static object GetParagraphStyleAttribute(iP source, int attrIndex)
	{
		Paragraph paragraph = source.iP1RIa();
		if (paragraph == null)
		{
			return null;
		}
		Style style = paragraph.H();
		// A Normal paragraph with attribute 190 or 350 first checks whether the table style
		// overrides that attribute.
		if (style.StyleIdentifier == StyleIdentifier.Normal && IsTableOverridable(attrIndex))
		{
			object obj = GetTableStyleOverride(paragraph, attrIndex);
			if (obj != null)
			{
				return obj;
			}
		}
		return style.gb(attrIndex, fOutlineLvl: false);
	}

	private static bool IsTableOverridable(int attrIndex)
	{
		if (attrIndex != 190)
		{
			return attrIndex == 350;
		}
		return true;
	}

	private static object GetTableStyleOverride(Paragraph prgStart, int attrIndex)
	{
		object result = null;
		DocumentBase document = prgStart.Document;
		ZenbeMex.Tables.Table table = prgStart.G();
		if (table == null)
		{
			return null;
		}
		Style style = prgStart.H();
		TableStyle tableStyle = document.Styles.Ca(table.z(), fThrow: false) as TableStyle;
		if (tableStyle == null)
		{
			return null;
		}
		// The override applies only when table-style formatting is enabled and the paragraph style
		// stores 24 for the attribute. It then falls back from hP1RIa to hb to the document
		// defaults.
		if (UseTableStyleFormatting(document, tableStyle) && style.Ja().Df1RIA(attrIndex) && (int)style.Ja()[attrIndex] == 24)
		{
			result = ((hP)tableStyle).hP1RIa(attrIndex);
			if (result == null)
			{
				result = tableStyle.hb(attrIndex, false);
			}
			if (result == null)
			{
				result = document.Styles.D()[attrIndex];
			}
			// A resolved value of 20 for 190 or 350 is discarded, which leaves the paragraph
			// style's value in effect.
			if (IsTableOverridable(attrIndex) && result != null && (int)result == 20)
			{
				result = null;
			}
		}
		return result;
	}

	private static object GetTableStyleAttribute(iP source, int attrIndex)
	{
		object result = null;
		ZenbeMex.Tables.Table table = source.iP1RIa().G();
		if (source.iP1RIb().Styles.Ca(table.z(), fThrow: false) != null)
		{
			TableStyle tableStyle = table.Style as TableStyle;
			Cell cell = source.iP1RIa().E();
			if (tableStyle != null && cell != null)
			{
				result = tableStyle.W(attrIndex, cell);
			}
		}
		return result;
	}

	private static object GetDefaultAttribute(iP source, int attrIndex)
	{
		// Document-level defaults come first, then the built-in value from jbb.L.
		object obj = source.iP1RIb().Styles.D().e(attrIndex);
		if (obj == null)
		{
			obj = jbb.L(attrIndex);
		}
		return obj;
	}

	internal static bool UseTableStyleFormatting(DocumentBase doc, TableStyle tbptTableStyle)
	{
		if (tbptTableStyle == null)
		{
			return false;
		}
		// Returns false when the style is missing, when ja() is 11, or when a document setting
		// matches a fixed string case-insensitively.
		if (tbptTableStyle.ja() == 11)
		{
			return false;
		}
		Kbb setting = doc.ca().Ha.o().f(Brb.s("iaHmjtC"));
		if (setting != null && setting.f() != null)
		{
            if (setting.f().EqualsIgnoreCase(Dfa.o("Sn'LbyV8", "6,KWG8{")))
            {
				return false;
			}
		}
		return true;
	}

	internal static bool HasRevision14(iP source)
	{
		return source.iP1RId().n();
	}

	internal static bool HasRevision12(iP source)
	{
		return source.iP1RId().m();
	}

	internal static bool HasRevision13(iP source)
	{
		return source.iP1RId().p();
	}

	internal static bool HasRevision15(iP source)
	{
		return source.iP1RId().q();
	}

	internal static bool HasRevision10010(iP source)
	{
		return source.iP1RId().l();
	}

	internal static object GetEffectiveAttribute(hP dep, int attrIndex, RevisionsView rView)
	{
		if (dep == null)
		{
			return null;
		}
		// The value from the requested revisions view is tried first, with hP1RIb as the fallback.
		// A pY toggle is resolved against the dependent object.
		object obj = dep.hP1RIc(attrIndex, rView);
		if (obj == null)
		{
			return dep.hP1RIb(attrIndex);
		}
		if (obj is pY)
		{
			return ((pY)obj).l(dep, attrIndex);
		}
		return obj;
	}

	internal static object GetOriginalAttribute(hP dep, int attrIndex)
	{
		return GetEffectiveAttribute(dep, attrIndex, RevisionsView.Original);
	}

	internal static bool IsToggleOn(hP dep, int attrIndex)
	{
		// The original-view value is expected to be a non-null pY. Any other result throws.
		return ((pY)GetOriginalAttribute(dep, attrIndex)).h();
	}

	internal static bool HasAttribute400(hP dep)
	{
		return dep.hP1RIa(400) != null;
	}

	internal static Shading GetEffectiveShading(hP dep)
	{
		// The first shading for which p() holds is returned: the object's own attribute 370, then
		// attribute 1460 of the VZ or of the paragraph, then the cell's 3170, then the document
		// background. If none qualifies, the result is null.
		Shading shading = (Shading)GetOriginalAttribute(dep, 370);
		if (shading.p())
		{
			return shading;
		}
		if ((object)dep is VZ)
		{
			VZ vZ = (VZ)(object)dep;
			shading = (Shading)vZ.VZ1RIc(1460);
			if (shading.p())
			{
				return shading;
			}
		}
		else if ((object)dep is iP)
		{
			Paragraph paragraph = ((iP)dep).iP1RIa();
			if (paragraph != null)
			{
				shading = (Shading)((VZ)paragraph).VZ1RIc(1460);
				if (shading.p())
				{
					return shading;
				}
				if (paragraph.IsInCell)
				{
					shading = (Shading)((e0)paragraph.E()).e01RIb(3170);
					if (shading.p())
					{
						return shading;
					}
				}
				if (paragraph.Document.BackgroundShape != null)
				{
					shading = paragraph.Document.BackgroundShape.ed().L71RIG(null);
					if (shading != null && shading.p())
					{
						return shading;
					}
				}
			}
		}
		return null;
	}
}
