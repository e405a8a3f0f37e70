/// <summary>
/// Opens a text-box container while parsing. Inside a cell, the content goes straight into the
/// parent. Elsewhere, a continuous section is cloned from the cursor's section and configured from
/// the current options and style. That section is pushed on the section stack while
/// ContextFactory.cntv fills its body, and it is popped afterwards.
/// </summary>
internal static class SectionInserter
{
	internal static void InsertSection(DocumentContext3 context, NodeCursor6 cursor, ZenbeMex.CompositeNode parent, string containerName)
	{
		if (IsCellContext(parent, containerName))
		{
			ContextFactory.cntv(context, "TEXTBOX", parent);
			return;
		}
		// The section start is set to Continuous, so the inserted section does not begin a new
		// page.
		ZenbeMex.Section section = CloneSectionWithBody(cursor);
		PageSetup2 pageSetup = section.fimt();
		pageSetup.SetSectionStart(ZenbeMex.SectionStart.Continuous);
		ReadSectionOptions(context, pageSetup);
		qbg style = (qbg)context.GetStyles().eyog(context.GetPendingText(), "TEXTBOX", context.cziw());
		// Column balancing is turned off only when a style is found and its dnuf() is true; in
		// every other case the option is set to false.
		context.GetDocument().CompatibilityOptions.NoColumnBalance = style != null && style.dnuf();
		if (style != null && style.dnue() != null)
		{
			style.dnue().eeky((BorderStyleTarget)pageSetup);
		}
		// Push and Pop bracket the cntv call, and cziu and cziv are set around it, so the body
		// content is read against this section.
		context.GetSectionStack().Push(section);
		context.cziu(true);
		ContextFactory.cntv(context, "TEXTBOX", section.Body);
		context.cziv(true);
		context.GetSectionStack().Pop();
	}

	internal static ZenbeMex.Section CloneSectionWithBody(NodeCursor6 cursor)
	{
		ZenbeMex.Body body = cursor.egmr().Body;
		if (body == null)
		{
			// When there is no body, the clone gets a new empty Body belonging to the same
			// document.
			ZenbeMex.Section section = cursor.egmr().Clone();
			section.AppendChild(new ZenbeMex.Body(cursor.egmr().Document));
			return section;
		}
		// An existing body is moved: it is removed from the cursor's section and appended to the
		// clone.
		body.Remove();
		ZenbeMex.Section section2 = cursor.egmr().Clone();
		section2.AppendChild(body);
		return section2;
	}

	private static bool IsCellContext(ZenbeMex.CompositeNode node, string containerName)
	{
		// The name "CELL" counts as a cell context whatever the node is; otherwise only a Cell
		// node does.
		if (!(containerName == "CELL"))
		{
			return node is ZenbeMex.Tables.Cell;
		}
		return true;
	}

	private static void ReadSectionOptions(DocumentContext3 context, PageSetup2 pageSetup)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.aavb())
		{
			// Tokens that czir(reader) handles are skipped here.
			if (context.czir(reader))
			{
				continue;
			}
			string text = reader.aavj();
			switch (text)
			{
			case "PAGE":
			case "RD":
			case "TOC \\C":
			case "CITATION ":
			case "TOC \\f \\* MERGE":
			case "UNSUPPORTED_OPTION":
				// These options are dropped with a major formatting-loss warning.
				context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, "Some Apendix features are lost.");
				break;
			case "PAGEREF ":
				// PAGEREF followed by TOC sets czjj and turns off section layout; without TOC it
				// is ignored without a warning.
				if (reader.aavm() == "TOC")
				{
					context.czjj(true);
					pageSetup.SetUseSectionLayout(false);
				}
				break;
			default:
				// Any other token produces a warning that includes its text.
				context.czir("Some Apendix features are lost.", reader.aavj());
				break;
			}
		}
		// Called once, after the token loop ends.
		reader.aava();
	}
}
