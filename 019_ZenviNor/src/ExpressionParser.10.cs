internal sealed partial class ExpressionParser : NodeAdapter
{
	/// <summary>
	/// Parses one directive by reading the type of the next token and choosing one of 26
	/// alternatives. Most alternatives match a single token. Type 105 parses a value through
	/// ParseValue. Types 42, 64 and 60 open a block that recursively parses nested directives until
	/// a closing token. Each alternative builds a tree through Builder and stores it as the context
	/// of the returned node.
	/// </summary>
	private DirectiveNode ParseDirective()
	{
		// global holds the tree under construction. It stays null until the chosen alternative
		// calls Builder.Acquire, and its final form is passed to Builder.Evaluate after the
		// switch.
		object global = null;
		DirectiveNode node = new DirectiveNode();
		// The start token is recorded before any token is matched, so it is the first token of the
		// directive. Both SetBoundaries and the error path use it.
		node.SetStart(Input.Peek(1));
		// There is one collector per token type an alternative can match, each created from
		// Builder and a resource string. The collectors are locals, so every recursive call gets
		// its own set and nested tokens never mix with the outer ones.
		ItemProvider3 tokenStream45 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 tokenStream20 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471055));
		ItemProvider3 tokenStream79 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471096));
		ItemProvider3 tokenStream87 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470619));
		ItemProvider3 tokenStream31 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470594));
		ItemProvider3 tokenStream113 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471853));
		ItemProvider3 tokenStream44 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470648));
		ItemProvider3 tokenStream112 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470681));
		ItemProvider3 tokenStream49 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470670));
		ItemProvider3 tokenStream21 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471556));
		ItemProvider3 tokenStream22 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471684));
		ItemProvider3 tokenStream43 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470707));
		ItemProvider3 tokenStream62 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470695));
		ItemProvider3 tokenStream91 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470744));
		ItemProvider3 tokenStream86 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470803));
		ItemProvider3 tokenStream35 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470791));
		ItemProvider3 tokenStream103 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471606));
		ItemProvider3 tokenStream38 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470929));
		ItemProvider3 tokenStream69 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470542));
		ItemProvider3 tokenStream88 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470826));
		ItemProvider3 tokenStream8 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470363));
		ItemProvider3 tokenStream42 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471037));
		ItemProvider3 tokenStream98 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 tokenStream96 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471592));
		ItemProvider3 tokenStream28 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470352));
		ItemProvider3 tokenStream64 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471543));
		ItemProvider3 tokenStream60 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470390));
		ItemProvider3 tokenStream94 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470425));
		// valueStream receives the result of ParseValue in alternative 6. directiveStream receives
		// the contexts of nested directives in the three block alternatives.
		FilterPipeline valueStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470412));
		FilterPipeline directiveStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468014));
		try
		{
			// The value from Input.Advance(1) only selects the alternative; the token itself is
			// taken by the Match call in the chosen branch.
			int lookahead = Input.Advance(1);
			int alternative;
			switch (lookahead)
			{
			// Any token type not listed below throws NamedSpan before a branch runs, so no
			// collector or Builder node is touched.
			default:
				throw new NamedSpan("", 141, 0, Input);
			case 45:
				alternative = 1;
				break;
			case 20:
				alternative = 2;
				break;
			case 79:
				alternative = 3;
				break;
			case 87:
				alternative = 4;
				break;
			case 31:
				alternative = 5;
				break;
			// Type 105 is the one case with no matching collector, because alternative 6 does not
			// match a token directly but delegates to ParseValue.
			case 105:
				alternative = 6;
				break;
			case 113:
				alternative = 7;
				break;
			case 44:
				alternative = 8;
				break;
			case 112:
				alternative = 9;
				break;
			case 49:
				alternative = 10;
				break;
			case 21:
				alternative = 11;
				break;
			case 22:
				alternative = 12;
				break;
			case 43:
				alternative = 13;
				break;
			case 62:
				alternative = 14;
				break;
			case 91:
				alternative = 15;
				break;
			case 86:
				alternative = 16;
				break;
			case 35:
				alternative = 17;
				break;
			case 103:
				alternative = 18;
				break;
			case 38:
				alternative = 19;
				break;
			case 69:
				alternative = 20;
				break;
			case 88:
				alternative = 21;
				break;
			case 8:
				alternative = 22;
				break;
			case 42:
				alternative = 23;
				break;
			case 28:
				alternative = 24;
				break;
			case 64:
				alternative = 25;
				break;
			case 60:
				alternative = 26;
				break;
			}
			// Each single-token alternative takes the same steps: Match the expected type with its
			// Rule follow set, add the token to that type's collector, acquire a fresh Builder
			// node, then set its field to the serialized collector.
			switch (alternative)
			{
			case 1:
			{
				// Example: a next type of 45 gives alternative 1. The token is matched as type 45,
				// stored in tokenStream45, and global becomes a new node whose field is
				// tokenStream45 serialized.
				IIdentityProperties terra = (IIdentityProperties)Match(Input, 45, Rule01);
				tokenStream45.Add(terra);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				// Acquire runs only after Match succeeds, so a failed match leaves the branch
				// before any node is built for it.
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream45.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 2:
			{
				IIdentityProperties token = (IIdentityProperties)Match(Input, 20, Rule02);
				tokenStream20.Add(token);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream20.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 3:
			{
				IIdentityProperties token2 = (IIdentityProperties)Match(Input, 79, Rule03);
				tokenStream79.Add(token2);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream79.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 4:
			{
				IIdentityProperties token3 = (IIdentityProperties)Match(Input, 87, Rule04);
				tokenStream87.Add(token3);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream87.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 5:
			{
				IIdentityProperties token4 = (IIdentityProperties)Match(Input, 31, Rule05);
				tokenStream31.Add(token4);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream31.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 6:
			{
				// PushFollow makes Rule06 available for recovery inside ParseValue. The decrement
				// afterwards restores the follow depth this call started with.
				PushFollow(Rule06);
				AtomNode2 value = ParseValue();
				ParserState.FollowDepth--;
				// Here the collected item is the value node's context rather than a token, so the
				// field is filled with valueStream.GetNext instead of a serialization.
				valueStream.Add(value.GetContext());
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, valueStream.GetNext());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 7:
			{
				IIdentityProperties token5 = (IIdentityProperties)Match(Input, 113, Rule07);
				tokenStream113.Add(token5);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream113.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 8:
			{
				IIdentityProperties token6 = (IIdentityProperties)Match(Input, 44, Rule08);
				tokenStream44.Add(token6);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream44.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 9:
			{
				IIdentityProperties token7 = (IIdentityProperties)Match(Input, 112, Rule09);
				tokenStream112.Add(token7);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream112.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 10:
			{
				IIdentityProperties token8 = (IIdentityProperties)Match(Input, 49, Rule10);
				tokenStream49.Add(token8);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream49.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 11:
			{
				IIdentityProperties token9 = (IIdentityProperties)Match(Input, 21, Rule11);
				tokenStream21.Add(token9);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream21.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 12:
			{
				IIdentityProperties token10 = (IIdentityProperties)Match(Input, 22, Rule12);
				tokenStream22.Add(token10);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream22.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 13:
			{
				IIdentityProperties token11 = (IIdentityProperties)Match(Input, 43, Rule13);
				tokenStream43.Add(token11);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream43.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 14:
			{
				IIdentityProperties token12 = (IIdentityProperties)Match(Input, 62, Rule14);
				tokenStream62.Add(token12);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream62.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 15:
			{
				IIdentityProperties token13 = (IIdentityProperties)Match(Input, 91, Rule15);
				tokenStream91.Add(token13);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream91.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 16:
			{
				IIdentityProperties token14 = (IIdentityProperties)Match(Input, 86, Rule16);
				tokenStream86.Add(token14);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream86.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 17:
			{
				IIdentityProperties token15 = (IIdentityProperties)Match(Input, 35, Rule17);
				tokenStream35.Add(token15);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream35.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 18:
			{
				IIdentityProperties token16 = (IIdentityProperties)Match(Input, 103, Rule18);
				tokenStream103.Add(token16);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream103.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 19:
			{
				IIdentityProperties token17 = (IIdentityProperties)Match(Input, 38, Rule19);
				tokenStream38.Add(token17);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream38.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 20:
			{
				IIdentityProperties token18 = (IIdentityProperties)Match(Input, 69, Rule20);
				tokenStream69.Add(token18);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream69.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 21:
			{
				IIdentityProperties token19 = (IIdentityProperties)Match(Input, 88, Rule21);
				tokenStream88.Add(token19);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream88.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 22:
			{
				IIdentityProperties token20 = (IIdentityProperties)Match(Input, 8, Rule22);
				tokenStream8.Add(token20);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream8.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 23:
			{
				// Alternative 23 has four parts in order: the opening type-42 token, any number of
				// type-98 separators, zero or more nested directives, then a closing type-96
				// token.
				IIdentityProperties token21 = (IIdentityProperties)Match(Input, 42, Rule23);
				tokenStream42.Add(token21);
				// The separator loop runs zero or more times. Each pass matches one type-98 token
				// until the next type differs.
				while (Input.Advance(1) == 98)
				{
					IIdentityProperties separator = (IIdentityProperties)Match(Input, 98, Rule24);
					tokenStream98.Add(separator);
				}
				while (true)
				{
					int next = Input.Advance(1);
					// The predicate accepts exactly the 26 types handled by the first switch, so
					// the loop continues while the next token can begin a directive. It is
					// repeated in alternatives 25 and 26, and all three copies must change
					// whenever that switch does.
					bool startsDirective = next == 8 || (next >= 20 && next <= 22) || next == 28 || next == 31 || next == 35 || next == 38
						|| (next >= 42 && next <= 45) || next == 49 || next == 60 || next == 62 || next == 64 || next == 69 || next == 79
						|| (next >= 86 && next <= 88) || next == 91 || next == 103 || next == 105 || next == 112 || next == 113;
					if (!startsDirective)
					{
						break;
					}
					PushFollow(Rule25);
					// Worked example for tokens 42, 98, 45, 96. The opening 42 and separator 98
					// are matched. 45 is a directive start, so this call recurses, and the nested
					// call returns after alternative 1. 96 is not a directive start, so the loop
					// ends and 96 is matched as the closing token.
					DirectiveNode inner = ParseDirective();
					ParserState.FollowDepth--;
					// Nested results are queued in parse order and attached to root below. Each
					// nested call has already consumed its own trailing separators.
					directiveStream.Add(inner.GetContext());
				}
				// The block must end with type 96 under follow set Rule26. The closing token is
				// collected but not placed in the tree.
				IIdentityProperties closing = (IIdentityProperties)Match(Input, 96, Rule26);
				tokenStream96.Add(closing);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				// root is a second Builder node combined with the serialized opening token. Each
				// nested directive is then added as a field of root in the order it was parsed.
				object root = Builder.Acquire();
				root = Builder.Combine(tokenStream42.Serialize(), root);
				while (directiveStream.HasNext())
				{
					Builder.SetField(root, directiveStream.GetNext());
				}
				// directiveStream is reset once it has been drained into root.
				directiveStream.ResetState();
				// root becomes the field of global, so the block's tree runs from global to root
				// to the nested directives.
				Builder.SetField(global, root);
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			case 24:
			{
				IIdentityProperties token22 = (IIdentityProperties)Match(Input, 28, Rule27);
				tokenStream28.Add(token22);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream28.Serialize());
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			// Alternative 25 opens with type 64. Unlike alternative 23, no separator loop follows
			// the opening token, and the nested loop begins at once.
			case 25:
			{
				IIdentityProperties token23 = (IIdentityProperties)Match(Input, 64, Rule28);
				tokenStream64.Add(token23);
				while (true)
				{
					int next = Input.Advance(1);
					bool startsDirective = next == 8 || (next >= 20 && next <= 22) || next == 28 || next == 31 || next == 35 || next == 38
						|| (next >= 42 && next <= 45) || next == 49 || next == 60 || next == 62 || next == 64 || next == 69 || next == 79
						|| (next >= 86 && next <= 88) || next == 91 || next == 103 || next == 105 || next == 112 || next == 113;
					if (!startsDirective)
					{
						break;
					}
					PushFollow(Rule29);
					DirectiveNode inner = ParseDirective();
					ParserState.FollowDepth--;
					directiveStream.Add(inner.GetContext());
				}
				// This block also closes with type 96, here matched with follow set Rule30.
				IIdentityProperties closing = (IIdentityProperties)Match(Input, 96, Rule30);
				tokenStream96.Add(closing);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				object root = Builder.Acquire();
				// The opening token stays only in tokenStream64. The root is headed by a value
				// built with Builder.GetValue and fixed arguments instead of the serialized token.
				root = Builder.Combine(Builder.GetValue(85, ResourceStrings2.GetString(-923469147)), root);
				while (directiveStream.HasNext())
				{
					Builder.SetField(root, directiveStream.GetNext());
				}
				directiveStream.ResetState();
				Builder.SetField(global, root);
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			// Alternative 26 opens with type 60 and uses the same nested loop, but it closes with
			// type 94 rather than 96.
			case 26:
			{
				IIdentityProperties token24 = (IIdentityProperties)Match(Input, 60, Rule31);
				tokenStream60.Add(token24);
				while (true)
				{
					int next = Input.Advance(1);
					bool startsDirective = next == 8 || (next >= 20 && next <= 22) || next == 28 || next == 31 || next == 35 || next == 38
						|| (next >= 42 && next <= 45) || next == 49 || next == 60 || next == 62 || next == 64 || next == 69 || next == 79
						|| (next >= 86 && next <= 88) || next == 91 || next == 103 || next == 105 || next == 112 || next == 113;
					if (!startsDirective)
					{
						break;
					}
					PushFollow(Rule32);
					DirectiveNode inner = ParseDirective();
					ParserState.FollowDepth--;
					directiveStream.Add(inner.GetContext());
				}
				IIdentityProperties closing = (IIdentityProperties)Match(Input, 94, Rule33);
				tokenStream94.Add(closing);
				node.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
				global = Builder.Acquire();
				object root = Builder.Acquire();
				// The head of root again comes from Builder.GetValue with fixed arguments,
				// different from those in alternative 25.
				root = Builder.Combine(Builder.GetValue(13, ResourceStrings2.GetString(-923474287)), root);
				while (directiveStream.HasNext())
				{
					Builder.SetField(root, directiveStream.GetNext());
				}
				directiveStream.ResetState();
				Builder.SetField(global, root);
				node.SetContext(global);
				node.SetContext(global);
				break;
			}
			}
			// Trailing type-98 separators are consumed after every alternative, nested calls
			// included. That is why a block loop sees the next real token after each inner
			// directive.
			while (Input.Advance(1) == 98)
			{
				IIdentityProperties separator = (IIdentityProperties)Match(Input, 98, Rule34);
				tokenStream98.Add(separator);
			}
			// Peek(-1) is the last token consumed, so the node spans from its first token through
			// any trailing separators.
			node.SetStop(Input.Peek(-1));
			// The built tree is replaced by what Builder.Evaluate returns. SetBoundaries then ties
			// that context to the start and stop tokens.
			node.SetContext(Builder.Evaluate(global));
			Builder.SetBoundaries(node.GetContext(), (IIdentityProperties)node.GetStart(), (IIdentityProperties)node.GetStop());
		}
		catch (ReferenceResolutionException r)
		{
			// On ReferenceResolutionException the error is reported and the input is recovered
			// through Recover. The context is then built by Builder.Resolve over the tokens from
			// the start to the last consumed one.
			ReportError(r);
			Recover(Input, r);
			node.SetContext(Builder.Resolve(Input, (IIdentityProperties)node.GetStart(), Input.Peek(-1), r));
		}
		// A node is returned on both paths, so callers always get a node whose context was set by
		// either Evaluate or Resolve.
		return node;
	}

	/// <summary>
	/// Parses a value slot consisting of exactly one token of type 95 or 100, following the same
	/// steps as a single-token directive alternative. Its tree comes from Builder, and a
	/// ReferenceResolutionException is recovered the same way as in ParseDirective.
	/// </summary>
	private ValueSlot16 ParseValueSlot()
	{
		ValueSlot16 slot = new ValueSlot16();
		// The start token is taken before matching so boundaries and error recovery can cover the
		// whole slot.
		slot.SetStart(Input.Peek(1));
		object global = null;
		ItemProvider3 tokenStream95 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467854));
		ItemProvider3 tokenStream100 = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471389));
		try
		{
			// Only the next token's type is read here to pick the alternative; Match takes the
			// token in the chosen branch.
			int lookahead = Input.Advance(1);
			int alternative;
			switch (lookahead)
			{
			default:
				// Any type other than 95 or 100 throws NamedSpan before either collector is used.
				throw new NamedSpan("", 143, 0, Input);
			case 95:
				alternative = 1;
				break;
			case 100:
				alternative = 2;
				break;
			}
			switch (alternative)
			{
			case 1:
			{
				// Example: a next type of 95 gives alternative 1. The token is matched with follow
				// set Rule35, added to tokenStream95, and global becomes a new node holding
				// tokenStream95 serialized.
				IIdentityProperties expr = (IIdentityProperties)Match(Input, 95, Rule35);
				tokenStream95.Add(expr);
				slot.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), slot.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream95.Serialize());
				slot.SetContext(global);
				slot.SetContext(global);
				break;
			}
			case 2:
			{
				// Alternative 2 does the same for type 100, with follow set Rule36 and collector
				// tokenStream100.
				IIdentityProperties token = (IIdentityProperties)Match(Input, 100, Rule36);
				tokenStream100.Add(token);
				slot.SetContext(global);
				new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), slot.GetContext());
				global = Builder.Acquire();
				Builder.SetField(global, tokenStream100.Serialize());
				slot.SetContext(global);
				slot.SetContext(global);
				break;
			}
			}
			// The stop token is the last one consumed. With no separator loop here, a successful
			// parse makes it the matched token itself.
			slot.SetStop(Input.Peek(-1));
			// As in ParseDirective, the context becomes Builder.Evaluate of the built tree, and
			// the boundaries are set from start and stop.
			slot.SetContext(Builder.Evaluate(global));
			Builder.SetBoundaries(slot.GetContext(), (IIdentityProperties)slot.GetStart(), (IIdentityProperties)slot.GetStop());
		}
		catch (ReferenceResolutionException r)
		{
			// The error path mirrors ParseDirective: report, recover, then set the context from
			// Builder.Resolve over the consumed range.
			ReportError(r);
			Recover(Input, r);
			slot.SetContext(Builder.Resolve(Input, (IIdentityProperties)slot.GetStart(), Input.Peek(-1), r));
		}
		return slot;
	}
}
