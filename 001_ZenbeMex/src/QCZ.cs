/*
 * Reads repeated child elements from the context's reader and sends each to a handler chosen by
 * its name, placing content under a parent node. Before each dispatch, t decides whether block
 * content needs a document section: it may reuse the last section, clone the one on top of the
 * context's section stack, or build one from the style. It then sets the section's start type and
 * header and footer distances, and moves the context's pending paragraphs into its body. The style
 * comes from V and U, falling back to the style collection's b() when a name is not found.
 */
using ZenbeMex;
using System;

internal static class QCZ
{
	/// <summary>
	/// Loops while the reader reports another element under elementName: it sets a value on the
	/// context, resolves the style, lets t pick the target node, then dispatches.
	/// </summary>
	internal static void d(OCZ context, string elementName, CompositeNode parent)
	{
		bCZ reader = context.YK();
		while (reader.t(elementName))
		{
			context.mK(CCk.C(reader.O(YFP.O(-746566193), YFP.O(-745560825))));
			qC7 style = V(context);
			// parent is reassigned, so later elements in this loop go into the node chosen here,
			// such as a new section's body.
			parent = t(context, style, parent);
			if (!v(context, parent, style, elementName))
			{
				// A false result means no handler took the element, so the reader's TUbiFb is
				// called before the next iteration.
				reader.TUbiFb();
			}
		}
	}

	/// <summary>
	/// OCZ.Q3 gets the first chance, then names accepted by CCk.K go to lCZ.d; the rest are
	/// compared by exact string in order. A null or unmatched name returns false, and one listed
	/// group logs a DataLoss warning before returning false.
	/// </summary>
	internal static bool v(OCZ context, CompositeNode parent, qC7 style, string elementName)
	{
		string name = context.YK().s();
		if (OCZ.Q3(context, parent, null, null, elementName))
		{
			return true;
		}
		if (CCk.K(name))
		{
			return lCZ.d(context, parent, style, elementName);
		}
		if (name == null)
		{
			return false;
		}
		if (name == "h" || name == "p")
		{
			BCZ.t(context, name, parent);
			return true;
		}
		if (name == YFP.O(-745851892))
		{
			zC7.d(context, parent, null);
			return true;
		}
		if (name == YFP.O(-745852908))
		{
			ACZ.d(context, parent);
			return true;
		}
		if (name == YFP.O(-746093122))
		{
			ProcessContainerElement(context, parent);
			return true;
		}
		if (name == YFP.O(-745835957))
		{
			MCZ.d(context, style, parent, elementName);
			return true;
		}
		if (name == YFP.O(-745753935))
		{
			OC7.d(context, parent, null, null);
			return true;
		}
		if (name == YFP.O(-746093506))
		{
			SCZ.d(context);
			return true;
		}
		if (name == YFP.O(-746093548))
		{
			Paragraph paragraph = new Paragraph(context.eK());
			parent.AppendChild(paragraph);
			ECY.d(context, paragraph);
			return true;
		}
		if (name == YFP.O(-746093543))
		{
			ECY.B(context);
			return true;
		}
		if (name == YFP.O(-746093081))
		{
			ECY.b(context);
			return true;
		}
		if (name == YFP.O(-746565882))
		{
			PCZ.d(context);
			return true;
		}
		if (name == YFP.O(-746566503) || name == YFP.O(-746091646) || name == YFP.O(-746566601) || name == YFP.O(-746531086) || name == YFP.O(-746083979) || name == YFP.O(-746566403) || name == YFP.O(-746566448) || name == YFP.O(-746566453) || name == YFP.O(-746082314) || name == YFP.O(-746083800) || name == YFP.O(-746566537) || name == YFP.O(-746566545) || name == YFP.O(-746566585) || name == YFP.O(-746083784) || name == YFP.O(-746082334) || name == YFP.O(-746566646) || name == YFP.O(-746566169) || name == YFP.O(-746566489) || name == YFP.O(-746566622) || name == YFP.O(-746086523))
		{
			context.e3(WarningType.DataLoss, v: true, elementName);
			return false;
		}
		return false;
	}

	/// <summary>
	/// For each step of reader.I(), six names raise a MajorFormattingLoss warning and any other
	/// name is passed to Y3; the children are then read through d under the same parent.
	/// </summary>
	private static void ProcessContainerElement(OCZ context, CompositeNode parent)
	{
		bCZ reader = context.YK();
		while (reader.I())
		{
			string text = reader.s();
			if (text == YFP.O(-745893540) || text == YFP.O(-746085426) || text == YFP.O(-746085442) || text == YFP.O(-746085461) || text == YFP.O(-746566193) || text == YFP.O(-745882630))
			{
				context.e3(WarningType.MajorFormattingLoss, v: false, YFP.O(-746082337));
			}
			else
			{
				context.Y3(YFP.O(-746082337), reader.s());
			}
		}
		d(context, YFP.O(-746093122), parent);
	}

	/// <summary>
	/// Non-block elements, block elements under a parent that is not a Body, and a parent that is
	/// already the style's body keep parent. Otherwise a section is ensured and its page size may
	/// be inherited. LK and rK are cleared only on this path, and pending paragraphs not already in
	/// the section body are appended there.
	/// </summary>
	internal static CompositeNode t(OCZ context, qC7 style, CompositeNode parent)
	{
		if (KeepsParent(context, parent) || (parent != null && parent == style.m().Body))
		{
			return parent;
		}
		Section section = EnsureSection(context, style, parent);
		InheritPageSize(context.eK());
		context.LK(v: false);
		context.rK(v: false);
		foreach (Paragraph paragraph in context.GK())
		{
			if (paragraph.ParentNode != section.Body)
			{
				section.Body.AppendChild(paragraph);
			}
		}
		return section.Body;
	}

	/// <summary>
	/// Example: a block element with a null parent gives false, so a section is ensured; an element
	/// that is not block gives true whatever the parent.
	/// </summary>
	private static bool KeepsParent(OCZ context, CompositeNode parent)
	{
		if (!IsBlockElement(context))
		{
			return true;
		}
		if (parent == null)
		{
			return false;
		}
		if (parent is Body)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Defaults to the document's last section. A section is built only when NeedsSection holds:
	/// with a non-empty stack the top is cloned, otherwise CreateSection adds a new one or returns
	/// the last.
	/// </summary>
	private static Section EnsureSection(OCZ context, qC7 style, CompositeNode parent)
	{
		Section lastSection = context.eK().LastSection;
		bool styleChanged = HasPageStyleChanged(context, style);
		bool needsNewSection = NeedsNewSection(context, styleChanged);
		if (NeedsSection(context, parent, needsNewSection))
		{
			lastSection = ((context.JK().Count != 0) ? CloneStackedSection(context, style) : CreateSection(context, style, needsNewSection, lastSection));
			lastSection.m().j(IsNewPageStart(context, styleChanged) ? SectionStart.NewPage : SectionStart.Continuous);
			ApplyHeaderFooterMargins(context, style, lastSection);
			// A dCZ entry returns at once, leaving OK and iK unchanged.
			xCk entry = context.TK()[context.FK(), null, context.o(), true];
			if (entry is dCZ)
			{
				return lastSection;
			}
			DCk dCk = (DCk)entry;
			context.OK((dCk == null) ? YFP.O(-745560825) : dCk.B());
			// iK is true only when FK() differs from that constant, the entry is a CCY, and MN.t
			// accepts its name.
			context.iK(context.FK() != YFP.O(-745560825) && dCk is CCY && MN.t(dCk.B()));
		}
		return lastSection;
	}

	private static bool NeedsSection(OCZ context, CompositeNode parent, bool needsNewSection)
	{
		// Example: a null parent with an empty stack needs a section even when needsNewSection is
		// false.
		bool flag = parent == null && context.JK().Count == 0;
		return needsNewSection || flag;
	}

	/// <summary>
	/// NewPage needs a style change plus either a null or F()-true dr(), or a first section whose
	/// body already has direct children.
	/// </summary>
	private static bool IsNewPageStart(OCZ context, bool styleChanged)
	{
		if (styleChanged)
		{
			if (context.dr() == null || context.dr().F())
			{
				return true;
			}
			if (context.eK().FirstSection.Body.GetChildNodes(NodeType.Any, isDeep: false).Count != 0)
			{
				return true;
			}
		}
		return false;
	}

	private static Section CloneStackedSection(OCZ context, qC7 style)
	{
		// Peek leaves the stack unchanged; the clone takes style settings through j, then layout
		// values from the stacked section.
		Section stacked = context.JK().Peek();
		Section section = stacked.Clone();
		style.m().m().j(section.m());
		CopyLayoutSettings(zw.d<FCb>(stacked.m()), section.m());
		context.eK().Sections.Add(section);
		return section;
	}

	private static Section CreateSection(OCZ context, qC7 style, bool needsNewSection, Section lastSection)
	{
		if (!needsNewSection)
		{
			return lastSection;
		}
		Section section = MCZ.v(style);
		context.eK().Sections.Add(section);
		return section;
	}

	/// <summary>
	/// True on G(), J(), a style change, or a document with no sections yet.
	/// </summary>
	private static bool NeedsNewSection(OCZ context, bool styleChanged)
	{
		return context.G() || context.J() || styleChanged || context.eK().Sections.Count == 0;
	}

	private static void CopyLayoutSettings(FCb source, FCb target)
	{
		// An O3 of zero leaves the target unchanged.
		if (source.O3() == 0)
		{
			return;
		}
		target.Q3(source.O3());
		target.bK(source.BK());
		target.x(source.L());
		target.w(source.s());
		target.a3(source.u3());
	}

	private static void InheritPageSize(Document document)
	{
		PageSetup pageSetup2 = document.LastSection.PageSetup;
		// Only a Continuous last section in a document with more than one section copies width,
		// height and the four margins.
		if (pageSetup2.SectionStart != SectionStart.Continuous || document.Sections.Count <= 1)
		{
			return;
		}
		PageSetup pageSetup = ((Section)document.LastSection.q(NodeType.Section)).PageSetup;
		pageSetup2.PageWidth = pageSetup.PageWidth;
		pageSetup2.PageHeight = pageSetup.PageHeight;
		pageSetup2.TopMargin = pageSetup.TopMargin;
		pageSetup2.BottomMargin = pageSetup.BottomMargin;
		pageSetup2.LeftMargin = pageSetup.LeftMargin;
		pageSetup2.RightMargin = pageSetup.RightMargin;
	}

	/// <summary>
	/// Returns false when the lookup entry's name is not found in IK(). Otherwise it is true on a
	/// different non-null name, Z(), differing m().m() values compared with !=, or a CCY entry
	/// whose r() holds.
	/// </summary>
	private static bool HasPageStyleChanged(OCZ context, qC7 style)
	{
		qC7 currentStyle = null;
		string styleName = context.jK();
		xCk entry = context.TK()[context.FK(), null, context.o(), true];
		if (!(entry is dCZ))
		{
			currentStyle = U(context.IK(), styleName);
		}
		if (!HasKnownStyle(context, entry))
		{
			return false;
		}
		FCb fCb = style.m().m();
		FCb fCb2 = currentStyle?.m().m();
		return IsDifferentStyleName(style, styleName) || context.Z() || (fCb2 != null && fCb != fCb2) || (entry is CCY cCY && cCY.r());
	}

	private static bool IsDifferentStyleName(qC7 style, string styleName)
	{
		// A null styleName never counts as different.
		return style.c() != styleName && styleName != null;
	}

	private static bool HasKnownStyle(OCZ context, xCk entry)
	{
		if (entry == null || entry is dCZ)
		{
			return false;
		}
		return context.IK()[((DCk)entry).B()] != null;
	}

	/// <summary>
	/// Names accepted by CCk.K, "g", "h", "p" and a fixed list are block; "a" is block only when
	/// reader.y() equals one constant; a null name is not.
	/// </summary>
	private static bool IsBlockElement(OCZ context)
	{
		bCZ reader = context.YK();
		if (CCk.K(reader.s()))
		{
			return true;
		}
		string text = reader.s();
		if (text == null)
		{
			return false;
		}
		if (text == "a")
		{
			return reader.y() == YFP.O(-746555490);
		}
		if (text == "g" || text == "h" || text == "p")
		{
			return true;
		}
		return text == YFP.O(-746009153) || text == YFP.O(-745954898) || text == YFP.O(-745917352) || text == YFP.O(-745851892) || text == YFP.O(-746003473) || text == YFP.O(-746093548) || text == YFP.O(-745882872) || text == YFP.O(-746090989) || text == YFP.O(-746427819) || text == YFP.O(-746090504) || text == YFP.O(-745852908) || text == YFP.O(-746093543) || text == YFP.O(-746582559) || text == YFP.O(-746090551) || text == YFP.O(-746090532) || text == YFP.O(-746093081);
	}

	/// <summary>
	/// Header and footer distances start equal to the top and bottom margins. With a dCZ layout, A3
	/// gets t3() plus the header's u(), left out when N() holds, plus O(). Example: t3 10, u 5 and
	/// O 2 give 17, or 12 when N() is true; the footer updates r3 from n3() in the same way.
	/// </summary>
	private static void ApplyHeaderFooterMargins(OCZ context, qC7 style, Section section)
	{
		dCZ layout = context.TK()[style.t(), null, context.o(), true] as dCZ;
		PageSetup pageSetup = section.PageSetup;
		pageSetup.HeaderDistance = pageSetup.TopMargin;
		pageSetup.FooterDistance = pageSetup.BottomMargin;
		if (layout == null)
		{
			return;
		}
		iC7 header = layout.K();
		if (header != null)
		{
			section.m().A3(section.m().t3() + (header.N() ? 0 : header.u()) + header.O());
		}
		iC7 footer = layout.I();
		if (footer != null)
		{
			section.m().r3(section.m().n3() + (footer.N() ? 0 : footer.u()) + footer.O());
		}
	}

	/// <summary>
	/// Uses the entry's name, or jK() when there is no entry; a dCZ entry yields IK().b() directly.
	/// </summary>
	internal static qC7 V(OCZ context)
	{
		xCk entry = context.TK()[context.FK(), null, context.o(), true];
		if (!(entry is dCZ))
		{
			DCk dCk = (DCk)entry;
			return U(context.IK(), (dCk == null) ? context.jK() : dCk.B());
		}
		return context.IK().b();
	}

	/// <summary>
	/// Falls back to styles.b() when the indexer returns null for name.
	/// </summary>
	internal static qC7 U(DC7 styles, string name)
	{
		return styles[name] ?? styles.b();
	}
}
