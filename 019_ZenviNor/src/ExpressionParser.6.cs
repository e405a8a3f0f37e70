/*
 * Recursive-descent methods of ExpressionParser that parse a block, its sequences, and a
 * sequence's set, alternation, repetition and atoms. Each method picks a path from the integer
 * eswi.Advance(1) returns and takes tokens through __n7794d94316cb75271813150c. It collects those
 * tokens and the values of nested parses in ItemProvider3 or FilterPipeline streams, then builds a
 * tree through Builder and stores the evaluated value on the fresh node it returns. Calls descend
 * from ParseBlock to ParseSequence, and from there to ParseSet, ParseAlternation (which calls
 * ParseAtom) and ParseRepetition. Each method catches ReferenceResolutionException itself and
 * returns a node that carries a recovered value in place of its normal one.
 */
#pragma warning disable 1591

internal sealed partial class ExpressionParser : NodeAdapter
{
	/// <summary>
	/// Parses an optional first sequence, then, for each token 100, any run of 98 tokens and an
	/// optional further sequence. With lookahead 8 … 100 98 98 12 …, the first sequence is parsed,
	/// the 100 and both 98s are taken, and a second sequence starting at 12 follows. Input that
	/// starts with neither a sequence start nor 100 still gives a tree, but its child holds no
	/// fields.
	/// </summary>
	private BlockNode ParseBlock()
	{
		BlockNode result = new BlockNode();
		// Records the start mark before anything is consumed; the end mark set after the tree is
		// built and the final Builder call read both marks back from the node.
		result.__ne8306139f658ddb0bc3191f9(eswi.__nb559268ea56d8fcc779fb343(1));
		object root = null;
		object child;
		// One stream per token kind; the resource key used here for the 100 and 98 streams is used
		// again for the same token kinds in the other methods.
		ItemProvider3 stream100 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471389));
		ItemProvider3 stream98 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		FilterPipeline sequenceStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471291));
		try
		{
			bool hasFirstSequence;
			// This start set is exactly the union of ParseSequence's three alternatives, so
			// ParseSequence's default throw cannot fire when it is called from here.
			switch (eswi.Advance(1))
			{
				case 8: case 12: case 20: case 21: case 22: case 28: case 35: case 38:
				case 43: case 45: case 49: case 57: case 62: case 79: case 86: case 88:
				case 91: case 103: case 106: case 117:
					hasFirstSequence = true;
					break;
				default:
					hasFirstSequence = false;
					break;
			}
			if (hasFirstSequence)
			{
				// Every nested parse in these methods is bracketed the same way, with eikm and a
				// Sync value before it and eikg.fgwk-- after it; keep both halves together when
				// adding or moving a call.
				eikm(SyncRuleStart);
				SequenceNode first = ParseSequence();
				eikg.fgwk--;
				sequenceStream.bumv(first.GetContext());
			}
			// Each 100 is matched only after the lookahead shows it, so the loop ends at the first
			// other value without consuming it.
			while (eswi.Advance(1) == 100)
			{
				IIdentityProperties pipe = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 100, SyncRuleEnd);
				stream100.bumv(pipe);
				while (eswi.Advance(1) == 98)
				{
					IIdentityProperties separator = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncBlockStart);
					stream98.bumv(separator);
				}
				bool hasNextSequence;
				switch (eswi.Advance(1))
				{
					case 8: case 12: case 20: case 21: case 22: case 28: case 35: case 38:
					case 43: case 45: case 49: case 57: case 62: case 79: case 86: case 88:
					case 91: case 103: case 106: case 117:
						hasNextSequence = true;
						break;
					default:
						hasNextSequence = false;
						break;
				}
				// A sequence after 100 is optional, so adjacent 100 tokens with nothing between
				// them are accepted.
				if (hasNextSequence)
				{
					eikm(SyncBlockEnd);
					SequenceNode next = ParseSequence();
					eikg.fgwk--;
					sequenceStream.bumv(next.GetContext());
				}
			}
			// Only the sequence values go into the tree: a fresh root gets one child, headed by
			// GetValue(101, …), that receives every sequence in parse order; the 100 and 98 tokens
			// are not added.
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			child = Builder.Acquire();
			child = Builder.Combine(Builder.GetValue(101, ResourceStrings2.GetString(-923459463)), child);
			while (sequenceStream.bumw())
			{
				Builder.SetField(child, sequenceStream.GetNext());
			}
			sequenceStream.__ne7f90558db4b861793db927c();
			Builder.SetField(root, child);
			result.SetContext(root);
			result.SetContext(root);
			result.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
			// The context is replaced by the evaluated root, and Builder then receives it together
			// with the start and end tokens recorded on the node.
			result.SetContext(Builder.Evaluate(root));
			Builder.__ncae76ca38745565678fa8165(result.GetContext(), (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), (IIdentityProperties)result.__n6ebbf8f3d76ad0b5075abb61());
		}
		catch (ReferenceResolutionException ex)
		{
			// Recovery passes the follow set {95} and the Bracket closer kind to
			// RunParseWithFilter, and the node takes the value it returns.
			BitSet2 follow = BitSet2.Of(95);
			result.SetContext(RunParseWithFilter(56, ResourceStrings2.GetString(-923471266), follow, RegexParser.ParseState.CloserKind.Bracket, null, ex));
		}
		return result;
	}

	/// <summary>
	/// Has three alternatives chosen by the first lookahead: a named set form (45 or 117), a
	/// ParseStatement2 result followed by directives, or a lone 12 token.
	/// </summary>
	private SequenceNode ParseSequence()
	{
		SequenceNode result = new SequenceNode();
		result.__ne8306139f658ddb0bc3191f9(eswi.__nb559268ea56d8fcc779fb343(1));
		object root = null;
		object child;
		ItemProvider3 stream117 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471578));
		ItemProvider3 stream21 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471556));
		ItemProvider3 stream98 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 stream12 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471303));
		FilterPipeline setStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471342));
		FilterPipeline alternationStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470866));
		FilterPipeline repetitionStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470851));
		FilterPipeline classStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470895));
		FilterPipeline directiveStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468014));
		// Taken before the try block from the node's start token, so the catch can build its
		// recovery states from the position where this sequence began.
		RegexParser.ParseState savedState = GetNodeKey(result.__n2293fa64ac45ccd39b612253() as IIdentityProperties);
		try
		{
			int alternative;
			switch (eswi.Advance(1))
			{
				case 45:
				case 117:
					alternative = 1;
					break;
				case 8: case 20: case 21: case 22: case 28: case 35: case 38: case 43:
				case 49: case 57: case 62: case 79: case 86: case 88: case 91: case 103:
				case 106:
					alternative = 2;
					break;
				case 12:
					alternative = 3;
					break;
				default:
					// Only lookahead outside all three alternatives reaches this, raising
					// NamedSpan with 80.
					throw new NamedSpan(string.Empty, 80, 0, (ICounterState)eswi);
			}
			switch (alternative)
			{
				case 1:
				{
					// Token 117 is optional; when present it precedes the set, and ParseSet then
					// requires 45.
					if (eswi.Advance(1) == 117)
					{
						IIdentityProperties nameToken = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 117, SyncSequenceStart);
						stream117.bumv(nameToken);
					}
					eikm(SyncSequenceItem);
					SetNode setNode = ParseSet();
					eikg.fgwk--;
					setStream.bumv(setNode.GetContext());
					// Token 21 has no lookahead check before it, so it is required after the set.
					IIdentityProperties separator = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 21, SyncSequenceSeparator);
					stream21.bumv(separator);
					while (eswi.Advance(1) == 98)
					{
						IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncSequenceEnd);
						stream98.bumv(spacing);
					}
					bool hasAlternation;
					// This set leaves out 38, so an alternation stops before a 38, which then
					// starts the repetition below.
					switch (eswi.Advance(1))
					{
						case 8: case 10: case 12: case 20: case 21: case 22: case 28: case 31:
						case 35: case 40: case 42: case 43: case 44: case 45: case 49: case 60:
						case 61: case 62: case 63: case 64: case 79: case 86: case 87: case 88:
						case 91: case 103: case 105: case 112: case 113: case 117:
							hasAlternation = true;
							break;
						default:
							hasAlternation = false;
							break;
					}
					if (hasAlternation)
					{
						eikm(SyncAlternativeStart);
						AlternationNode alternation = ParseAlternation();
						eikg.fgwk--;
						alternationStream.bumv(alternation.GetContext());
					}
					if (eswi.Advance(1) == 38)
					{
						eikm(SyncAlternativeEnd);
						RepetitionNode repetition = ParseRepetition();
						eikg.fgwk--;
						repetitionStream.bumv(repetition.GetContext());
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					child = Builder.Acquire();
					// The child's field order is name, repetition, set, alternation, which differs
					// from the parse order set, alternation, repetition. A field is added only
					// when its stream holds a value, except the set, which is always present.
					child = Builder.Combine(Builder.GetValue(29, ResourceStrings2.GetString(-923473976)), child);
					if (stream117.bumw())
					{
						Builder.SetField(child, stream117.Serialize());
					}
					stream117.__ne7f90558db4b861793db927c();
					if (repetitionStream.bumw())
					{
						Builder.SetField(child, repetitionStream.GetNext());
					}
					repetitionStream.__ne7f90558db4b861793db927c();
					Builder.SetField(child, setStream.GetNext());
					if (alternationStream.bumw())
					{
						Builder.SetField(child, alternationStream.GetNext());
					}
					alternationStream.__ne7f90558db4b861793db927c();
					Builder.SetField(root, child);
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 2:
				{
					eikm(SyncRepetitionStart);
					ClassNode classNode = ParseStatement2();
					eikg.fgwk--;
					classStream.bumv(classNode.GetContext());
					// Zero or more directives are taken with daci until the lookahead leaves this
					// set, which is identical to the directive set in ParseAtom.
					while (true)
					{
						bool hasDirective;
						switch (eswi.Advance(1))
						{
							case 8: case 20: case 21: case 22: case 28: case 31: case 35: case 38:
							case 42: case 43: case 44: case 45: case 49: case 60: case 62: case 64:
							case 69: case 79: case 86: case 87: case 88: case 91: case 103: case 105:
							case 112: case 113:
								hasDirective = true;
								break;
							default:
								hasDirective = false;
								break;
						}
						if (!hasDirective)
						{
							break;
						}
						eikm(SyncRepetitionItem);
						DirectiveNode directive = daci();
						eikg.fgwk--;
						directiveStream.bumv(directive.GetContext());
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					// In this alternative and the 12 alternative, the root's single field is built
					// from GetValue(53, …), the same pair the catch passes to RunFilteredParse.
					Builder.SetField(root, Builder.GetValue(53, ResourceStrings2.GetString(-923469698)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 3:
				{
					// The 12 alternative consumes only that token.
					IIdentityProperties setToken = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 12, SyncSetStart);
					stream12.bumv(setToken);
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					Builder.SetField(root, Builder.GetValue(53, ResourceStrings2.GetString(-923469698)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
			}
			result.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.__ncae76ca38745565678fa8165(result.GetContext(), (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), (IIdentityProperties)result.__n6ebbf8f3d76ad0b5075abb61());
		}
		catch (ReferenceResolutionException ex)
		{
			// The recovery state is built from savedState, and its BraceDepth is then lowered by
			// one; for a saved depth of 2, recoveryState ends at 1. Both states go to
			// RunFilteredParse with outer follow {100}, inner follow {95} and the Brace closer
			// kind.
			RegexParser.ParseState recoveryState = new RegexParser.ParseState(savedState);
			recoveryState.BraceDepth--;
			BitSet2 outerFollow = BitSet2.Of(100);
			BitSet2 innerFollow = BitSet2.Of(95);
			result.SetContext(RunFilteredParse(53, ResourceStrings2.GetString(-923469698), RegexParser.ParseState.CloserKind.Brace, ex, outerFollow, savedState, innerFollow, recoveryState));
		}
		return result;
	}

	/// <summary>
	/// Requires the exact token order 38, any 98s, 45, any 98s; for example, 38 98 45 98 98
	/// consumes all five tokens.
	/// </summary>
	private RepetitionNode ParseRepetition()
	{
		RepetitionNode result = new RepetitionNode();
		result.__ne8306139f658ddb0bc3191f9(eswi.__nb559268ea56d8fcc779fb343(1));
		object root = null;
		object child;
		ItemProvider3 stream38 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470929));
		ItemProvider3 stream98 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 stream45 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		try
		{
			// No lookahead check guards this match, so ParseSequence calls this method only after
			// it has seen 38.
			IIdentityProperties marker = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 38, SyncSetMember);
			stream38.bumv(marker);
			while (eswi.Advance(1) == 98)
			{
				IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncSetEnd);
				stream98.bumv(spacing);
			}
			IIdentityProperties name = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 45, SyncRangeStart);
			stream45.bumv(name);
			while (eswi.Advance(1) == 98)
			{
				IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncRangeEnd);
				stream98.bumv(spacing);
			}
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			child = Builder.Acquire();
			// Of the consumed tokens, only the serialized 45 stream goes into the child headed by
			// GetValue(39, …).
			child = Builder.Combine(Builder.GetValue(39, ResourceStrings2.GetString(-923474132)), child);
			Builder.SetField(child, stream45.Serialize());
			Builder.SetField(root, child);
			result.SetContext(root);
			result.SetContext(root);
			result.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.__ncae76ca38745565678fa8165(result.GetContext(), (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), (IIdentityProperties)result.__n6ebbf8f3d76ad0b5075abb61());
		}
		catch (ReferenceResolutionException ex)
		{
			// Recovery has three steps, shared by ParseSet and ParseAtom: both helpers are given
			// the exception, then Builder.Resolve is given the start token and the current end
			// mark, and the node takes the value Resolve returns.
			__n904094487524767279d27768(ex);
			__nae643c24a68e0712d8af8420(eswi, ex);
			result.SetContext(Builder.Resolve(eswi, (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Requires token 45 and consumes any 98 tokens after it; the root's only field is the
	/// serialized 45 stream.
	/// </summary>
	private SetNode ParseSet()
	{
		SetNode result = new SetNode();
		result.__ne8306139f658ddb0bc3191f9(eswi.__nb559268ea56d8fcc779fb343(1));
		object root = null;
		ItemProvider3 stream45 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 stream98 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		try
		{
			IIdentityProperties name = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 45, SyncTokenStart);
			stream45.bumv(name);
			while (eswi.Advance(1) == 98)
			{
				IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncTokenEnd);
				stream98.bumv(spacing);
			}
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			Builder.SetField(root, stream45.Serialize());
			result.SetContext(root);
			result.SetContext(root);
			result.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.__ncae76ca38745565678fa8165(result.GetContext(), (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), (IIdentityProperties)result.__n6ebbf8f3d76ad0b5075abb61());
		}
		catch (ReferenceResolutionException ex)
		{
			__n904094487524767279d27768(ex);
			__nae643c24a68e0712d8af8420(eswi, ex);
			result.SetContext(Builder.Resolve(eswi, (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Parses one or more atoms in a row and puts their values, in order, into a child headed by
	/// GetValue(116, …).
	/// </summary>
	private AlternationNode ParseAlternation()
	{
		AlternationNode result = new AlternationNode();
		result.__ne8306139f658ddb0bc3191f9(eswi.__nb559268ea56d8fcc779fb343(1));
		object root = null;
		object child;
		FilterPipeline atomStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470969));
		try
		{
			// Counts atoms so that an empty alternation is an error, while stopping after at least
			// one atom is normal.
			int count = 0;
			while (true)
			{
				bool hasAtom;
				switch (eswi.Advance(1))
				{
					// Same set that ParseSequence tests before calling this method, so there the
					// first pass always finds an atom.
					case 8: case 10: case 12: case 20: case 21: case 22: case 28: case 31:
					case 35: case 40: case 42: case 43: case 44: case 45: case 49: case 60:
					case 61: case 62: case 63: case 64: case 79: case 86: case 87: case 88:
					case 91: case 103: case 105: case 112: case 113: case 117:
						hasAtom = true;
						break;
					default:
						hasAtom = false;
						break;
				}
				if (hasAtom)
				{
					eikm(SyncAtomStart);
					AtomNode atom = ParseAtom();
					eikg.fgwk--;
					atomStream.bumv(atom.GetContext());
				}
				else if (count >= 1)
				{
					break;
				}
				else
				{
					// Reached only on the first pass, when the very first lookahead is not an atom
					// start; it raises IndexedWrapper with 84.
					throw new IndexedWrapper(84, (ICounterState)eswi);
				}
				count++;
			}
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			child = Builder.Acquire();
			child = Builder.Combine(Builder.GetValue(116, ResourceStrings2.GetString(-923468961)), child);
			// Checks again that at least one atom value was collected before the child is filled,
			// raising EndOfInputException if none was.
			if (!atomStream.bumw())
			{
				throw new EndOfInputException();
			}
			while (atomStream.bumw())
			{
				Builder.SetField(child, atomStream.GetNext());
			}
			atomStream.__ne7f90558db4b861793db927c();
			Builder.SetField(root, child);
			result.SetContext(root);
			result.SetContext(root);
			result.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.__ncae76ca38745565678fa8165(result.GetContext(), (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), (IIdentityProperties)result.__n6ebbf8f3d76ad0b5075abb61());
		}
		catch (ReferenceResolutionException ex)
		{
			// The daah value selects the recovery: when it is 0, ParseCommand runs with follow
			// {95, 100}; otherwise 96 is added to the follow set and ParseCommandWithFilter runs
			// with the Paren closer kind.
			if (daah == 0)
			{
				BitSet2 follow = BitSet2.Of(95, 100);
				result.SetContext(ParseCommand(56, ResourceStrings2.GetString(-923470953), follow, ex));
			}
			else
			{
				BitSet2 follow = BitSet2.Of(96, 95, 100);
				result.SetContext(ParseCommandWithFilter(56, ResourceStrings2.GetString(-923470953), follow, RegexParser.ParseState.CloserKind.Paren, null, ex));
			}
		}
		return result;
	}

	/// <summary>
	/// Has four alternatives: an optionally named ParseTerm2 reference, a 61 … 95 group of
	/// directives and 100 tokens, a lone 10 token, or a 12 token.
	/// </summary>
	private AtomNode ParseAtom()
	{
		AtomNode result = new AtomNode();
		result.__ne8306139f658ddb0bc3191f9(eswi.__nb559268ea56d8fcc779fb343(1));
		object root = null;
		ItemProvider3 stream117 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471578));
		ItemProvider3 stream61 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 stream98 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 stream100 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471389));
		ItemProvider3 stream95 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		ItemProvider3 stream10 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467940));
		FilterPipeline referenceStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471156));
		FilterPipeline directiveStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468014));
		try
		{
			int alternative;
			// The first set equals ParseAlternation's atom set minus 61, 10 and 12, which have
			// their own alternatives, so every lookahead ParseAlternation accepts reaches an
			// alternative here.
			switch (eswi.Advance(1))
			{
				case 8: case 20: case 21: case 22: case 28: case 31: case 35: case 40:
				case 42: case 43: case 44: case 45: case 49: case 60: case 62: case 63:
				case 64: case 79: case 86: case 87: case 88: case 91: case 103: case 105:
				case 112: case 113: case 117:
					alternative = 1;
					break;
				case 61:
					alternative = 2;
					break;
				case 10:
					alternative = 3;
					break;
				case 12:
					alternative = 4;
					break;
				default:
					throw new NamedSpan(string.Empty, 90, 0, (ICounterState)eswi);
			}
			switch (alternative)
			{
				case 1:
				{
					if (eswi.Advance(1) == 117)
					{
						IIdentityProperties nameToken = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 117, SyncAtomName);
						stream117.bumv(nameToken);
					}
					eikm(SyncAtomBody);
					// The root's only field is the reference value, so the optional 117 token ends
					// up only in its stream.
					ReferenceNode reference = ParseTerm2();
					eikg.fgwk--;
					referenceStream.bumv(reference.GetContext());
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					Builder.SetField(root, referenceStream.GetNext());
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 2:
				{
					IIdentityProperties open = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 61, SyncLiteralStart);
					stream61.bumv(open);
					while (eswi.Advance(1) == 98)
					{
						IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncLiteralEnd);
						stream98.bumv(spacing);
					}
					// Loops over directives and 100 tokens in any order and mix; with 61 98
					// [directive] 100 98 [directive] 95, it takes the directive, the 100 and its
					// 98, and the second directive, then exits at 95.
					while (true)
					{
						// Choice 3 is the default, so any lookahead outside both cases ends the
						// loop without consuming a token.
						int choice = 3;
						int lookahead = eswi.Advance(1);
						switch (lookahead)
						{
							case 8: case 20: case 21: case 22: case 28: case 31: case 35: case 38:
							case 42: case 43: case 44: case 45: case 49: case 60: case 62: case 64:
							case 69: case 79: case 86: case 87: case 88: case 91: case 103: case 105:
							case 112: case 113:
								choice = 1;
								break;
							case 100:
								choice = 2;
								break;
						}
						if (choice == 1)
						{
							eikm(SyncDirectiveStart);
							DirectiveNode directive = daci();
							eikg.fgwk--;
							directiveStream.bumv(directive.GetContext());
						}
						else if (choice == 2)
						{
							IIdentityProperties pipe = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 100, SyncDirectiveBody);
							stream100.bumv(pipe);
							while (eswi.Advance(1) == 98)
							{
								IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncDirectiveEnd);
								stream98.bumv(spacing);
							}
						}
						else
						{
							break;
						}
					}
					// The closing 95 is required, so the group above must end with it.
					IIdentityProperties close = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 95, SyncClassEnd);
					stream95.bumv(close);
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					// The group's tree is a single GetValue(26, …) field; the directive and 100
					// values are not added to it.
					Builder.SetField(root, Builder.GetValue(26, ResourceStrings2.GetString(-923473943)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 3:
				{
					IIdentityProperties referenceToken = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 10, SyncReferenceStart);
					stream10.bumv(referenceToken);
					while (eswi.Advance(1) == 98)
					{
						IIdentityProperties spacing = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 98, SyncReferenceEnd);
						stream98.bumv(spacing);
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					// The 10 alternative's tree is the serialized 10 stream, and the 98 tokens
					// after it are consumed but not added.
					Builder.SetField(root, stream10.Serialize());
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 4:
				{
					// Unlike the other alternatives, this one acquires root before it matches the
					// token and puts the 12 token in directly through GetValue, without a stream
					// or the usual SetContext steps.
					root = Builder.Acquire();
					IIdentityProperties actionToken = (IIdentityProperties)__n7794d94316cb75271813150c(eswi, 12, SyncActionStart);
					object actionNode = Builder.GetValue(actionToken);
					Builder.SetField(root, actionNode);
					break;
				}
			}
			// Common tail: the end mark is set, the context is replaced by the evaluated root, and
			// Builder receives it with the start and end tokens.
			result.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.__ncae76ca38745565678fa8165(result.GetContext(), (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), (IIdentityProperties)result.__n6ebbf8f3d76ad0b5075abb61());
		}
		catch (ReferenceResolutionException ex)
		{
			__n904094487524767279d27768(ex);
			__nae643c24a68e0712d8af8420(eswi, ex);
			result.SetContext(Builder.Resolve(eswi, (IIdentityProperties)result.__n2293fa64ac45ccd39b612253(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
		}
		return result;
	}
}
#pragma warning restore 1591
