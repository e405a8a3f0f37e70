internal sealed partial class ExpressionParser : NodeAdapter
{
	/// <summary>
	/// Parses an assignment made of a name list followed by either a short operator form or a
	/// grouped form that holds optional terms and ends with token 96.
	/// </summary>
	private AssignmentNode ParseAssignment2 ()
	{
		AssignmentNode result = new AssignmentNode ();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null; int lookahead; int alt;
		IIdentityProperties token = null; IIdentityProperties token2 = null; IIdentityProperties token3 = null; IIdentityProperties token4 = null;
		NameListNode nameList = null; TermNode term = null; TermNode term2 = null;
		object node = null; object node2 = null; object node3 = null; object node4 = null;
		try {
			root = Builder.Acquire();
			PushSet(StatementStartRule);
			nameList = ParseNameList();
			// Each PushSet before a sub-rule call is matched by this decrement, so the follow set
			// used for recovery returns to this rule's level; dropping either side leaves the
			// stack out of step.
			state.FollowIndex--;
			root = Builder.Combine(nameList.GetContext(), root);
			lookahead = Lexer.Advance(1);
			// The token after the name list selects the form: 45 or 117 takes the short form, 42
			// the grouped form, and any other token raises the error handled by the catch below.
			if (lookahead == 45 || lookahead == 117) alt = 1; else if (lookahead == 42) alt = 2; else throw new NamedSpan(string.Empty, 128, 0, Lexer);
			switch (alt) {
			case 1: {
				int alt2 = 2;
				// The token 117 is optional and comes before the required 45, so the short form
				// accepts both "117 45" and a bare "45".
				if (Lexer.Advance(1) == 117) alt2 = 1;
				if (alt2 == 1) { token = (IIdentityProperties)ParseWithRecovery(Lexer, 117, IdentifierRule);
					node = Builder.GetValue(token);
					Builder.SetField(root, node); }
				token2 = (IIdentityProperties)ParseWithRecovery(Lexer, 45, OperatorRule);
				node2 = Builder.GetValue(token2);
				Builder.SetField(root, node2); break; }
			case 2: {
				token3 = (IIdentityProperties)ParseWithRecovery(Lexer, 42, GroupOpenRule2);
				node3 = Builder.GetValue(token3);
				Builder.SetField(root, node3);
				int alt3; bool done;
				// Any run of 98 tokens is skipped here, including none; the same loop shape recurs
				// before and after every item below.
				do { alt3 = 2;
					if (Lexer.Advance(1) == 98) alt3 = 1; done = false;
					if (alt3 == 1) ParseWithRecovery(Lexer, 98, GroupSeparatorRule); else done = true;
				} while (!done);
				int alt4 = 2; lookahead = Lexer.Advance(1);
				// These token kinds are the ones that can begin a term. If none of them follows,
				// the whole value section is skipped and only the closing 96 is expected.
				if ((lookahead >= 20 && lookahead <= 21) || (lookahead >= 44 && lookahead <= 45) || lookahead == 50 || lookahead == 60 || lookahead == 79) alt4 = 1;
				if (alt4 == 1) { PushSet(ValueStartRule); term = ParseTerm3(); state.FollowIndex--;
					Builder.SetField(root, term.GetContext());
					bool done2;
					int alt5; bool done3; int alt6; bool done4;
					// Repetition of key and value pairs is decided by the prediction table, not by
					// a single token, so a 98 alone does not begin another pair.
					do { int predicted = daac.Predict(Lexer);
						done2 = false;
						if (predicted == 1) {
							do { alt5 = 2;
								if (Lexer.Advance(1) == 98) alt5 = 1; done3 = false;
								if (alt5 == 1) ParseWithRecovery(Lexer, 98, SecondaryGroupSeparatorRule); else done3 = true;
							} while (!done3);
							token4 = (IIdentityProperties)ParseWithRecovery(Lexer, 22, SecondaryIdentifierRule); node4 = Builder.GetValue(token4);
							Builder.SetField(root, node4);
							do { alt6 = 2; if (Lexer.Advance(1) == 98) alt6 = 1; done4 = false;
								if (alt6 == 1) ParseWithRecovery(Lexer, 98, SecondaryGroupCloseRule); else done4 = true;
							} while (!done4);
							PushSet(SecondaryValueRule); term2 = ParseTerm3(); state.FollowIndex--;
							Builder.SetField(root, term2.GetContext());
						} else done2 = true;
					} while (!done2);
					int alt7; bool done5;
					do { alt7 = 2; if (Lexer.Advance(1) == 98) alt7 = 1; done5 = false;
						if (alt7 == 1) ParseWithRecovery(Lexer, 98, ClauseEndRule); else done5 = true;
					} while (!done5); }
				ParseWithRecovery(Lexer, 96, StatementEndRule); break; } }
			// The end marker is the last consumed token, so it has to be taken after all matching
			// and before the boundaries are set.
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		} catch (ReferenceResolutionException x) { ReportError(x); RecoverFromError(Lexer, x); result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), x)); }
		return result;
	}

	/// <summary>
	/// Parses one term. The alternative comes from the PrimaryTerm prediction, which covers
	/// numbers, strings, name-list forms, groups and the three literal keywords.
	/// </summary>
	private TermNode ParseTerm3 ()
	{
		TermNode result = new TermNode ();
		result.SetPayload(Lexer.PeekToken(1)); object root = null; int lookahead;
		IIdentityProperties token = null; IIdentityProperties token2 = null; IIdentityProperties token3 = null; IIdentityProperties token4 = null;
		IIdentityProperties token5 = null; IIdentityProperties token6 = null; IIdentityProperties token7 = null;
		NameListNode nameList = null; NameListNode nameList2 = null; TermNode term = null; TermNode term2 = null; GroupResult group = null;
		object node = null; object node2 = null; object node3 = null; object node4 = null; object node5 = null; object node6 = null; object node7 = null;
		try { switch (PrimaryTerm.Predict(Lexer)) {
			case 1: root = Builder.Acquire(); token = (IIdentityProperties)ParseWithRecovery(Lexer, 44, NumberRule);
				node = Builder.GetValue(token); Builder.SetField(root, node); break;
			case 2: root = Builder.Acquire(); token2 = (IIdentityProperties)ParseWithRecovery(Lexer, 20, StringRule);
				node2 = Builder.GetValue(token2); Builder.SetField(root, node2); break;
			case 3: root = Builder.Acquire(); PushSet(ParenthesizedStartRule); nameList = ParseNameList(); state.FollowIndex--;
				Builder.SetField(root, nameList.GetContext());
				token3 = (IIdentityProperties)ParseWithRecovery(Lexer, 45, ParenthesizedOperatorRule); node3 = Builder.GetValue(token3); Builder.SetField(root, node3); break;
			// The bracket form uses the same layout as the grouped assignment: operator 42,
			// optional separators, an optional first term, then key and value pairs, and the
			// closing 96.
			case 4: { root = Builder.Acquire(); PushSet(BracketStartRule); nameList2 = ParseNameList(); state.FollowIndex--;
					Builder.SetField(root, nameList2.GetContext());
					token4 = (IIdentityProperties)ParseWithRecovery(Lexer, 42, BracketOperatorRule); node4 = Builder.GetValue(token4); Builder.SetField(root, node4);
					int alt; bool done;
					do { alt = 2;
						if (Lexer.Advance(1) == 98) alt = 1; done = false;
						if (alt == 1) ParseWithRecovery(Lexer, 98, BracketSeparatorRule); else done = true;
					} while (!done);
					int alt2 = 2; lookahead = Lexer.Advance(1);
					if ((lookahead >= 20 && lookahead <= 21) || (lookahead >= 44 && lookahead <= 45) || lookahead == 50 || lookahead == 60 || lookahead == 79) alt2 = 1;
					// The term parser calls itself here and for each pair value, so nesting depth
					// follows the depth of the input.
					if (alt2 == 1) { PushSet(BracketValueRule); term = ParseTerm3(); state.FollowIndex--; Builder.SetField(root, term.GetContext());
						bool done2;
						int alt3; bool done3; int alt4; bool done4;
						do { int predicted = daad.Predict(Lexer);
							done2 = false;
							if (predicted == 1) {
								do { alt3 = 2;
									if (Lexer.Advance(1) == 98) alt3 = 1; done3 = false;
									if (alt3 == 1) ParseWithRecovery(Lexer, 98, BracketItemSeparatorRule); else done3 = true;
								} while (!done3);
								token5 = (IIdentityProperties)ParseWithRecovery(Lexer, 22, BracketKeyRule); node5 = Builder.GetValue(token5);
								Builder.SetField(root, node5);
								do { alt4 = 2; if (Lexer.Advance(1) == 98) alt4 = 1; done4 = false;
									if (alt4 == 1) ParseWithRecovery(Lexer, 98, BracketKeySeparatorRule); else done4 = true;
								} while (!done4);
								PushSet(BracketItemValueRule); term2 = ParseTerm3(); state.FollowIndex--;
								Builder.SetField(root, term2.GetContext());
							} else done2 = true;
						} while (!done2);
						int alt5; bool done5;
						do { alt5 = 2; if (Lexer.Advance(1) == 98) alt5 = 1; done5 = false;
							if (alt5 == 1) ParseWithRecovery(Lexer, 98, BracketEndRule); else done5 = true;
						} while (!done5); }
					ParseWithRecovery(Lexer, 96, BracketStatementEndRule); break; }
			case 5: root = Builder.Acquire(); PushSet(ObjectLiteralRule); group = ParseGroupExpression(); state.FollowIndex--;
				Builder.SetField(root, group.GetContext()); break;
			case 6: root = Builder.Acquire(); token5 = (IIdentityProperties)ParseWithRecovery(Lexer, 45, BooleanRule);
				node6 = Builder.GetValue(token5); Builder.SetField(root, node6); break;
			case 7: root = Builder.Acquire(); token6 = (IIdentityProperties)ParseWithRecovery(Lexer, 50, NullRule);
				node6 = Builder.GetValue(token6); Builder.SetField(root, node6); break;
			case 8: root = Builder.Acquire(); token7 = (IIdentityProperties)ParseWithRecovery(Lexer, 79, UndefinedRule);
				node7 = Builder.GetValue(token7); Builder.SetField(root, node7); break; } 
				result.SetMetadata(Lexer.PeekToken(-1));
				result.SetContext(Builder.Evaluate(root));
				Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		} catch (ReferenceResolutionException y) { ReportError(y); RecoverFromError(Lexer, y); result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), y)); }
		return result;
	}

	/// <summary>
	/// Reads one name of kind 21 and at most one more. A third name is left for the caller.
	/// </summary>
	private NameListNode ParseNameList ()
	{
		NameListNode result = new NameListNode ();
		result.SetPayload(Lexer.PeekToken(1)); object root = null;
		IIdentityProperties token = null; IIdentityProperties token2 = null; ItemProvider3 items = new ItemProvider3(Builder, ResourceStrings2.GetString(-923471556));
		try { token = (IIdentityProperties)ParseWithRecovery(Lexer, 21, ArgumentStartRule);
			items.Add(token);
			int alt = 2; if (Lexer.Advance(1) == 21) alt = 1; if (alt == 1) { token2 = (IIdentityProperties)ParseWithRecovery(Lexer, 21, ArgumentSeparatorRule);
				items.Add(token2); }
			// The context is set from root while root is still null, and it is replaced below once
			// root is acquired.
			result.SetContext(root); new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire(); Builder.SetField(root, Builder.GetValue(90, ResourceStrings2.GetString(-923469206)));
			result.SetContext(root); result.SetContext(root); result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		} catch (ReferenceResolutionException z) { ReportError(z); RecoverFromError(Lexer, z); result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), z)); }
		return result;
	}

	/// <summary>
	/// Matches exactly one token of kind 105 and wraps it as a value node.
	/// </summary>
	private AtomNode2 ParseValue ()
	{
		AtomNode2 result = new AtomNode2 ();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null; IIdentityProperties token = null; object node = null;
		try { root = Builder.Acquire(); token = (IIdentityProperties)ParseWithRecovery(Lexer, 105, ReturnRule);
			node = Builder.GetValue(token); Builder.SetField(root, node);
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		} catch (ReferenceResolutionException v) { ReportError(v); RecoverFromError(Lexer, v); result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), v)); }
		return result;
	}
}
