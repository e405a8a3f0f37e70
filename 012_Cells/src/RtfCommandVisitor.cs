/*
 * Checks that an element group opens with the expected versioned tag, then walks its items as a
 * visitor, moving the parser context from Start through Header to Document and finally Ended. In
 * the header, specific destination groups go to the command dispatcher or the metadata writer. In
 * the document, tags replace the current formatting scope with a modified copy or write breaks and
 * special characters, and text items are written directly. The parser context is the shared state:
 * every visit reads its current state, and Process resets it before each group.
 */
using System;

internal sealed class RtfCommandVisitor : Writer, IVisitor
{
	internal RtfCommandVisitor(FlagPair2 flags, params Rule[] rules) : base(flags, rules)
	{
		this.commandDispatcher = new CommandDispatcher(this.GetParserContext().GetSymbolTable(), flags.Active);
		this.metadataWriter = new StreamMetadataWriter(this.GetParserContext().GetLiterals());
	}

	internal static bool IsValid(ElementGroup group)
	{
		bool result;
		// Only exceptions of type ChangeArgs become false; any other exception from Validate
		// propagates.
		try
		{
			RtfCommandVisitor.Validate(group);
			result = true;
		}
		catch (ChangeArgs)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Checks, in order, that the group is non-null, has at least one item, and starts with a tag.
	/// The tag's base name must equal the looked-up one, and it must have a numeric suffix equal to
	/// 1. The first failure throws; otherwise the same group is returned.
	/// </summary>
	internal static ElementGroup Validate(ElementGroup group)
	{
		if (group == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187773999));
		}
		if (group.GetItems().Count == 0)
		{
			throw new MissingElementException(StringFormatter.GetOptionText());
		}
		CollectionItem2 item = group.GetItems()[0];
		if (item.GetKind() != ItemKind7.Tag)
		{
			throw new SyntaxException(StringFormatter.GetFilterText());
		}
		VersionedName tag = (VersionedName)item;
		if (!StringPool.Lookup(-187812566).Equals(tag.GetBaseName()))
		{
			throw new SyntaxException(StringFormatter.AppendHeaderText(StringPool.Lookup(-187812566)));
		}
		if (!tag.HasSuffix())
		{
			throw new ArgumentErrorException(StringFormatter.GetSortText());
		}
		if (tag.GetVersion() != 1)
		{
			throw new ArgumentErrorException(StringFormatter.FormatIntText(tag.GetVersion()));
		}
		return group;
	}

	protected override void Handle(ElementGroup group)
	{
		this.Process(RtfCommandVisitor.Validate(group));
	}

	private void Process(ElementGroup group)
	{
		// Resetting first lets one visitor process several groups without state carrying over.
		this.GetParserContext().Reset();
		this.completed = false;
		this.BeginDocument();
		this.VisitChildren(group);
		this.GetParserContext().SetContext(ParseState.Ended);
		this.EndDocument();
	}

	private void VisitChildren(ElementGroup group)
	{
		bool flag = false;
		// A scope is pushed only when the group is entered in Document state. The finally block
		// pops it even when an item throws, so pushes and pops stay paired.
		if (this.GetParserContext().GetContext() == ParseState.Document)
		{
			this.GetParserContext().PushScope();
			flag = true;
		}
		try
		{
			foreach (CollectionItem2 item in group.GetItems())
			{
				item.Accept(this);
			}
		}
		finally
		{
			if (flag)
			{
				this.GetParserContext().PopScope();
			}
		}
	}

	void IVisitor.Visit(VersionedName tag)
	{
		// Leaves any other state for Document once the context has symbols and either has
		// constants or this tag has the looked-up base name. This runs before the switch, so the
		// tag is then handled as document content.
		if (this.GetParserContext().GetContext() != ParseState.Document && this.GetParserContext().GetSymbols().Count > 0 && (this.GetParserContext().GetConstants().Count > 0 || StringPool.Lookup(-187773990).Equals(tag.GetBaseName())))
		{
			this.GetParserContext().SetContext(ParseState.Document);
		}
		switch (this.GetParserContext().GetContext())
		{
		case ParseState.Start:
			// The first tag must carry the same base name that Validate checks, and its number
			// becomes the context depth.
			if (!StringPool.Lookup(-187812566).Equals(tag.GetBaseName()))
			{
				throw new SyntaxException(StringFormatter.AppendCaptionText(tag.ToString()));
			}
			this.GetParserContext().SetContext(ParseState.Header);
			this.GetParserContext().SetDepth(tag.GetVersion());
			break;
		case ParseState.Header:
			// One header tag records a key built from a looked-up prefix and the tag's number;
			// other header tags are ignored.
			if (tag.GetBaseName() == StringPool.Lookup(-187774037))
			{
				this.GetParserContext().SetKey(string.Concat(new object[]
				{
					StringPool.Lookup(-187774875),
					tag.GetVersion()
				}));
				return;
			}
			break;
		case ParseState.Document:
		{
			string name = tag.GetBaseName();
			if (name == null)
			{
				return;
			}
			// A tag turns its attribute on unless it ends in the number 0: b and b1 give true, b0
			// gives false.
			bool flag = !tag.HasSuffix() || tag.GetVersion() != 0;
			if (name == StringPool.Lookup(-187774020))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().ResetFormat());
			}
			else if (name == StringPool.Lookup(-187774080) || name == StringPool.Lookup(-187774056) || name == StringPool.Lookup(-187774377))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithAlignment(Alignment5.Left));
			}
			else if (name == "b")
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithBold(flag));
			}
			else if (name == "i")
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithItalic(flag));
			}
			else if (name == StringPool.Lookup(-187774388))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithUnderline(flag));
			}
			else if (name == StringPool.Lookup(-187774234))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithUnderline(false));
			}
			else if (name == StringPool.Lookup(-187774219))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithStrikeout(flag));
			}
			else if (name == "v")
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithHidden(flag));
			}
			else if (name == "f")
			{
				// The font is looked up by full name. When it is absent, a locked setting falls
				// back to the first symbol; otherwise NotFoundException is thrown.
				string fontName = tag.GetFullName();
				if (this.GetParserContext().GetSymbols().ContainsName(fontName))
				{
					this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithFont(this.GetParserContext().GetSymbols().FindByName(fontName)));
					return;
				}
				if (this.GetSettings().Locked && this.GetParserContext().GetSymbols().Count > 0)
				{
					this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithFont(this.GetParserContext().GetSymbols()[0]));
					return;
				}
				throw new NotFoundException(StringFormatter.AppendTitleText(fontName));
			}
			else if (name == StringPool.Lookup(-187774370))
			{
				int fontSize = tag.GetVersion();
				// Negative sizes are rejected; zero is passed through.
				if (fontSize < 0)
				{
					throw new InvalidValueException(StringFormatter.PrefixInt(fontSize));
				}
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithFontSize(fontSize));
			}
			else if (name == StringPool.Lookup(-187710735))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithSuperscript(false));
			}
			else if (name == StringPool.Lookup(-187774060))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithSuperscript(true));
			}
			else if (name == StringPool.Lookup(-187774313))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithOffset(0));
			}
			else if (name == StringPool.Lookup(-187774431))
			{
				int down = tag.GetVersion();
				// Zero means 6, applied downward: version 4 gives offset -4 and version 0 gives
				// -6.
				if (down == 0)
				{
					down = 6;
				}
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithOffset(-down));
			}
			else if (name == StringPool.Lookup(-187774424))
			{
				int up = tag.GetVersion();
				// The same default of 6 for zero applies here, as a positive offset.
				if (up == 0)
				{
					up = 6;
				}
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithOffset(up));
			}
			else if (name == StringPool.Lookup(-187774413))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithAlignment(Alignment5.Center));
			}
			else if (name == StringPool.Lookup(-187774406))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithAlignment(Alignment5.Right));
			}
			else if (name == StringPool.Lookup(-187774451))
			{
				this.GetParserContext().SetScope(this.GetParserContext().CreateScope().WithAlignment(Alignment5.Justify));
			}
			else if (name == StringPool.Lookup(-187774444) || name == StringPool.Lookup(-187774433) || name == StringPool.Lookup(-187773594) || name == StringPool.Lookup(-187773602))
			{
				int colorIndex = tag.GetVersion();
				// The number indexes the context's constants; out-of-range values, including
				// negatives, throw OutOfBoundsException.
				if (colorIndex >= 0 && colorIndex < this.GetParserContext().GetConstants().Count)
				{
					RgbColor color = this.GetParserContext().GetConstants()[colorIndex];
					// Only one of the four names sets the background; the other three all set the
					// foreground colour.
					bool isBackground = StringPool.Lookup(-187774433).Equals(tag.GetBaseName());
					this.GetParserContext().SetScope(isBackground ? this.GetParserContext().CreateScope().WithBackground(color) : this.GetParserContext().CreateScope().WithForeground(color));
				}
				else
				{
					throw new OutOfBoundsException(StringFormatter.SuffixInt(colorIndex));
				}
			}
			else if (name == StringPool.Lookup(-187774355))
			{
				this.Write(BreakKind.Section);
			}
			else if (name == StringPool.Lookup(-187774277))
			{
				this.Write(BreakKind.Paragraph);
			}
			else if (name == StringPool.Lookup(-187774346))
			{
				this.Write(BreakKind.Line);
			}
			else if (name == StringPool.Lookup(-187774341))
			{
				this.Write(BreakKind.Page);
			}
			else if (name == StringPool.Lookup(-187774323))
			{
				this.Write(CommentNode.Tabulator);
			}
			else if (name == "~")
			{
				this.Write(CommentNode.NonBreakingSpace);
			}
			else if (name == StringPool.Lookup(-187774216))
			{
				this.Write(CommentNode.EmDash);
			}
			else if (name == StringPool.Lookup(-187774257))
			{
				this.Write(CommentNode.EnDash);
			}
			else if (name == StringPool.Lookup(-187773580))
			{
				this.Write(CommentNode.EmSpace);
			}
			else if (name == StringPool.Lookup(-187773574))
			{
				this.Write(CommentNode.EnSpace);
			}
			else if (name == StringPool.Lookup(-187773624))
			{
				this.Write(CommentNode.QmSpace);
			}
			else if (name == StringPool.Lookup(-187774254))
			{
				this.Write(CommentNode.Bullet);
			}
			else if (name == StringPool.Lookup(-187774303))
			{
				this.Write(CommentNode.LeftSingleQuote);
			}
			else if (name == StringPool.Lookup(-187774284))
			{
				this.Write(CommentNode.RightSingleQuote);
			}
			else if (name == StringPool.Lookup(-187773650))
			{
				this.Write(CommentNode.LeftDoubleQuote);
			}
			else if (name == StringPool.Lookup(-187773634))
			{
				this.Write(CommentNode.RightDoubleQuote);
			}
			else if (name == "-")
			{
				this.Write(CommentNode.OptionalHyphen);
			}
			else if (name == "_")
			{
				this.Write(CommentNode.NonBreakingHyphen);
			}
			// Names that match none of the branches are ignored.
			return;
		}
		default:
			return;
		}
	}

	void IVisitor.Visit(ElementGroup group)
	{
		// The leading text serves as the group's destination and selects how the group is handled
		// in each state.
		string destination = group.ReadLeadingText();
		switch (this.GetParserContext().GetContext())
		{
		case ParseState.Start:
			// Only the opening destination is accepted at Start; any other group here throws
			// SyntaxException.
			if (StringPool.Lookup(-187812566).Equals(destination))
			{
				this.VisitChildren(group);
				return;
			}
			throw new SyntaxException(StringFormatter.AppendMessageText(destination));
		case ParseState.Header:
			if (destination == StringPool.Lookup(-187774139))
			{
				this.commandDispatcher.Visit(group);
				return;
			}
			if (destination == StringPool.Lookup(-187774678))
			{
				this.metadataWriter.Visit(group);
				return;
			}
			if (destination == StringPool.Lookup(-187773682))
			{
				this.GetParserContext().SetContext(ParseState.Document);
				// This destination must hold exactly three items with text as the third. That text
				// becomes the pending text, minus one trailing character when it ends with the
				// looked-up suffix, and the state moves to Document.
				NodeArgs textArgs = (group.GetItems().Count == 3) ? (group.GetItems()[2] as NodeArgs) : null;
				if (textArgs == null)
				{
					throw new InvalidValueException(StringFormatter.AppendDetailText(group.ToString()));
				}
				string text = textArgs.GetText();
				this.GetParserContext().SetPendingText(text.EndsWith(StringPool.Lookup(-187745842)) ? text.Substring(0, text.Length - 1) : text);
				return;
			}
			// An unnamed group or one of the listed destinations ends the header, and its items
			// are visited unless the group has a marker. Header groups matching nothing here are
			// skipped.
			if (destination == null || destination == StringPool.Lookup(-187774020) || destination == StringPool.Lookup(-187774080) || destination == StringPool.Lookup(-187774056) || destination == StringPool.Lookup(-187774234))
			{
				this.GetParserContext().SetContext(ParseState.Document);
				if (!group.HasMarker())
				{
					this.VisitChildren(group);
				}
			}
			break;
		case ParseState.Document:
			if (destination == StringPool.Lookup(-187773666))
			{
				// For this destination, a group found by name is visited in preference to the
				// third item; when neither is a group, nothing inside is visited.
				ElementGroup namedGroup = group.FindGroup(StringPool.Lookup(-187773472));
				if (namedGroup != null)
				{
					this.VisitChildren(namedGroup);
					return;
				}
				ElementGroup nestedGroup = (group.GetItems().Count > 2) ? (group.GetItems()[2] as ElementGroup) : null;
				if (nestedGroup != null)
				{
					this.VisitChildren(nestedGroup);
					return;
				}
			}
			else if (!group.HasMarker())
			{
				// Other document groups are visited unless marked, so a marked group and
				// everything nested in it is skipped.
				this.VisitChildren(group);
			}
			break;
		}
	}

	void IVisitor.Visit(NodeArgs textArgs)
	{
		switch (this.GetParserContext().GetContext())
		{
		case ParseState.Start:
			// Text before the opening group is a syntax error.
			throw new SyntaxException(StringFormatter.AppendKeyText(textArgs.GetText()));
		case ParseState.Header:
			// Whitespace-only text keeps the header state, but like all text in any state other
			// than Start it is still written below.
			if (!string.IsNullOrEmpty(textArgs.GetText().Trim()))
			{
				this.GetParserContext().SetContext(ParseState.Document);
			}
			break;
		case ParseState.Document:
			break;
		}
		this.Write(textArgs.GetText());
	}

	/// <summary>
	/// Receives the header groups whose destination matches the first header check; it is built
	/// over the context's symbol table.
	/// </summary>
	private readonly CommandDispatcher commandDispatcher;

	/// <summary>
	/// Receives the header groups with the second checked destination; it is built over the
	/// context's literals.
	/// </summary>
	private readonly StreamMetadataWriter metadataWriter;

	private bool completed;
}
