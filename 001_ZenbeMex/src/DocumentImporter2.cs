/*
 * Reads the package's main document part as a token stream and builds the document model from it.
 * ConvertDocument walks the root element's children and hands known ones to readers for font
 * tables, lists or the body. ReadBody and ReadBlocks pass block elements to ContextFactory and
 * field containers to the field readers at the end of this class. All readers advance the one
 * token reader that ConvertDocument stores in the context with SetCurrentToken. After the root is
 * read, empty sections get a paragraph, form protection is applied and a final loading
 * notification is sent.
 */
using System;
using ZenbeMex;

/// <summary>
/// Imports the main document part of a package into the document model.
/// </summary>
internal static class DocumentImporter2
{
	private static readonly int[] UnsupportedFieldAttributes =
	{
		1247748631, 1247748603, 1247748591, 1247748563, 1247748551, 1247748523,
		1247748511, 1247748492, 1247748465, 1247680755, 1247609742, 1247751105,
		1247211040, 1247609702, 1247144043, 1247103682, 1247136171, 1247748454,
		1247748417, 1247748400, 1247748376, 1247600842, 1247748354
	};

	/// <summary>
	/// Reads the main document part of the context's package into the context's document.
	/// </summary>
	internal static void ConvertDocument(DocumentContext3 context)
	{
		context.SetImporting(true);
		EmbeddedPart part = context.GetPackage().FindPart(new string[] { StringTable.GetString(1247755722) });
		// With no main part there is nothing to read, so the method returns before any reader or
		// notifier is created and sends no notifications.
		if (part == null)
		{
			return;
		}
		// The reader is stored in the context so every nested reader (font table, lists, body,
		// fields) advances this same stream position.
		TokenReader4 reader = new TokenReader4(part.GetStream());
		context.SetCurrentToken(reader);
		LoadingNotifier notifier = new LoadingNotifier(context.GetDocument(), context.Options());
		// Root attributes are checked while the reader still sits on the root element, before
		// ReadNextElement moves into its children.
		DocumentContext3.CheckRootAttributes(context, StringTable.GetString(1247755649));
		// Each call yields the next child of the named root element, and the loop ends when it
		// returns false.
		while (reader.ReadNextElement(StringTable.GetString(1247755649)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable.GetString(1247755603))
			{
				FontTableReader2.WalkTokens(context, notifier);
			}
			else if (name == StringTable.GetString(1247755626))
			{
				ListHandler.Read(context, notifier);
			}
			else if (name == StringTable.GetString(1247037775))
			{
				ReadBody(context, notifier);
			}
			else if (name == StringTable.GetString(1247755589))
			{
				context.Warn(WarningType.DataLoss, true, StringTable.GetString(1247755575));
			}
			else
			{
				// Unrecognized root children are skipped whole so the loop resumes at the next
				// sibling.
				reader.Skip();
			}
		}
		// Empty sections are filled before protection is applied, and both passes run over the
		// final set of sections.
		AddMissingParagraphs(context);
		ApplyFormProtection(context);
		// This call, with true as its second argument, follows all the per-element notifications
		// made in ReadBlocks.
		notifier.NotifyLoading(part.GetStream(), true);
	}

	/// <summary>
	/// Adds an empty paragraph to every section whose body has none.
	/// </summary>
	private static void AddMissingParagraphs(DocumentContext3 context)
	{
		foreach (Section section in context.GetDocument().Sections)
		{
			// Skipped sections are left as they are, even when their body has no paragraph.
			if (!section.IsSkipped() && !section.Body.HasParagraph())
			{
				section.Body.Paragraphs.Add(new Paragraph(context.GetDocument()));
			}
		}
	}

	/// <summary>
	/// Protects the sections and the document for form filling when the source requires it.
	/// </summary>
	private static void ApplyFormProtection(DocumentContext3 context)
	{
		foreach (Section section in context.GetDocument().Sections)
		{
			// A section that already carries attribute 2390 keeps its own setting; only sections
			// without it are marked protected.
			if (context.IsFormProtected() && section.GetSectionAttributes().FetchAttribute(2390) == null)
			{
				section.GetSectionAttributes().SetProtected(true);
			}
		}
		// When the context is not form-protected, the document's edit protection is fetched but
		// left unchanged.
		EditStatistics protection = context.GetDocument().GetSettings().EditProtection;
		if (context.IsFormProtected())
		{
			protection.SetEnforced(true);
			protection.SetProtectionType(ProtectionType.AllowOnlyFormFields);
		}
	}

	/// <summary>
	/// Reads the body element.
	/// </summary>
	private static void ReadBody(DocumentContext3 context, LoadingNotifier notifier)
	{
		context.ResetState(false, true);
		while (context.GetCurrentToken().ReadNextElement(StringTable.GetString(1247037775)))
		{
			string name = context.GetCurrentToken().GetLocalName();
			if (name == StringTable.GetString(1247207609))
			{
				ReadBlocks(context, notifier);
			}
			else if (name == StringTable.GetString(1247250033)
				|| name == StringTable.GetString(1247211506)
				|| name == StringTable.GetString(1247755537)
				|| name == StringTable.GetString(1247597308)
				|| name == StringTable.GetString(1247755522)
				|| name == StringTable.GetString(1247755511))
			{
				context.Warn(WarningType.DataLoss, true, StringTable.GetString(1247755493));
			}
			else
			{
				context.GetCurrentToken().Skip();
			}
		}
		// Flushing after the loop attaches any paragraphs collected in the context that no block
		// reader placed in a section.
		FlushParagraphs(context);
	}

	/// <summary>
	/// Appends the paragraphs that have no parent yet to the last section.
	/// </summary>
	private static void FlushParagraphs(DocumentContext3 context)
	{
		// An empty list returns at once, so no section is created just for flushing.
		if (context.ParagraphList().Count < 1)
		{
			return;
		}
		Section section = context.GetDocument().LastSection;
		if (section == null)
		{
			// When the document has no section yet, one is built by
			// SectionInserter.CloneSectionWithBody from an entry of the context's numbering and
			// added, so orphan paragraphs always get a section.
			section = SectionInserter.CloneSectionWithBody(context.GetNumbering()[StringTable.GetString(1246813058)]);
			context.GetDocument().Sections.Add(section);
		}
		foreach (Paragraph paragraph in context.ParagraphList())
		{
			// Paragraphs that already have a parent were placed by block reading and are not
			// moved.
			if (paragraph.ParentNode == null)
			{
				section.Body.AppendChild(paragraph);
			}
		}
		// Clearing the list keeps a later flush from attaching the same paragraphs again.
		context.ParagraphList().Clear();
	}

	/// <summary>
	/// Reads the block-level content of the body.
	/// </summary>
	private static void ReadBlocks(DocumentContext3 context, LoadingNotifier notifier)
	{
		TokenReader4 reader = context.GetCurrentToken();
		CompositeNode parent = null;
		// Attributes are read while the reader is still on the block container, before
		// ReadNextElement moves into its children; either of two names adds a minor
		// formatting-loss warning.
		ReadBlockAttributes(context);
		while (reader.ReadNextElement(StringTable.GetString(1247207609)))
		{
			notifier.NotifyLoading(context.GetCurrentToken().GetStream());
			// Pending text is refreshed for each child from one of its attributes, decoded by
			// WordValueConverter.DecodeEscapedChars, before the cursor is created from the
			// context.
			context.SetPendingText(WordValueConverter.DecodeEscapedChars(context.GetCurrentToken().GetAttribute(StringTable.GetString(1247753090), StringTable.GetString(1246813058))));
			NodeCursor6 cursor = ContextFactory.CreateCursor(context);
			// For known document-property elements the parent from the previous child is reused;
			// every other element resolves a new parent, which then carries into later iterations,
			// so a leading property element sees a null parent.
			if (!WordValueConverter.IsKnownDocumentProperty(reader.GetLocalName()))
			{
				parent = ContextFactory.ResolveParent(context, cursor, parent);
			}
			// Elements that ContextFactory does not read are either field containers, read here,
			// or skipped entirely.
			if (!ContextFactory.TryReadElement(context, parent, cursor, StringTable.GetString(1247748746)))
			{
				if (reader.GetLocalName() == StringTable.GetString(1246931189))
				{
					ReadFieldContainer(context);
				}
				else
				{
					reader.Skip();
				}
			}
		}
	}

	private static void ReadBlockAttributes(DocumentContext3 context)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.MoveToNextAttribute())
		{
			if (reader.GetLocalName() == StringTable.GetString(1247748728) || reader.GetLocalName() == StringTable.GetString(1247748715))
			{
				context.Warn(WarningType.MinorFormattingLoss, false, StringTable.GetString(1247748746));
			}
		}
	}

	private static void ReadFieldContainer(DocumentContext3 context)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.MoveToNextAttribute())
		{
			// Either of two container attributes adds a major formatting-loss warning; other
			// attributes are passed over.
			if (reader.GetLocalName() == StringTable.GetString(1247748688) || reader.GetLocalName() == StringTable.GetString(1247748664))
			{
				context.Warn(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247748642));
			}
		}
		while (reader.ReadNextElement(StringTable.GetString(1246931189)))
		{
			if (reader.GetLocalName() == StringTable.GetString(1247739417))
			{
				ReadField(context);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private static void ReadField(DocumentContext3 context)
	{
		// Each field gets its own holder, filled by ReadFieldContent and then stored in the
		// context's field list.
		ContextHolder2 holder = new ContextHolder2();
		ReadFieldAttributes(context);
		ReadFieldContent(context, holder);
	}

	private static void ReadFieldAttributes(DocumentContext3 context)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.MoveToNextAttribute())
		{
			// Every attribute produces one warning: names from the table get a major
			// formatting-loss warning and every other name is reported as unknown.
			if (IsUnsupportedFieldAttribute(reader.GetLocalName()))
			{
				context.Warn(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247748338));
				continue;
			}
			context.WarnUnknownAttribute(StringTable.GetString(1247739417), reader.GetLocalName());
		}
	}

	private static bool IsUnsupportedFieldAttribute(string name)
	{
		// Linear scan that resolves every ID through StringTable on each call and stops at the
		// first match.
		foreach (int id in UnsupportedFieldAttributes)
		{
			if (name == StringTable.GetString(id))
			{
				return true;
			}
		}
		return false;
	}

	private static void ReadFieldContent(DocumentContext3 context, ContextHolder2 holder)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.ReadNextElement(StringTable.GetString(1247739417)))
		{
			// Registered handlers get each child first; only what they decline is checked by name.
			if (!HandlerRegistry2.TryHandle(context, holder))
			{
				string name = reader.GetLocalName();
				// Four names, among them a nested element with the field's own name, add a
				// data-loss warning instead of being skipped.
				if (name == StringTable.GetString(1247748320) || name == StringTable.GetString(1247739417) || name == StringTable.GetString(1247641807) || name == StringTable.GetString(1247748302))
				{
					context.Warn(WarningType.DataLoss, true, StringTable.GetString(1247748338));
				}
				else
				{
					reader.Skip();
				}
			}
		}
		// The holder is added even when no child was handled, so each field element read yields
		// exactly one entry.
		context.GetFields().Add(holder);
	}
}
