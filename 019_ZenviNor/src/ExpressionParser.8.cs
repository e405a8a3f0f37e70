internal sealed partial class ExpressionParser : NodeAdapter
{
	/// <summary>
	/// Parses one of four field-list forms, chosen by the first token type: type 43, 88 and 110
	/// each start a head token followed by any number of type-98 tokens, and type 98 alone is a
	/// single-token form. The matched tokens go into the local streams. The returned root is built
	/// from a fixed type code and resource string for each alternative. Any other first token
	/// throws NamedSpan with code 102.
	/// </summary>
	private ExpressionParser.RangeNode ParseFieldList()
	{
		ExpressionParser.RangeNode result = new ExpressionParser.RangeNode();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		ItemProvider3 firstStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470707));
		ItemProvider3 restStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 joinStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470826));
		ItemProvider3 orderStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470447));
		try
		{
			int alternative;
			// Only Lexer.Advance(1) is examined to pick a branch, so no backtracking happens here.
			// For example, type 110 selects alternative 3, which matches with OrderHeadRule.
			switch (Lexer.Advance(1))
			{
				case 43:
					alternative = 1;
					break;
				case 88:
					alternative = 2;
					break;
				case 110:
					alternative = 3;
					break;
				case 98:
					alternative = 4;
					break;
				default:
					throw new NamedSpan(string.Empty, 102, 0, Lexer);
			}
			switch (alternative)
			{
				case 1:
				{
					// ParseWithRecovery is given the token type it expects plus the rule set used
					// by the recovery logic, so each call names both.
					IIdentityProperties head = (IIdentityProperties)ParseWithRecovery(Lexer, 43, FieldListFirstRule);
					firstStream.Add(head);
					// Repeats while the next type is 98. An input of head, 98, 98 adds two entries
					// to restStream, and a head with no 98 after it adds none.
					while (Lexer.Advance(1) == 98)
					{
						IIdentityProperties next = (IIdentityProperties)ParseWithRecovery(Lexer, 98, FieldListRestRule);
						restStream.Add(next);
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					Builder.SetField(root, Builder.GetValue(19, ResourceStrings2.GetString(-923474349)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 2:
				{
					IIdentityProperties head = (IIdentityProperties)ParseWithRecovery(Lexer, 88, JoinHeadRule);
					joinStream.Add(head);
					while (Lexer.Advance(1) == 98)
					{
						IIdentityProperties next = (IIdentityProperties)ParseWithRecovery(Lexer, 98, czus);
						restStream.Add(next);
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					Builder.SetField(root, Builder.GetValue(5, ResourceStrings2.GetString(-923474205)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 3:
				{
					IIdentityProperties head = (IIdentityProperties)ParseWithRecovery(Lexer, 110, OrderHeadRule);
					orderStream.Add(head);
					while (Lexer.Advance(1) == 98)
					{
						IIdentityProperties next = (IIdentityProperties)ParseWithRecovery(Lexer, 98, OrderRestRule);
						restStream.Add(next);
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					Builder.SetField(root, Builder.GetValue(89, ResourceStrings2.GetString(-923469158)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 4:
				{
					// In this form, exactly one type-98 token makes up the whole field list, with
					// no loop.
					IIdentityProperties value = (IIdentityProperties)ParseWithRecovery(Lexer, 98, ValueTermRule);
					restStream.Add(value);
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					Builder.SetField(root, Builder.GetValue(30, ResourceStrings2.GetString(-923474010)));
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
			}
			// After the alternative is matched, PeekToken(-1) gives the last consumed token, which
			// becomes the end boundary for SetTokenBoundaries.
			result.SetMetadata(Lexer.PeekToken(-1));
			// Builder.Evaluate turns the assembled root into the context object returned to the
			// caller.
			result.SetContext(Builder.Evaluate(root));
			Builder.SetTokenBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			// On a ReferenceResolutionException the error is reported, the lexer is
			// resynchronised, and the context becomes the node from Builder.Resolve spanning the
			// start token to the last token read, so callers still receive a result object.
			ReportError(ex);
			RecoverFromError(Lexer, ex);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Parses a filter expression in one of two shapes. Shape 1 starts with type 8, 45 or 124 and
	/// gives an optional sort term, a required column (45) or alias (8), then any number of
	/// operands. Shape 2 starts with an operand token (20, 21, 44 or 60) and gives one or more
	/// operands. Both shapes may be followed by type-98 tails.
	/// </summary>
	private ExpressionParser.ClassBuilder ParseFilterExpression()
	{
		ExpressionParser.ClassBuilder result = new ExpressionParser.ClassBuilder();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		ItemProvider3 columnStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 aliasStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470363));
		ItemProvider3 restStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		FilterPipeline sortStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470481));
		FilterPipeline operandStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470470));
		try
		{
			int first = Lexer.Advance(1);
			int alternative;
			// The three start sets do not overlap, so one lookahead token decides the shape.
			// Anything else throws NamedSpan with code 109.
			if (first == 8 || first == 45 || first == 124)
			{
				alternative = 1;
			}
			else if ((first >= 20 && first <= 21) || first == 44 || first == 60)
			{
				alternative = 2;
			}
			else
			{
				throw new NamedSpan(string.Empty, 109, 0, Lexer);
			}
			switch (alternative)
			{
				case 1:
				{
					bool hasSortTerm = false;
					int lookahead = Lexer.Advance(1);
					// A sort term is parsed only when a type-124 token is reached. For 45 or 8,
					// the second token must be 124, so 45,124 takes the sort term and 45,20 skips
					// it. A leading 124 always does.
					if (lookahead == 45 || lookahead == 8)
					{
						hasSortTerm = Lexer.Advance(2) == 124;
					}
					else if (lookahead == 124)
					{
						hasSortTerm = true;
					}
					if (hasSortTerm)
					{
						// Each nested rule call is bracketed by PushSet before it and
						// state.followDepth-- after it. The two must stay paired, or the follow
						// depth drifts for every later call.
						PushSet(OrderTailRule);
						ExpressionParser.SortTermResult sortTerm = ParseSortTerm();
						state.followDepth--;
						sortStream.Add(sortTerm.GetContext());
					}
					// This test runs after the optional sort term, so the term's own column or
					// alias has already been consumed. A second 45 or 8 is now required, and
					// anything else throws NamedSpan with code 104.
					int termToken = Lexer.Advance(1);
					if (termToken == 45)
					{
						IIdentityProperties column = (IIdentityProperties)ParseWithRecovery(Lexer, 45, ColumnTermRule);
						columnStream.Add(column);
					}
					else if (termToken == 8)
					{
						IIdentityProperties alias = (IIdentityProperties)ParseWithRecovery(Lexer, 8, AliasTermRule);
						aliasStream.Add(alias);
					}
					else
					{
						throw new NamedSpan(string.Empty, 104, 0, Lexer);
					}
					while (true)
					{
						// Collects zero or more operands. The loop stops at the first token
						// outside the operand start set {20, 21, 44, 60}, which is the set
						// ParseOperand3 dispatches on.
						int operandToken = Lexer.Advance(1);
						if (!((operandToken >= 20 && operandToken <= 21) || operandToken == 44 || operandToken == 60))
						{
							break;
						}
						PushSet(OperandTermRule);
						ExpressionParser.OperandResult operand = ParseOperand3();
						state.followDepth--;
						operandStream.Add(operand.GetContext());
					}
					// A type-98 token is taken as a tail only when the token after it is in {22,
					// 43, 61, 88, 98, 110}. Otherwise the loop breaks and leaves the 98 for the
					// caller. The set includes the four types that start ParseFieldList
					// alternatives.
					while (Lexer.Advance(1) == 98)
					{
						int following = Lexer.Advance(2);
						if (following != 22 && following != 43 && following != 61 && following != 88 && following != 98 && following != 110)
						{
							break;
						}
						IIdentityProperties tail = (IIdentityProperties)ParseWithRecovery(Lexer, 98, ConditionTailRule);
						restStream.Add(tail);
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					// Builds the tree bottom-up. Combine pairs each freshly acquired node with a
					// label from GetValue, giving the filter node and the term node that later
					// SetField calls attach to.
					object filterNode = Builder.Acquire();
					filterNode = Builder.Combine(Builder.GetValue(99, ResourceStrings2.GetString(-923469311)), filterNode);
					object termNode = Builder.Acquire();
					termNode = Builder.Combine(Builder.GetValue(33, ResourceStrings2.GetString(-923474043)), termNode);
					// Only the first sort result is taken, through a single GetNext. The column
					// and alias streams are attached with Serialize, and each stream is reset once
					// it has been read.
					if (sortStream.HasNext())
					{
						Builder.SetField(termNode, sortStream.GetNext());
					}
					sortStream.Reset();
					if (columnStream.HasNext())
					{
						Builder.SetField(termNode, columnStream.Serialize());
					}
					columnStream.Reset();
					if (aliasStream.HasNext())
					{
						Builder.SetField(termNode, aliasStream.Serialize());
					}
					aliasStream.Reset();
					// The term node is attached before the operands, so it comes ahead of all
					// operands in the filter node's field order.
					Builder.SetField(filterNode, termNode);
					while (operandStream.HasNext())
					{
						Builder.SetField(filterNode, operandStream.GetNext());
					}
					operandStream.Reset();
					// The filter node is hung under root only after all its children are set, and
					// Evaluate then works from root.
					Builder.SetField(root, filterNode);
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
				case 2:
				{
					// Counts operands to enforce a minimum of one. With no operand token at the
					// start, count is 0 and IndexedWrapper with code 107 is thrown. With two
					// operands followed by a 98, the loop ends with count 2.
					int count = 0;
					while (true)
					{
						int operandToken = Lexer.Advance(1);
						if ((operandToken >= 20 && operandToken <= 21) || operandToken == 44 || operandToken == 60)
						{
							PushSet(OperandChainRule);
							ExpressionParser.OperandResult operand = ParseOperand3();
							state.followDepth--;
							operandStream.Add(operand.GetContext());
						}
						else if (count >= 1)
						{
							break;
						}
						else
						{
							throw new IndexedWrapper(107, Lexer);
						}
						count++;
					}
					while (Lexer.Advance(1) == 98)
					{
						int following = Lexer.Advance(2);
						if (following != 22 && following != 43 && following != 61 && following != 88 && following != 98 && following != 110)
						{
							break;
						}
						IIdentityProperties chain = (IIdentityProperties)ParseWithRecovery(Lexer, 98, ConditionChainRule);
						restStream.Add(chain);
					}
					result.SetContext(root);
					new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
					root = Builder.Acquire();
					object filterNode = Builder.Acquire();
					filterNode = Builder.Combine(Builder.GetValue(99, ResourceStrings2.GetString(-923469311)), filterNode);
					// Throws EndOfInputException when the operand stream holds nothing to attach.
					// Otherwise every operand is added to the filter node in parse order.
					if (!operandStream.HasNext())
					{
						throw new EndOfInputException();
					}
					while (operandStream.HasNext())
					{
						Builder.SetField(filterNode, operandStream.GetNext());
					}
					operandStream.Reset();
					Builder.SetField(root, filterNode);
					result.SetContext(root);
					result.SetContext(root);
					break;
				}
			}
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetTokenBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			ReportError(ex);
			RecoverFromError(Lexer, ex);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Parses a sort term as an optional column (45) or alias (8) followed by a required type-124
	/// token. When the first token is neither 45 nor 8, it goes straight to matching 124.
	/// </summary>
	private ExpressionParser.SortTermResult ParseSortTerm()
	{
		ExpressionParser.SortTermResult result = new ExpressionParser.SortTermResult();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		ItemProvider3 columnStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923467920));
		ItemProvider3 aliasStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470363));
		ItemProvider3 endStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470505));
		try
		{
			int first = Lexer.Advance(1);
			if (first == 45)
			{
				IIdentityProperties column = (IIdentityProperties)ParseWithRecovery(Lexer, 45, ColumnSortRule);
				columnStream.Add(column);
			}
			else if (first == 8)
			{
				IIdentityProperties alias = (IIdentityProperties)ParseWithRecovery(Lexer, 8, czve);
				aliasStream.Add(alias);
			}
			// The 124 match is unconditional, so a missing 124 is handled by ParseWithRecovery
			// with SortEndRule.
			IIdentityProperties end = (IIdentityProperties)ParseWithRecovery(Lexer, 124, SortEndRule);
			endStream.Add(end);
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			object sortNode = Builder.Acquire();
			// The sort node gets the column or alias, whichever is present, and the 124 token in
			// endStream is not attached.
			sortNode = Builder.Combine(Builder.GetValue(78, ResourceStrings2.GetString(-923469070)), sortNode);
			if (columnStream.HasNext())
			{
				Builder.SetField(sortNode, columnStream.Serialize());
			}
			columnStream.Reset();
			if (aliasStream.HasNext())
			{
				Builder.SetField(sortNode, aliasStream.Serialize());
			}
			aliasStream.Reset();
			Builder.SetField(root, sortNode);
			result.SetContext(root);
			result.SetContext(root);
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetTokenBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			ReportError(ex);
			RecoverFromError(Lexer, ex);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Parses a single operand by one lookahead token: 44 gives a column value, 20 an alias value,
	/// 60 a parenthesised group via ParseGroupExpression, and 21 a nested assignment via
	/// ParseAssignment2. Any other token throws NamedSpan with code 111.
	/// </summary>
	private ExpressionParser.OperandResult ParseOperand3()
	{
		ExpressionParser.OperandResult result = new ExpressionParser.OperandResult();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		try
		{
			int alternative;
			switch (Lexer.Advance(1))
			{
				case 44:
					alternative = 1;
					break;
				case 20:
					alternative = 2;
					break;
				case 60:
					alternative = 3;
					break;
				case 21:
					alternative = 4;
					break;
				default:
					throw new NamedSpan(string.Empty, 111, 0, Lexer);
			}
			switch (alternative)
			{
				case 1:
				{
					root = Builder.Acquire();
					IIdentityProperties column = (IIdentityProperties)ParseWithRecovery(Lexer, 44, OperandColumnRule);
					object columnValue = Builder.GetValue(column);
					Builder.SetField(root, columnValue);
					break;
				}
				case 2:
				{
					root = Builder.Acquire();
					IIdentityProperties alias = (IIdentityProperties)ParseWithRecovery(Lexer, 20, OperandAliasRule);
					object aliasValue = Builder.GetValue(alias);
					Builder.SetField(root, aliasValue);
					break;
				}
				case 3:
				{
					root = Builder.Acquire();
					// The type-60 token is left unconsumed here because ParseGroupExpression
					// matches it itself with GroupOpenRule.
					PushSet(OperandGroupRule);
					ExpressionParser.GroupResult group = ParseGroupExpression();
					state.followDepth--;
					Builder.SetField(root, group.GetContext());
					break;
				}
				case 4:
				{
					root = Builder.Acquire();
					PushSet(OperandNestedRule);
					ExpressionParser.AssignmentNode nested = ParseAssignment2();
					state.followDepth--;
					Builder.SetField(root, nested.GetContext());
					break;
				}
			}
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetTokenBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			ReportError(ex);
			RecoverFromError(Lexer, ex);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Parses a comparison with these parts in order: an optional sort-term head with trailing 98
	/// tokens, a required column (45), an optional operator, and, after that operator, an optional
	/// list operand that is either a column (45) or a value parsed by ParseValue (105).
	/// </summary>
	private ExpressionParser.ComparisonResult ParseComparison()
	{
		ExpressionParser.ComparisonResult result = new ExpressionParser.ComparisonResult();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		try
		{
			// Root is acquired up front, unlike the other methods, because every part is attached
			// straight to it as it is parsed instead of being staged in streams.
			root = Builder.Acquire();
			bool hasHead = false;
			// A head is taken for 8 or 124 always, and for 45 only when the next token is 124. So
			// 45,124 is a sort-term head, while a bare 45 is the required comparison column.
			int first = Lexer.Advance(1);
			if (first == 45)
			{
				hasHead = Lexer.Advance(2) == 124;
			}
			else if (first == 8 || first == 124)
			{
				hasHead = true;
			}
			if (hasHead)
			{
				PushSet(ConditionHeadRule);
				ExpressionParser.SortTermResult sortTerm = ParseSortTerm();
				state.followDepth--;
				Builder.SetField(root, sortTerm.GetContext());
				while (Lexer.Advance(1) == 98)
				{
					IIdentityProperties rest = (IIdentityProperties)ParseWithRecovery(Lexer, 98, ConditionRestRule);
					object restValue = Builder.GetValue(rest);
					Builder.SetField(root, restValue);
				}
			}
			IIdentityProperties column = (IIdentityProperties)ParseWithRecovery(Lexer, 45, ComparisonColumnRule);
			object columnValue = Builder.GetValue(column);
			Builder.SetField(root, columnValue);
			// Type-98 tokens between the column and the operator are matched and discarded,
			// because their results are not attached to root.
			while (Lexer.Advance(1) == 98)
			{
				ParseWithRecovery(Lexer, 98, ComparisonOperatorRule);
			}
			int operatorToken = Lexer.Advance(1);
			// The operator is optional and must be type 24, 28, 34, 35, 49 or 104. For any other
			// token, the operator and list sections are skipped entirely.
			bool hasOperator = operatorToken == 24 || operatorToken == 28 || (operatorToken >= 34 && operatorToken <= 35) || operatorToken == 49 || operatorToken == 104;
			if (hasOperator)
			{
				// The operator token is captured with PeekToken(1) before the set is checked, so
				// the value stored on root is the operator token itself.
				IIdentityProperties operatorValue = Lexer.PeekToken(1);
				int current = Lexer.Advance(1);
				if (current == 24 || current == 28 || (current >= 34 && current <= 35) || current == 49 || current == 104)
				{
					// On a match, the lexer is reset, the token value is added to root, and
					// state.errorRecovery is cleared. A failed check throws TargetDescriptor with
					// a null set.
					Lexer.Reset();
					Builder.SetField(root, Builder.GetValue(operatorValue));
					state.errorRecovery = false;
				}
				else
				{
					throw new TargetDescriptor((BitSet2)null, Lexer);
				}
				while (Lexer.Advance(1) == 98)
				{
					ParseWithRecovery(Lexer, 98, ComparisonValueRule);
				}
				// The list operand is optional. Only 45 or 105 enter it, and the trailing 98 loop
				// runs only inside this branch.
				int listToken = Lexer.Advance(1);
				if (listToken == 45 || listToken == 105)
				{
					if (listToken == 45)
					{
						IIdentityProperties listColumn = (IIdentityProperties)ParseWithRecovery(Lexer, 45, ListColumnRule);
						object listValue = Builder.GetValue(listColumn);
						Builder.SetField(root, listValue);
					}
					else
					{
						PushSet(ListSubqueryRule);
						ExpressionParser.AtomNode2 subquery = ParseValue();
						state.followDepth--;
						Builder.SetField(root, subquery.GetContext());
					}
					while (Lexer.Advance(1) == 98)
					{
						ParseWithRecovery(Lexer, 98, ListCloseRule);
					}
				}
			}
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetTokenBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			ReportError(ex);
			RecoverFromError(Lexer, ex);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), ex));
		}
		return result;
	}

	/// <summary>
	/// Parses a parenthesised group: a type-60 opener, any type-98 tokens, exactly one comparison,
	/// then a type-94 closer. Only the comparison is attached to the group node.
	/// </summary>
	private ExpressionParser.GroupResult ParseGroupExpression()
	{
		ExpressionParser.GroupResult result = new ExpressionParser.GroupResult();
		result.SetPayload(Lexer.PeekToken(1));
		object root = null;
		ItemProvider3 openStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470390));
		ItemProvider3 itemStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
		ItemProvider3 closeStream = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470425));
		FilterPipeline conditionStream = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470553));
		try
		{
			IIdentityProperties open = (IIdentityProperties)ParseWithRecovery(Lexer, 60, GroupOpenRule);
			openStream.Add(open);
			while (Lexer.Advance(1) == 98)
			{
				IIdentityProperties item = (IIdentityProperties)ParseWithRecovery(Lexer, 98, GroupItemRule);
				itemStream.Add(item);
			}
			// Uses the same PushSet / followDepth-- pairing as the other nested calls.
			PushSet(GroupConditionRule);
			ExpressionParser.ComparisonResult condition = ParseComparison();
			state.followDepth--;
			conditionStream.Add(condition.GetContext());
			IIdentityProperties close = (IIdentityProperties)ParseWithRecovery(Lexer, 94, GroupCloseRule);
			closeStream.Add(close);
			result.SetContext(root);
			new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
			root = Builder.Acquire();
			object groupNode = Builder.Acquire();
			groupNode = Builder.Combine(Builder.GetValue(11, ResourceStrings2.GetString(-923474254)), groupNode);
			// Exactly one condition was added, so a single GetNext moves it into the group node.
			Builder.SetField(groupNode, conditionStream.GetNext());
			Builder.SetField(root, groupNode);
			result.SetContext(root);
			result.SetContext(root);
			result.SetMetadata(Lexer.PeekToken(-1));
			result.SetContext(Builder.Evaluate(root));
			Builder.SetTokenBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
		}
		catch (ReferenceResolutionException ex)
		{
			ReportError(ex);
			RecoverFromError(Lexer, ex);
			result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.PeekToken(-1), ex));
		}
		return result;
	}
}
