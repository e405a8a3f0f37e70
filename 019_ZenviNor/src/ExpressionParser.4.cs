internal sealed partial class ExpressionParser : NodeAdapter
{
	/// <summary>
	/// Matches a 66 token, optional 98 tokens, a 61 token, optional 98 tokens, a block from
	/// ParseBlock2, a 95 token and trailing 98 tokens, then builds a tree from the 66 token and the
	/// block. The 98, 61 and 95 tokens are collected into their streams but not placed in the tree.
	/// </summary>
	private ValueSlot24 ParseAssignment()
	{
		ValueSlot24 result = new ValueSlot24();
		// The next lookahead token is stored as the start of the span; SetBoundaries later pairs
		// it with the last consumed token.
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		object node;
		IIdentityProperties nameToken = null;
		IIdentityProperties spaceToken = null;
		IIdentityProperties equalsToken = null;
		IIdentityProperties trailingSpaceToken = null;
		IIdentityProperties terminatorToken = null;
		IIdentityProperties lastSpaceToken = null;
		BlockNode block = null;
		// Each stream collects the tokens or subtrees of one kind in the order they are matched,
		// so the tree-building step below can take them out again in that order.
		ItemProvider3 nameStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471708));
		ItemProvider3 spaceStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 equalsStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 terminatorStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		FilterPipeline blockStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468208));
		try
		{
			// ParseWithRecovery consumes a token of the given type, using the rule's follow set
			// when the lookahead does not match.
			nameToken = (IIdentityProperties)ParseWithRecovery(Lexer, 66, czos);
			nameStream.Add(nameToken);
			// Zero or more 98 tokens may follow the 66 token; each one is consumed and kept in
			// spaceStream.
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, czot);
				spaceStream.Add(spaceToken);
			}
			equalsToken = (IIdentityProperties)ParseWithRecovery(Lexer, 61, RuleEqualsSign);
			equalsStream.Add(equalsToken);
			while (Lexer.Advance(1) == 98)
			{
				trailingSpaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleSecondOperand);
				spaceStream.Add(trailingSpaceToken);
			}
			// Pushes this rule's follow set before the nested call, and the decrement after it
			// pops it again, so the stack depth matches the depth before ParseBlock2.
			PushSet(czow);
			block = ParseBlock2();
			state.FollowStackPointer--;
			blockStream.Add(block.GetContext());
			terminatorToken = (IIdentityProperties)ParseWithRecovery(Lexer, 95, RuleTrailingUnderscore);
			terminatorStream.Add(terminatorToken);
			while (Lexer.Advance(1) == 98)
			{
				lastSpaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleThirdOperand);
				spaceStream.Add(lastSpaceToken);
			}
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			// The tree is built after all input is matched: root is a fresh holder and node
			// becomes a subtree whose head is the serialized 66 token.
			root = Builder.Acquire();
			node = Builder.Acquire();
			node = Builder.Combine(nameStream.Serialize(), node);
			// The block's subtree becomes the only child of the head node, and that subtree is
			// then attached to the holder root.
			Builder.SetField(node, blockStream.GetNext());
			Builder.SetField(root, node);
			result.SetContext(root);
			result.SetContext(root);
			// Records the last token consumed by this rule as the end of its span, so the span
			// runs from the start token stored at entry to here.
			result.SetEndToken(Lexer.PeekToken(-1));
			// Evaluate turns the holder root into the final tree, and that tree replaces the
			// holder as the result context.
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			// On a ReferenceResolutionException the error is reported and the lexer is moved on,
			// and Resolve makes an error node covering the tokens from the start token to the last
			// consumed one. The caller gets this node in the result instead of the exception.
			ReportError(error);
			RecoverFromError(Lexer, error);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), error));
			return result;
		}
	}

	/// <summary>
	/// Matches an optional list of assignments separated by 22 tokens, then a 61 token, a block and
	/// a 95 token. It builds a tree whose head is a fresh 97 node with each assignment and then the
	/// block as children.
	/// </summary>
	private ValueSlot30 ParseSelectStatement()
	{
		ValueSlot30 result = new ValueSlot30();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		object node;
		IIdentityProperties spaceToken = null;
		IIdentityProperties keywordToken = null;
		IIdentityProperties equalsToken = null;
		IIdentityProperties terminatorToken = null;
		AssignmentNode firstItem = null;
		AssignmentNode nextItem = null;
		BlockNode body = null;
		ItemProvider3 spaceStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 keywordStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471684));
		ItemProvider3 equalsStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 terminatorStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		FilterPipeline itemStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471734));
		FilterPipeline bodyStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468208));
		try
		{
			// The item list is entered only when the lookahead is 21. Otherwise itemStream stays
			// empty and the head node gets only the block child.
			if (Lexer.Advance(1) == 21)
			{
				PushSet(RuleSelectStart);
				firstItem = ParseAssignment2();
				state.FollowStackPointer--;
				itemStream.Add(firstItem.GetContext());
				while (Lexer.Advance(1) == 98)
				{
					spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleSelectFirstItem);
					spaceStream.Add(spaceToken);
				}
				// Each further item must be preceded by a 22 token, with optional 98 tokens before
				// and after the item. For example, item, 22, item, 61, block, 95 gives the
				// children item, item, block.
				while (Lexer.Advance(1) == 22)
				{
					keywordToken = (IIdentityProperties)ParseWithRecovery(Lexer, 22, RuleSelectKeyword);
					keywordStream.Add(keywordToken);
					while (Lexer.Advance(1) == 98)
					{
						spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleSelectSecondItem);
						spaceStream.Add(spaceToken);
					}
					PushSet(RuleSelectBody);
					nextItem = ParseAssignment2();
					state.FollowStackPointer--;
					itemStream.Add(nextItem.GetContext());
					while (Lexer.Advance(1) == 98)
					{
						spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleSelectThirdItem);
						spaceStream.Add(spaceToken);
					}
				}
			}
			equalsToken = (IIdentityProperties)ParseWithRecovery(Lexer, 61, RuleDeclareEquals);
			equalsStream.Add(equalsToken);
			PushSet(RuleDeclareBody);
			body = ParseBlock2();
			state.FollowStackPointer--;
			bodyStream.Add(body.GetContext());
			terminatorToken = (IIdentityProperties)ParseWithRecovery(Lexer, 95, RuleDeclareTerminator);
			terminatorStream.Add(terminatorToken);
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			node = Builder.Acquire();
			// The head is not taken from the input but made with GetValue from type 97 and a text.
			// It is therefore present even when no items were parsed.
			node = Builder.Combine(Builder.GetValue(97, ResourceStrings2.GetString(-923469252)), node);
			// Items are attached in the order they were parsed. Reset afterwards rewinds the
			// stream once it has been drained.
			while (itemStream.HasNext())
			{
				Builder.SetField(node, itemStream.GetNext());
			}
			itemStream.Reset();
			Builder.SetField(node, bodyStream.GetNext());
			Builder.SetField(root, node);
			result.SetContext(root);
			result.SetContext(root);
			result.SetEndToken(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			ReportError(error);
			RecoverFromError(Lexer, error);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), error));
			return result;
		}
	}

	/// <summary>
	/// Matches a 58 token, one or more 98 tokens, a 45 token, optional 98 tokens, a 61 token,
	/// optional 98 tokens, one or more terms, optional 98 tokens and a 95 token. The tree is headed
	/// by the 58 token, with the 45 token and each term as children.
	/// </summary>
	private ValueSlot18 ParseRangeStatement()
	{
		ValueSlot18 result = new ValueSlot18();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		object node;
		int spaceCount;
		int termCount;
		int next;
		IIdentityProperties colonToken = null;
		IIdentityProperties spaceToken = null;
		IIdentityProperties dashToken = null;
		IIdentityProperties equalsToken = null;
		IIdentityProperties terminatorToken = null;
		ValueSlot14 term = null;
		ItemProvider3 colonStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471720));
		ItemProvider3 spaceStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 dashStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 equalsStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 terminatorStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		FilterPipeline termStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471758));
		try
		{
			colonToken = (IIdentityProperties)ParseWithRecovery(Lexer, 58, RuleRangeColon);
			colonStream.Add(colonToken);
			// spaceCount makes this loop require at least one 98 token. With lookahead 98, 98, 45
			// the first two passes consume and raise the count to 2, and the third sees 45 and
			// breaks. With 45 right away the count is still 0, so IndexedWrapper is thrown.
			spaceCount = 0;
			while (true)
			{
				if (Lexer.Advance(1) == 98)
				{
					spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleRangeStart);
					spaceStream.Add(spaceToken);
				}
				else if (spaceCount >= 1)
				{
					break;
				}
				else
				{
					throw new IndexedWrapper(36, (ICounterState)Lexer);
				}
				spaceCount++;
			}
			dashToken = (IIdentityProperties)ParseWithRecovery(Lexer, 45, RuleRangeDash);
			dashStream.Add(dashToken);
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleRangeMiddle);
				spaceStream.Add(spaceToken);
			}
			equalsToken = (IIdentityProperties)ParseWithRecovery(Lexer, 61, RuleRangeEquals);
			equalsStream.Add(equalsToken);
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleRangeEnd);
				spaceStream.Add(spaceToken);
			}
			// termCount makes this loop require at least one term, in the same way as the 98 loop
			// above.
			termCount = 0;
			while (true)
			{
				next = Lexer.Advance(1);
				// A term is entered only on 87 or on 125 through 126. These are the same types
				// ParseTermReference accepts as the first token of a term.
				if (next == 87 || next >= 125 && next <= 126)
				{
					PushSet(RuleRangeItem);
					term = ParseTermStatement();
					state.FollowStackPointer--;
					termStream.Add(term.GetContext());
				}
				else if (termCount >= 1)
				{
					break;
				}
				else
				{
					// Reached only when no term precedes the first token that cannot start a term.
					throw new IndexedWrapper(39, (ICounterState)Lexer);
				}
				termCount++;
			}
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleRangeClose);
				spaceStream.Add(spaceToken);
			}
			terminatorToken = (IIdentityProperties)ParseWithRecovery(Lexer, 95, RuleRangeTerminator);
			terminatorStream.Add(terminatorToken);
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			node = Builder.Acquire();
			node = Builder.Combine(colonStream.Serialize(), node);
			Builder.SetField(node, dashStream.Serialize());
			// Before draining, this checks that the term list gives the node at least one child,
			// and throws EndOfInputException otherwise.
			if (!termStream.HasNext())
			{
				throw new EndOfInputException();
			}
			while (termStream.HasNext())
			{
				Builder.SetField(node, termStream.GetNext());
			}
			termStream.Reset();
			Builder.SetField(root, node);
			result.SetContext(root);
			result.SetContext(root);
			result.SetEndToken(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			ReportError(error);
			RecoverFromError(Lexer, error);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), error));
			return result;
		}
	}

	/// <summary>
	/// Matches a term reference, a 61 token, optional 98 tokens, a block and a 95 token. It builds
	/// a tree headed by the reference's subtree, with the block as its child.
	/// </summary>
	private ValueSlot14 ParseTermStatement()
	{
		ValueSlot14 result = new ValueSlot14();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		object node;
		IIdentityProperties equalsToken = null;
		IIdentityProperties spaceToken = null;
		IIdentityProperties terminatorToken = null;
		LabelSlot reference = null;
		BlockNode body = null;
		ItemProvider3 equalsStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 spaceStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 terminatorStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		FilterPipeline referenceStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471786));
		FilterPipeline bodyStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468208));
		try
		{
			// ParseTermReference runs with RuleTermStart pushed, so recovery inside it can see
			// that a 61 token may follow.
			PushSet(RuleTermStart);
			reference = ParseTermReference();
			state.FollowStackPointer--;
			referenceStream.Add(reference.GetContext());
			equalsToken = (IIdentityProperties)ParseWithRecovery(Lexer, 61, RuleTermEquals);
			equalsStream.Add(equalsToken);
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleTermOperand);
				spaceStream.Add(spaceToken);
			}
			PushSet(RuleTermBody);
			body = ParseBlock2();
			state.FollowStackPointer--;
			bodyStream.Add(body.GetContext());
			terminatorToken = (IIdentityProperties)ParseWithRecovery(Lexer, 95, RuleTermTerminator);
			terminatorStream.Add(terminatorToken);
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			node = Builder.Acquire();
			// The head comes from Run on the reference stream, not from GetNext like the block
			// child on the next line.
			node = Builder.Combine(referenceStream.Run(), node);
			Builder.SetField(node, bodyStream.GetNext());
			Builder.SetField(root, node);
			result.SetContext(root);
			result.SetContext(root);
			result.SetEndToken(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			ReportError(error);
			RecoverFromError(Lexer, error);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), error));
			return result;
		}
	}

	/// <summary>
	/// Accepts exactly one token of type 87 or 125 through 126 and returns a tree holding that
	/// single token. Any other lookahead throws TargetDescriptor.
	/// </summary>
	private LabelSlot ParseTermReference()
	{
		LabelSlot result = new LabelSlot();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		IIdentityProperties token = null;
		try
		{
			root = Builder.Acquire();
			// The token is read before the lexer moves on, so it is still the matched token when
			// its value is put under root.
			token = Lexer.PeekToken(1);
			if (Lexer.Advance(1) == 87 || Lexer.Advance(1) >= 125 && Lexer.Advance(1) <= 126)
			{
				Lexer.Reset();
				Builder.SetField(root, Builder.GetValue(token));
				// Clears state.ErrorRecovery once the token has been matched.
				state.ErrorRecovery = false;
			}
			else
			{
				// Thrown with a null set, so no expected-token set is passed to the error.
				throw new TargetDescriptor((BitSet2)null, (ICounterState)Lexer);
			}
			result.SetEndToken(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			ReportError(error);
			RecoverFromError(Lexer, error);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), error));
			return result;
		}
	}

	/// <summary>
	/// Matches a 47 token, optional 98 tokens, exactly one of 105 or 113, optional 98 tokens, an
	/// optional argument list and a 100 token. The tree is headed by the 47 token, with the chosen
	/// prefix token and the argument list as children when present.
	/// </summary>
	private ConditionSlot ParseCallStatement()
	{
		ConditionSlot result = new ConditionSlot();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		object node;
		int next;
		IIdentityProperties startToken = null;
		IIdentityProperties spaceToken = null;
		IIdentityProperties prefixAToken = null;
		IIdentityProperties prefixBToken = null;
		IIdentityProperties endToken = null;
		ValueSlot06 arguments = null;
		ItemProvider3 startStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471831));
		ItemProvider3 spaceStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 prefixAStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471866));
		ItemProvider3 prefixBStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471853));
		ItemProvider3 endStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471389));
		FilterPipeline argumentStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923467978));
		// The parse state is taken before anything is consumed, because the catch block needs it
		// to restart from this rule's start token.
		RegexParser.ParseState parseState = GetNodeKey(result.GetPayload() as IIdentityProperties);
		try
		{
			startToken = (IIdentityProperties)ParseWithRecovery(Lexer, 47, RuleCallStart);
			startStream.Add(startToken);
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleCallOpen);
				spaceStream.Add(spaceToken);
			}
			// Exactly one of the two prefix tokens must appear. Any other lookahead throws
			// NamedSpan, which skips both streams.
			switch (Lexer.Advance(1))
			{
			case 105:
				prefixAToken = (IIdentityProperties)ParseWithRecovery(Lexer, 105, RuleCallPrefixA);
				prefixAStream.Add(prefixAToken);
				break;
			case 113:
				prefixBToken = (IIdentityProperties)ParseWithRecovery(Lexer, 113, RuleCallPrefixB);
				prefixBStream.Add(prefixBToken);
				break;
			default:
				throw new NamedSpan(string.Empty, 43, 0, (ICounterState)Lexer);
			}
			while (Lexer.Advance(1) == 98)
			{
				spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleCallClose);
				spaceStream.Add(spaceToken);
			}
			next = Lexer.Advance(1);
			// The argument list is parsed only when its first token is 45, 64, 77 or 82. If it is
			// skipped, argumentStream is empty and no argument child is added.
			if (next == 45 || next == 64 || next == 77 || next == 82)
			{
				PushSet(RuleCallArguments);
				arguments = ParseArgumentList();
				state.FollowStackPointer--;
				argumentStream.Add(arguments.GetContext());
			}
			endToken = (IIdentityProperties)ParseWithRecovery(Lexer, 100, RuleCallEnd);
			endStream.Add(endToken);
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			node = Builder.Acquire();
			node = Builder.Combine(startStream.Serialize(), node);
			// Only one of the two prefix streams can hold a token. Each is checked and then reset,
			// so the head gets just the prefix that was matched.
			if (prefixAStream.HasNext())
			{
				Builder.SetField(node, prefixAStream.Serialize());
			}
			prefixAStream.Reset();
			if (prefixBStream.HasNext())
			{
				Builder.SetField(node, prefixBStream.Serialize());
			}
			prefixBStream.Reset();
			if (argumentStream.HasNext())
			{
				Builder.SetField(node, argumentStream.GetNext());
			}
			argumentStream.Reset();
			Builder.SetField(root, node);
			result.SetContext(root);
			result.SetContext(root);
			result.SetEndToken(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			// This rule recovers differently from the others. There is no ReportError,
			// RecoverFromError or Resolve; instead RunParseWithFilter runs with the parse state
			// saved at entry and a follow set of 100, this rule's end token, and 95, the
			// terminator the other rules match.
			BitSet2 followSet = BitSet2.Of(100, 95);
			result.SetContext(RunParseWithFilter(53, ResourceStrings2.GetString(-923471363), followSet, (RegexParser.ParseState.CloserKind)3, parseState, error));
			return result;
		}
	}

	/// <summary>
	/// Parses one or more ParseBlockBody items separated by 22 tokens and attaches each item
	/// straight to root. No head node is built, so the result is a flat list in source order.
	/// </summary>
	private ValueSlot06 ParseArgumentList()
	{
		ValueSlot06 result = new ValueSlot06();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		IIdentityProperties keywordToken = null;
		IIdentityProperties spaceToken = null;
		ListNode firstItem = null;
		ListNode nextItem = null;
		ItemProvider3 keywordStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471684));
		ItemProvider3 spaceStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		FilterPipeline itemStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471396));
		try
		{
			PushSet(RuleListStart);
			firstItem = ParseBlockBody();
			state.FollowStackPointer--;
			itemStream.Add(firstItem.GetContext());
			// Each 22 token may be followed by 98 tokens before the next item. Unlike the select
			// list, no 98 tokens are taken before the 22 token.
			while (Lexer.Advance(1) == 22)
			{
				keywordToken = (IIdentityProperties)ParseWithRecovery(Lexer, 22, RuleListKeyword);
				keywordStream.Add(keywordToken);
				while (Lexer.Advance(1) == 98)
				{
					spaceToken = (IIdentityProperties)ParseWithRecovery(Lexer, 98, RuleListOpen);
					spaceStream.Add(spaceToken);
				}
				PushSet(RuleListItem);
				nextItem = ParseBlockBody();
				state.FollowStackPointer--;
				itemStream.Add(nextItem.GetContext());
			}
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			// With no Combine step, each item becomes a direct child of root. A single item still
			// gives a root with one child.
			while (itemStream.HasNext())
			{
				Builder.SetField(root, itemStream.GetNext());
			}
			itemStream.Reset();
			result.SetContext(root);
			result.SetContext(root);
			result.SetEndToken(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
			return result;
		}
		catch (ReferenceResolutionException error)
		{
			ReportError(error);
			RecoverFromError(Lexer, error);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), error));
			return result;
		}
	}
}
