internal sealed partial class ExpressionParser : NodeAdapter
{
	/// <summary>
	/// Parses one statement. It stores the first lookahead token as the payload, lets Lexer.Predict
	/// choose one of eleven alternatives, and builds that alternative's node through Builder. It
	/// then evaluates the node and stamps it with the token span. A ReferenceResolutionException
	/// does not escape: it is turned into a recovery node instead.
	/// </summary>
	private ValueSlot36 ParseStatement()
	{
		ValueSlot36 result = new ValueSlot36();
		// The payload is the statement's first token. Together with the last consumed token,
		// stored later as metadata, it gives the range handed to Builder.SetTokenRange.
		result.SetPayload(input.PeekToken(1));
		object obj = null;
		// All collectors are created before the switch, so every alternative shares the same
		// instances. Each is bound to Builder and a resource string, and each only gathers what
		// one alternative reads.
		ItemProvider3 keywordItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467830));
		ItemProvider3 separatorItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 openItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 closeItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		ItemProvider3 keywordItems2 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467889));
		ItemProvider3 keywordItems3 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467878));
		ItemProvider3 nameItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 keywordItems4 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467954));
		ItemProvider3 keywordItems5 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467940));
		FilterPipeline blockNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468208));
		FilterPipeline argumentNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923467978));
		FilterPipeline typeNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468027));
		FilterPipeline directiveNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468014));
		try
		{
			// Predict returns the alternative number. A value outside 1 to 11 matches no case, so
			// obj stays null when it reaches Evaluate.
			int num = Lexer.Predict(input);
			switch (num)
			{
			case 1:
				{
					// Alternatives 1 to 4 and 9 have one shape: a fresh node from Builder.Acquire
					// gets a single child, which is either one token (type 18 here) or the context
					// of one sub-rule.
					obj = Builder.Acquire();
					object token = ParseWithRecovery(input, 18, ParseRule01);
					object value = Builder.GetValue((IIdentityProperties)token);
					Builder.SetField(obj, value);
					break;
				}
			case 2:
				{
					obj = Builder.Acquire();
					// Every sub-rule call sits between PushSet and state.FollowDepth--. Dropping
					// either half leaves the depth off by one for every later rule.
					PushSet(ParseRule02);
					ConditionSlot condition = ParseCallStatement();
					state.FollowDepth--;
					Builder.SetField(obj, condition.GetContext());
					break;
				}
			case 3:
				{
					obj = Builder.Acquire();
					PushSet(ParseRule03);
					ValueSlot27 block = ParseBlock();
					state.FollowDepth--;
					Builder.SetField(obj, block.GetContext());
					break;
				}
			case 4:
				{
					obj = Builder.Acquire();
					PushSet(ParseRule04);
					ParameterListNode parameters = ParseParameterList();
					state.FollowDepth--;
					Builder.SetField(obj, parameters.GetContext());
					break;
				}
			case 5:
			{
				// Alternatives 5, 6 and 7 share one layout: a leading token (118, 41 or 25), any
				// run of 98 tokens, an opening 61, more 98 tokens, a ParseBlock2 body and a
				// closing 95.
				object token = ParseWithRecovery(input, 118, ParseRule05);
				keywordItems.Add((IIdentityProperties)token);
				// Advance(1) is compared to decide whether to loop. This loop accepts zero or more
				// 98 tokens, so their absence is not an error.
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule06);
					separatorItems.Add((IIdentityProperties)separator);
				}
				object open = ParseWithRecovery(input, 61, ParseRule07);
				openItems.Add((IIdentityProperties)open);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule08);
					separatorItems.Add((IIdentityProperties)separator);
				}
				PushSet(ParseRule09);
				BlockNode enc = ParseBlock2();
				state.FollowDepth--;
				blockNodes.Add(enc.GetContext());
				object close = ParseWithRecovery(input, 95, ParseRule10);
				closeItems.Add((IIdentityProperties)close);
				result.SetContext(obj);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
				// The rewrite starts a fresh obj. value5 becomes the combination of the serialized
				// leading token with a new node, the body is attached to it, and it is placed as
				// obj's only child. The 61, 95 and 98 tokens are not attached.
				obj = Builder.Acquire();
				object value5 = Builder.Acquire();
				value5 = Builder.Combine(keywordItems.Serialize(), value5);
				Builder.SetField(value5, blockNodes.GetNext());
				Builder.SetField(obj, value5);
				result.SetContext(obj);
				result.SetContext(obj);
				break;
			}
			case 6:
			{
				object token = ParseWithRecovery(input, 41, ParseRule11);
				keywordItems2.Add((IIdentityProperties)token);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule12);
					separatorItems.Add((IIdentityProperties)separator);
				}
				object open = ParseWithRecovery(input, 61, ParseRule13);
				openItems.Add((IIdentityProperties)open);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule14);
					separatorItems.Add((IIdentityProperties)separator);
				}
				PushSet(ParseRule15);
				BlockNode end = ParseBlock2();
				state.FollowDepth--;
				blockNodes.Add(end.GetContext());
				object close = ParseWithRecovery(input, 95, ParseRule16);
				closeItems.Add((IIdentityProperties)close);
				result.SetContext(obj);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
				obj = Builder.Acquire();
				object value6 = Builder.Acquire();
				value6 = Builder.Combine(keywordItems2.Serialize(), value6);
				Builder.SetField(value6, blockNodes.GetNext());
				Builder.SetField(obj, value6);
				result.SetContext(obj);
				result.SetContext(obj);
				break;
			}
			case 7:
			{
				object token = ParseWithRecovery(input, 25, ParseRule17);
				keywordItems3.Add((IIdentityProperties)token);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule18);
					separatorItems.Add((IIdentityProperties)separator);
				}
				// Alternative 7 adds a type 45 token before the opening 61. The rewrite puts it
				// after the leading token and before the body.
				object name = ParseWithRecovery(input, 45, ParseRule19);
				nameItems.Add((IIdentityProperties)name);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule20);
					separatorItems.Add((IIdentityProperties)separator);
				}
				object open = ParseWithRecovery(input, 61, ParseRule21);
				openItems.Add((IIdentityProperties)open);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule22);
					separatorItems.Add((IIdentityProperties)separator);
				}
				PushSet(ParseRule23);
				BlockNode eps = ParseBlock2();
				state.FollowDepth--;
				blockNodes.Add(eps.GetContext());
				object close = ParseWithRecovery(input, 95, ParseRule24);
				closeItems.Add((IIdentityProperties)close);
				result.SetContext(obj);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
				obj = Builder.Acquire();
				object value4 = Builder.Acquire();
				value4 = Builder.Combine(keywordItems3.Serialize(), value4);
				Builder.SetField(value4, nameItems.Serialize());
				Builder.SetField(value4, blockNodes.GetNext());
				Builder.SetField(obj, value4);
				result.SetContext(obj);
				result.SetContext(obj);
				break;
			}
			case 8:
			{
				object token = ParseWithRecovery(input, 67, ParseRule25);
				keywordItems4.Add((IIdentityProperties)token);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule26);
					separatorItems.Add((IIdentityProperties)separator);
				}
				int num18;
				// One token of lookahead decides whether an argument list comes first. A token of
				// 45, 64, 77 or 82 selects it, so for example 77 gives num18 = 1. Any other token
				// skips straight to the opening 61.
				switch (input.Advance(1))
				{
				case 45:
				case 64:
				case 77:
				case 82:
					num18 = 1;
					break;
				default:
					num18 = 2;
					break;
				}
				if (num18 == 1)
				{
					PushSet(ParseRule27);
					ValueSlot06 fmt = ParseArgumentList();
					state.FollowDepth--;
					argumentNodes.Add(fmt.GetContext());
				}
				object open = ParseWithRecovery(input, 61, ParseRule28);
				openItems.Add((IIdentityProperties)open);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule29);
					separatorItems.Add((IIdentityProperties)separator);
				}
				bool done = false;
				// Type specifiers are parsed while the next token is in the listed set, and each
				// may be followed by 98 tokens. When the first token after the opening is outside
				// the set, zero specifiers are parsed and the closing 95 is expected at once.
				while (!done)
				{
					switch (input.Advance(1))
					{
					case 8:
					case 20:
					case 21:
					case 22:
					case 28:
					case 31:
					case 35:
					case 38:
					case 43:
					case 44:
					case 45:
					case 49:
					case 60:
					case 62:
					case 69:
					case 79:
					case 86:
					case 87:
					case 88:
					case 91:
					case 96:
					case 103:
					case 105:
					case 112:
					case 113:
					case 122:
					case 123:
					case 124:
					{
						PushSet(ParseRule30);
						ErrorSlot typeSpecifier = ParseTypeSpecifier();
						state.FollowDepth--;
						typeNodes.Add(typeSpecifier.GetContext());
						while (input.Advance(1) == 98)
						{
							object separator = ParseWithRecovery(input, 98, ParseRule31);
							separatorItems.Add((IIdentityProperties)separator);
						}
						break;
					}
					default:
						done = true;
						break;
					}
				}
				object close = ParseWithRecovery(input, 95, ParseRule32);
				closeItems.Add((IIdentityProperties)close);
				result.SetContext(obj);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
				obj = Builder.Acquire();
				object obj2 = Builder.Acquire();
				obj2 = Builder.Combine(keywordItems4.Serialize(), obj2);
				// The argument list is optional, so HasNext guards the single read. The type nodes
				// are then drained in parse order, and each collector is reset after use.
				if (argumentNodes.HasNext())
				{
					Builder.SetField(obj2, argumentNodes.GetNext());
				}
				argumentNodes.Reset();
				while (typeNodes.HasNext())
				{
					Builder.SetField(obj2, typeNodes.GetNext());
				}
				typeNodes.Reset();
				Builder.SetField(obj, obj2);
				result.SetContext(obj);
				result.SetContext(obj);
				break;
			}
			case 9:
			{
				obj = Builder.Acquire();
				PushSet(ParseRule33);
				ValueSlot18 range = ParseRangeStatement();
				state.FollowDepth--;
				Builder.SetField(obj, range.GetContext());
				break;
			}
			case 10:
			{
				// Alternative 10 builds its node straight from raw tokens, in reading order: a 10,
				// any 98s, optionally a 107 followed by more 98s, and a required 100. Every one of
				// them, the 98s included, becomes a child of obj.
				obj = Builder.Acquire();
				object token17 = ParseWithRecovery(input, 10, ParseRule34);
				object value7 = Builder.GetValue((IIdentityProperties)token17);
				Builder.SetField(obj, value7);
				while (input.Advance(1) == 98)
				{
					object token18 = ParseWithRecovery(input, 98, ParseRule35);
					object value8 = Builder.GetValue((IIdentityProperties)token18);
					Builder.SetField(obj, value8);
				}
				// The 107 group is optional. If the next token is already 100, the loop above ends
				// and this block is skipped.
				if (input.Advance(1) == 107)
				{
					object token19 = ParseWithRecovery(input, 107, ParseRule36);
					object value9 = Builder.GetValue((IIdentityProperties)token19);
					Builder.SetField(obj, value9);
					while (input.Advance(1) == 98)
					{
						object token20 = ParseWithRecovery(input, 98, ParseRule37);
						object value10 = Builder.GetValue((IIdentityProperties)token20);
						Builder.SetField(obj, value10);
					}
				}
				object token21 = ParseWithRecovery(input, 100, ParseRule38);
				object value11 = Builder.GetValue((IIdentityProperties)token21);
				Builder.SetField(obj, value11);
				break;
			}
			case 11:
			{
				// Alternative 11 also starts with token 10, as alternative 10 does, so
				// Lexer.Predict must look past the first token to tell them apart.
				object token22 = ParseWithRecovery(input, 10, ParseRule39);
				keywordItems5.Add((IIdentityProperties)token22);
				while (input.Advance(1) == 98)
				{
					object separator = ParseWithRecovery(input, 98, ParseRule40);
					separatorItems.Add((IIdentityProperties)separator);
				}
				object token24 = ParseWithRecovery(input, 61, ParseRule41);
				openItems.Add((IIdentityProperties)token24);
				bool done = false;
				while (!done)
				{
					// Directives are parsed while the lookahead is in this set. The set differs
					// from the type-specifier set in alternative 8: here it adds 42 and 64 and
					// lacks 96 and 122 to 124.
					switch (input.Advance(1))
					{
					case 8:
					case 20:
					case 21:
					case 22:
					case 28:
					case 31:
					case 35:
					case 38:
					case 42:
					case 43:
					case 44:
					case 45:
					case 49:
					case 60:
					case 62:
					case 64:
					case 69:
					case 79:
					case 86:
					case 87:
					case 88:
					case 91:
					case 103:
					case 105:
					case 112:
					case 113:
					{
						PushSet(ParseRule42);
						DirectiveNode directive = ParseDirective();
						state.FollowDepth--;
						directiveNodes.Add(directive.GetContext());
						break;
					}
					default:
						done = true;
						break;
					}
				}
				object token25 = ParseWithRecovery(input, 95, ParseRule43);
				closeItems.Add((IIdentityProperties)token25);
				result.SetContext(obj);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
				// The resulting node holds only one value, built from token type 56 and a resource
				// string. The directives collected above do not appear in it. The catch block
				// below builds from the same pair.
				obj = Builder.Acquire();
				Builder.SetField(obj, Builder.GetValue(56, ResourceStrings2.GetString(-923469819)));
				result.SetContext(obj);
				result.SetContext(obj);
				break;
			}
			}
			// PeekToken(-1) is the last token consumed by whichever alternative ran. Evaluate
			// turns obj into the final context before the span is set on it.
			result.SetMetadata(input.PeekToken(-1));
			result.SetContext(Builder.Evaluate(obj));
			Builder.SetTokenRange(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			// Here, unlike ParseBlock and ParseTerm, the parser neither reports nor recovers
			// itself. It passes the exception to RunParseWithFilter with the Recover kind and a
			// set holding 95 and 100, the closing token types consumed by the alternatives above.
			BitSet2 dest = BitSet2.Of(95, 100);
			result.SetContext(RunParseWithFilter(56, ResourceStrings2.GetString(-923469819), dest, RegexParser.ParseState.CloserKind.Recover, null, ex));
		}
		return result;
	}
	/// <summary>
	/// Parses a construct that opens with token 84. An optional head follows, then an opening 61, a
	/// ParseBlock2 body, zero or more assignments and a closing 95. The node it builds keeps the
	/// head, the body and the assignments, and leaves out the delimiter tokens.
	/// </summary>
	private ValueSlot27 ParseBlock()
	{
		ValueSlot27 result = new ValueSlot27();
		result.SetPayload(input.PeekToken(1));
		object value = null;
		object value2;
		ItemProvider3 headItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471645));
		ItemProvider3 separatorItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 nameItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 openItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467867));
		ItemProvider3 closeItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		FilterPipeline termNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471630));
		FilterPipeline blockNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468208));
		FilterPipeline assignmentNodes = new FilterPipeline(Builder, ResourceStrings2.GetString(-923471669));
		try
		{
			object token = ParseWithRecovery(input, 84, ParseRule44);
			headItems.Add((IIdentityProperties)token);
			while (input.Advance(1) == 98)
			{
				object token2 = ParseWithRecovery(input, 98, ParseRule45);
				separatorItems.Add((IIdentityProperties)token2);
			}
			// A head is present only when the next token is 21 or 45. Otherwise parsing goes
			// straight to the opening 61.
			int lookahead = input.Advance(1);
			if (lookahead == 21 || lookahead == 45)
			{
				int num4 = input.Advance(1);
				int num;
				// For a 45, a second token of lookahead decides the case. 45 followed by 61 or 98
				// is a lone name (choice 1). 45 followed by 21 is a name and then a term (choice
				// 2). Any other second token throws NamedSpan. For example, 45 21 gives choice 2.
				if (num4 == 45)
				{
					int num2 = input.Advance(2);
					if (num2 == 61 || num2 == 98)
					{
						num = 1;
					}
					else if (num2 == 21)
					{
						num = 2;
					}
					else
					{
						throw new NamedSpan(string.Empty, 23, 1, input);
					}
				}
				else if (num4 == 21)
				{
					// A leading 21 means the head is a term alone (choice 3). In choice 2 the term
					// begins with 21 as well.
					num = 3;
				}
				else
				{
					throw new NamedSpan(string.Empty, 23, 0, input);
				}
				switch (num)
				{
				case 1:
				{
					object token9 = ParseWithRecovery(input, 45, ParseRule46);
					nameItems.Add((IIdentityProperties)token9);
					break;
				}
				case 2:
				{
					object token8 = ParseWithRecovery(input, 45, ParseRule47);
					nameItems.Add((IIdentityProperties)token8);
					PushSet(ParseRule48);
					ValueSlot04 term = ParseTerm();
					state.FollowDepth--;
					termNodes.Add(term.GetContext());
					break;
				}
				case 3:
				{
					PushSet(ParseRule49);
					ValueSlot04 term2 = ParseTerm();
					state.FollowDepth--;
					termNodes.Add(term2.GetContext());
					break;
				}
				}
				while (input.Advance(1) == 98)
				{
					object token10 = ParseWithRecovery(input, 98, ParseRule50);
					separatorItems.Add((IIdentityProperties)token10);
				}
			}
			object token4 = ParseWithRecovery(input, 61, ParseRule51);
			openItems.Add((IIdentityProperties)token4);
			while (input.Advance(1) == 98)
			{
				object token5 = ParseWithRecovery(input, 98, ParseRule52);
				separatorItems.Add((IIdentityProperties)token5);
			}
			PushSet(ParseRule53);
			BlockNode block = ParseBlock2();
			state.FollowDepth--;
			blockNodes.Add(block.GetContext());
			// Each assignment begins with token 66, so a body followed directly by 95 gives an
			// empty assignment list.
			while (input.Advance(1) == 66)
			{
				PushSet(ParseRule54);
				ValueSlot24 assignment = ParseAssignment();
				state.FollowDepth--;
				assignmentNodes.Add(assignment.GetContext());
			}
			object token3 = ParseWithRecovery(input, 95, ParseRule55);
			closeItems.Add((IIdentityProperties)token3);
			result.SetContext(value);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			// The rewrite attaches, in order, the head token, then the name and the term if they
			// were parsed, then the body.
			value = Builder.Acquire();
			value2 = Builder.Acquire();
			value2 = Builder.Combine(headItems.Serialize(), value2);
			if (nameItems.HasNext())
			{
				Builder.SetField(value2, nameItems.Serialize());
			}
			nameItems.Reset();
			if (termNodes.HasNext())
			{
				Builder.SetField(value2, termNodes.GetNext());
			}
			termNodes.Reset();
			Builder.SetField(value2, blockNodes.GetNext());
			// The node built from token type 101 is always created and attached, even with zero
			// assignments. The output therefore keeps the same shape whether or not assignments
			// exist.
			object value3 = Builder.Acquire();
			value3 = Builder.Combine(Builder.GetValue(101, ResourceStrings2.GetString(-923459463)), value3);
			while (assignmentNodes.HasNext())
			{
				Builder.SetField(value3, assignmentNodes.GetNext());
			}
			assignmentNodes.Reset();
			Builder.SetField(value2, value3);
			Builder.SetField(value, value2);
			result.SetContext(value);
			result.SetContext(value);
			result.SetMetadata(input.PeekToken(-1));
			result.SetContext(Builder.Evaluate(value));
			Builder.SetTokenRange(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException cause)
		{
			// On failure the error is reported first, then RecoverFromError moves the input along.
			// Builder.Resolve then makes an error node spanning from the payload token to the last
			// consumed token, and the caller receives that node in place of a real one.
			ReportError(cause);
			RecoverFromError(input, cause);
			result.SetContext(Builder.Resolve(input, (IIdentityProperties)result.GetPayload(), input.PeekToken(-1), cause));
		}
		return result;
	}
	/// <summary>
	/// Parses a name list followed by exactly one type 45 token. ParseBlock reaches it in head
	/// choices 2 and 3, when the lookahead is 21. The name list's context is combined with a fresh
	/// node to form the root, and the 45 token is added as its child. On failure it reports the
	/// error, recovers and returns an error node spanning from the first token to the last consumed
	/// one, just as ParseBlock does.
	/// </summary>
	private ValueSlot04 ParseTerm()
	{
		ValueSlot04 result = new ValueSlot04();
		result.SetPayload(input.PeekToken(1));
		object value;
		try
		{
			value = Builder.Acquire();
			PushSet(ParseRule56);
			NameListNode names = ParseNameList();
			state.FollowDepth--;
			value = Builder.Combine(names.GetContext(), value);
			object token = ParseWithRecovery(input, 45, ParseRule57);
			object value2 = Builder.GetValue((IIdentityProperties)token);
			Builder.SetField(value, value2);
			result.SetMetadata(input.PeekToken(-1));
			result.SetContext(Builder.Evaluate(value));
			Builder.SetTokenRange(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException cause)
		{
			ReportError(cause);
			RecoverFromError(input, cause);
			result.SetContext(Builder.Resolve(input, (IIdentityProperties)result.GetPayload(), input.PeekToken(-1), cause));
		}
		return result;
	}
}
