/// <summary>
/// Buffers paragraph and indented-code lines and, on Flush, turns them into inline child blocks.
/// Flush joins the lines with a private separator character and parses the text into contexts. It
/// collects their active delimiters into a TreeEnumerator and pairs openers with closers. It then
/// walks the matched delimiters in order, appending the text between them and opening or closing a
/// block at each one. Link and image pairing checks the reader's link references, and the pending
/// lines are cleared only after the children are built.
/// </summary>
internal abstract class BlockContainer : CompositeNode4 {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<string> pendingLines = new System.Collections.Generic.List<string>();

	protected BlockContainer() {
	}

	/// <summary>
	/// Order matters: ProcessDelimiters must pair the delimiters before BuildChildren reads
	/// IsMatched. The buffer is cleared only after its text has been consumed, so Finish sees an
	/// empty buffer.
	/// </summary>
	internal virtual void Flush() {
		string text = GetBufferedText();
		TreeEnumerator delimiters = BuildDelimiterTree(ParseContexts(text, GetLoadOptions()));
		ProcessDelimiters(delimiters);
		BuildChildren(delimiters, text);
		GetPendingLines().Clear();
		Finish();
	}

	internal override bool FindMatch(Block2 block) {
		BlockType type = block.GetBlockType();
		switch (type) {
		// Paragraph and indented-code blocks are not appended; the state is switched and their
		// text is buffered until Flush.
		case BlockType.Paragraph:
		case BlockType.IndentedCode:
			SetIndentedCodeState();
			GetPendingLines().Add(block.GetText());
			return true;
		case BlockType.EndOfLine:
			AppendChild(block);
			return true;
		default:
			return base.FindMatch(block);
		}
	}

	protected void SetIndentedCodeState() {
		ChangeState(BlockType.IndentedCodeState);
	}

	private void AppendText(string text) {
		if (!StringHelper.IsValid(text)) {
			return;
		}
		// Text goes into the last child found by FindLastChild, or into this container when there
		// is none, and the target's type decides the escaping.
		Block2 target = FindLastChild(BlockType.None);
		if (target == null) {
			target = this;
		}
		BlockType type = target.GetBlockType();
		string value;
		switch (type) {
		// Code and HTML content is kept verbatim.
		case BlockType.InlineCode:
		case BlockType.HtmlInline:
		case BlockType.HtmlBlock:
			value = text;
			break;
		// Link text and image descriptions also record the raw text as their lookup name before it
		// is escaped.
		case BlockType.LinkText:
			((BracketedLinkRule)target).SetLookupName(text);
			value = MarkdownHelpers.EscapeMarkdownChars(text);
			break;
		case BlockType.ImageDescription:
			((ImageShapeInserter)target).SetLookupName(text);
			value = MarkdownHelpers.EscapeMarkdownChars(text);
			break;
		case BlockType.LinkDestination:
			// Inside a link destination the line separator becomes U+000B instead of being
			// processed as a line break.
			value = text.Replace('\uE00B', '\u000B');
			break;
		default:
			// Plain text has its hard breaks resolved first and is then escaped.
			value = MarkdownHelpers.EscapeMarkdownChars(ProcessLineBreaks(text));
			break;
		}
		if (value.Length == 0) {
			return;
		}
		// Code-like targets, link destinations and autolinks take the whole value as one fragment.
		// Anything else is tokenized so that recognized tags become separate nodes. Each piece is
		// offered to FindMatch first and is appended only if nothing claims it.
		if (target.GetBlockType() == BlockType.IndentedCode || target.GetBlockType() == BlockType.FencedCode || target.GetBlockType() == BlockType.InlineCode || target.GetBlockType() == BlockType.LinkDestination || target.GetBlockType() == BlockType.Autolink) {
			InlineFragment fragment = new InlineFragment(value);
			if (!FindMatch(fragment)) {
				AppendChild(fragment);
			}
		} else {
			foreach (Block2 child in Tokenize(value)) {
				if (!FindMatch(child)) {
					AppendChild(child);
				}
			}
		}
	}

	private static System.Collections.Generic.List<Block2> Tokenize(string text) {
		System.Collections.Generic.List<Block2> result = new System.Collections.Generic.List<Block2>();
		TextLayoutEngine tokenizer = new TextLayoutEngine(text, new EvalContext(System.Array.Empty<Literal>()));
		FormatState token = tokenizer.NextToken(false);
		// When there is no token at all, the text is kept as a single fragment.
		if (token.GetTokenType() == TokenType.EndOfInput) {
			result.Add(new InlineFragment(text));
			return result;
		}
		while (token.GetTokenType() != TokenType.EndOfInput) {
			switch (token.GetTokenType()) {
			case TokenType.Tag:
				TagToken tag = (TagToken)token;
				// Only tags listed in MarkdownHelpers.blockTags become a FieldSwitchNode; other
				// tags keep their raw text, entities are decoded, and other token kinds keep their
				// raw text.
				if (MarkdownHelpers.blockTags.Contains(tag.GetName())) {
					result.Add(new FieldSwitchNode(tag));
				} else {
					result.Add(new InlineFragment(token.GetRawText()));
				}
				break;
			case TokenType.Entity:
				result.Add(new InlineFragment(((EntityToken)token).GetDecodedText()));
				break;
			case TokenType.Text:
				result.Add(new InlineFragment(((TextToken)token).GetText()));
				break;
			default:
				result.Add(new InlineFragment(token.GetRawText()));
				break;
			}
			token = tokenizer.NextToken(false);
		}
		return result;
	}

	protected virtual string GetBufferedText() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		// Empty lines are skipped without a separator, and a separator follows every non-empty
		// line except the one at the last index. For the lines "a", "", "b" the result is "a", the
		// separator, then "b"; the joined string is then trimmed.
		for (int i = 0; i < GetPendingLines().Count; i++) {
			string line = GetPendingLines()[i];
			if (line.Length > 0) {
				builder.Append(line);
				if (i < GetPendingLines().Count - 1) {
					builder.Append('\uE00B');
				}
			}
		}
		return builder.ToString().Trim();
	}

	/// <summary>
	/// Returns where a hard break starts: the final backslash if it is not escaped, else the first
	/// of two or more trailing spaces, else -1. For "ab  " the scan stops at index 1 and 4 − 1 = 3
	/// &gt; 2, so 2 is returned. For "ab " the result is 3 − 1 = 2, which gives -1. A line of three
	/// spaces returns 0.
	/// </summary>
	private static int FindHardBreakIndex(string line) {
		if (!StringHelper.IsValid(line)) {
			return -1;
		}
		int index = line.Length - 1;
		if (line[index] == '\\' && !MarkdownHelpers.IsEscapedAt(line, index)) {
			return index;
		}
		while (index >= 0 && line[index] == ' ') {
			index--;
		}
		if (line.Length - index <= 2) {
			return -1;
		}
		return index + 1;
	}

	private static System.Collections.Generic.List<Context> ParseContexts(string text, ZenbeMex.Loading.MarkdownLoadOptions options) {
		System.Collections.Generic.List<Context> contexts = new System.Collections.Generic.List<Context>();
		int position = 0;
		while (position < text.Length) {
			Context context = new Context(options);
			// A parsed context advances the position by its length. A failed one restarts one past
			// its failure position if it can be skipped; otherwise parsing stops and the remaining
			// text yields no contexts.
			if (context.TryParse(text, position)) {
				contexts.Add(context);
				position += context.GetLength();
			} else {
				if (!context.CanSkip()) {
					break;
				}
				position = context.GetFailurePosition() + 1;
			}
		}
		return contexts;
	}

	private static TreeEnumerator BuildDelimiterTree(System.Collections.Generic.List<Context> contexts) {
		TreeEnumerator delimiters = new TreeEnumerator();
		foreach (Context context in contexts) {
			foreach (Block3 delimiter in context.GetDelimiters()) {
				// Inactive delimiters are left out. Each active one is inserted and then made
				// current, so the next insertion is placed relative to it.
				if (delimiter.IsActive()) {
					delimiters.InsertBefore(delimiter);
					delimiters.TrySetCurrent(delimiter);
				}
			}
		}
		return delimiters;
	}

	private void ProcessDelimiters(TreeEnumerator delimiters) {
		delimiters.Reset();
		while (delimiters.MoveNext()) {
			// The enumerator is moved to the closer before the opener is looked up, so MatchPair
			// and the following MoveNext continue from the closer.
			Block3 closer = ((Block3)delimiters.Current()).FindCloser();
			if (closer != null) {
				delimiters.SetCurrent(closer);
				Block3 opener = closer.FindOpener();
				if (CanPair(opener, closer)) {
					MatchPair(opener, closer, delimiters);
					// Branch and link openers may enclose delimiters that can only be paired once
					// the outer pair exists, so their inner range is processed recursively.
					if (opener.NodeKind() == NodeType2.Branch || opener.NodeKind() == NodeType2.LinkOpener) {
						ProcessNested(opener, delimiters);
					}
				}
			}
		}
	}

	private static void ProcessNested(Block3 opener, TreeEnumerator delimiters) {
		Block3 start = opener.GetFirstInner();
		if (start == null) {
			return;
		}
		// The inner end is start's partner when start is matched, unwrapped through
		// GetLinkedPartner for a linked partner; otherwise it is the opener that start finds.
		Block3 end = start.IsMatched() ? start.Partner.NodeKind() == NodeType2.Linked ? ((LinkedNodeAdapter)start.Partner).GetLinkedPartner() : start.Partner : start.FindOpener();
		if (end == null) {
			return;
		}
		MatchPair(end, start, delimiters);
		Block3 current = (Block3)end.GetPreviousNode();
		// An image opener has one more node before it, which the walk must skip.
		if (end.NodeKind() == NodeType2.ImageOpener) {
			current = (Block3)current.GetPreviousNode();
		}
		// Walks backwards from end toward start. An inner closer is paired with its opener only
		// when the closer lies before start and the opener lies after end. A missing or
		// out-of-range closer ends the walk and leaves the rest as it is.
		while (current != start) {
			if (!current.HasDefaultOrder()) {
				Block3 closer = current.FindCloser();
				if (closer == null || !closer.IsBefore(start)) {
					return;
				}
				Block3 innerOpener = closer.FindOpener();
				if (innerOpener != null && end.IsBefore(innerOpener)) {
					MatchPair(innerOpener, closer, delimiters);
					if (innerOpener.NodeKind() == NodeType2.Branch) {
						ProcessNested(innerOpener, delimiters);
					}
					current = (Block3)closer.GetPreviousNode();
				} else {
					current = (Block3)current.GetPreviousNode();
				}
			} else {
				current = (Block3)current.GetPreviousNode();
			}
		}
	}

	private static void MatchPair(Block3 opener, Block3 closer, TreeEnumerator delimiters) {
		// An inner delimiter found for the pair is inserted after the opener when it ends before
		// the opener starts, and before the closer otherwise. The enumerator is then returned to
		// the closer so that iteration resumes there.
		Block3 inner = closer.FindInnerDelimiter(opener);
		if (inner != null) {
			if (inner.GetEnd() < opener.GetStart()) {
				delimiters.TrySetCurrent(opener);
				delimiters.InsertAfter(inner);
			} else {
				delimiters.TrySetCurrent(closer);
				delimiters.InsertBefore(inner);
			}
			delimiters.TrySetCurrent(closer);
		}
		DeactivateBetween(opener, closer);
		opener.Apply(delimiters);
	}

	/// <summary>
	/// Walks GetPreviousNode from the node before whichever delimiter IsBefore puts first, until it
	/// reaches the other one. Along the way it unmatches matched delimiters whose level is below
	/// the opener's minimum level, so the other delimiter must be reachable this way.
	/// </summary>
	private static void DeactivateBetween(Block3 opener, Block3 closer) {
		Block3 current = opener.IsBefore(closer) ? opener : closer;
		Block3 last = opener.IsBefore(closer) ? closer : opener;
		current = (Block3)current.GetPreviousNode();
		for (; current != last; current = (Block3)current.GetPreviousNode()) {
			if (current.IsMatched() && (int)current.GetLevel() < (int)opener.GetMinLevel()) {
				current.Unmatch();
			}
		}
	}

	private bool CanPair(Block3 opener, Block3 closer) {
		if (opener == null || closer == null) {
			return false;
		}
		// Emphasis pairs must also pass LinkValidator. For link closers the opener type decides:
		// linked openers always pair, link and image openers need a known reference, and any other
		// opener is refused. All remaining closers pair freely.
		if (closer.NodeKind() == NodeType2.Emphasis && !LinkValidator.IsValidPair(opener, closer)) {
			return false;
		}
		if (closer.NodeKind() == NodeType2.LinkCloser) {
			switch (opener.NodeKind()) {
			case NodeType2.ImageOpener:
				return IsKnownReference(opener as ChainedNode, closer as RunBoundaryNode);
			case NodeType2.Linked:
				return true;
			case NodeType2.LinkOpener:
				return IsKnownReference(opener as ContextItem, closer as RunBoundaryNode);
			default:
				return false;
			}
		}
		return true;
	}

	private bool IsKnownReference(ContextItem opener, RunBoundaryNode closer) {
		if (opener == null || closer == null) {
			return false;
		}
		// Closers that are paired or inside a group accept the link without a reference lookup.
		if (closer.IsPairedStart() || closer.IsPairedEnd() || closer.IsWithinGroup()) {
			return true;
		}
		// The label skips the opener's first character and runs up to the closer's end,
		// upper-cased with the invariant culture. For "[foo]" with the opener at 0 and the closer
		// ending at 4, Substring(1, 3) gives "FOO".
		string label = opener.GetStart() < closer.GetEnd() ? opener.GetSourceText().Substring(opener.GetStart() + 1, closer.GetEnd() - opener.GetStart() - 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
		return GetReader().GetLinkReferences().ContainsKey(label);
	}

	private bool IsKnownReference(ChainedNode opener, RunBoundaryNode closer) {
		if (opener == null || closer == null) {
			return false;
		}
		if (closer.IsPairedStart()) {
			return true;
		}
		// Image openers skip two characters: for "![foo]" with the opener at 0 and the closer
		// ending at 5, Substring(2, 3) gives "FOO". Here only IsPairedStart bypasses the lookup.
		string label = opener.GetStart() < closer.GetEnd() ? opener.GetSourceText().Substring(opener.GetStart() + 2, closer.GetEnd() - opener.GetStart() - 2).ToUpper(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
		return GetReader().GetLinkReferences().ContainsKey(label);
	}

	private void BuildChildren(TreeEnumerator delimiters, string text) {
		delimiters.Reset();
		Block3 previous = null;
		// Holds the blocks opened by matched openers. Each matched closer pops the latest one, so
		// matched delimiters must nest, and Pop on an empty Stack throws
		// InvalidOperationException.
		System.Collections.Generic.Stack<Block2> openBlocks = new System.Collections.Generic.Stack<Block2>();
		// Passed to TryResolve for each closed link or image. Any entry still without a target
		// after the walk gets its description appended.
		System.Collections.Generic.Stack<NameBoundReference> references = new System.Collections.Generic.Stack<NameBoundReference>();
		string segment;
		while (delimiters.MoveNext()) {
			Block3 current = (Block3)delimiters.Current();
			if (current.IsMatched()) {
				// When the last matched delimiter was an image opener, the gap starts after the
				// node its GetPreviousNode returns instead.
				if (previous != null && previous.NodeKind() == NodeType2.ImageOpener) {
					previous = ((ChainedNode)previous).GetPreviousNode();
				}
				// Text since the previous matched delimiter is appended before this delimiter's
				// block, and linked delimiters are measured up to their linked partner.
				segment = GetTextBetween(text, previous, current.NodeKind() == NodeType2.Linked ? ((LinkedNodeAdapter)current).GetLinkedPartner() : current);
				AppendText(MarkdownHelpers.UnescapeBackslashes(segment).ToString());
				if (current.IsOpening()) {
					Block2 created = current.CreateBlock();
					openBlocks.Push(created);
					if (!FindMatch(created)) {
						AppendChild(created);
					}
				} else {
					Block2 block = openBlocks.Pop();
					block.Close();
					// Link text and image descriptions are confirmed only when TryResolve succeeds
					// against the reader's link references.
					if (block.GetBlockType() == BlockType.LinkText || block.GetBlockType() == BlockType.ImageDescription) {
						if (((NameBoundReference)block).TryResolve(GetReader().GetLinkReferences(), references)) {
							block.Confirm();
						}
					}
					if (block.GetBlockType() == BlockType.FootnoteReference) {
						((ContainerNode3)block).TryVisitChildren(GetReader().GetFootnotes());
					}
				}
				previous = current;
			}
		}
		while (references.Count > 0) {
			NameBoundReference reference = references.Pop();
			if (!reference.HasTarget()) {
				reference.AppendDescription();
			}
		}
		// The text after the last matched delimiter is appended last, or the whole text when
		// nothing matched.
		segment = GetTextBetween(text, previous, null);
		AppendText(MarkdownHelpers.UnescapeBackslashes(segment).ToString());
	}

	private static string GetTextBetween(string text, Block3 start, Block3 end) {
		// The gap runs from one past start's end up to end's start. For a start ending at 4 and an
		// end starting at 10 this is Substring(5, 5). A gap as long as the whole text returns the
		// text itself.
		int from = start == null ? 0 : start.GetEnd() + 1;
		int length = (end == null ? text.Length : end.GetStart()) - from;
		if (length == 0) {
			return string.Empty;
		}
		if (length == text.Length) {
			return text;
		}
		return text.Substring(from, length);
	}

	private static string ProcessLineBreaks(string text) {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		int start = 0;
		// For each separator-terminated line that ends in a hard break, the backslash or trailing
		// spaces are replaced by a break marker, with one marker for backslashes and another for
		// spaces. Other lines keep their separator. The text after the last separator is copied
		// unchanged, so it never gets a break.
		int index = text.IndexOf('\uE00B');
		while (index != -1) {
			string line = text.Substring(start, index - start);
			if (line.Length > 0) {
				int breakIndex = FindHardBreakIndex(line);
				if (breakIndex != -1) {
					builder.Append(line, 0, breakIndex);
					builder.Append(line[breakIndex] == '\\' ? '\uE00D' : '\uE00A');
				} else {
					builder.Append(line);
					builder.Append('\uE00B');
				}
			} else {
				builder.Append('\uE00B');
			}
			start = index + 1;
			index = text.IndexOf('\uE00B', start);
		}
		CollectionHelpers.AppendFrom(builder, text, start);
		return builder.ToString();
	}

	internal System.Collections.Generic.List<string> GetPendingLines() {
		return pendingLines;
	}

	private ZenbeMex.Loading.MarkdownLoadOptions GetLoadOptions() {
		// Without a reader, null options are passed on to each Context.
		if (GetReader() != null) {
			return GetReader().GetLoadOptions();
		}
		return null;
	}
}
