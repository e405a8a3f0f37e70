internal sealed partial class GrammarParser : SourceStateAdapter
{
    /// <summary>
    /// Consulted once per ParseSelectStatement. A Match result of exactly 1 on the current input
    /// enables the optional run of type-98 tokens and the type-45 name after the keyword; any other
    /// result skips both.
    /// </summary>
    protected GrammarParser.DeclarationRules declarationRules;

    /// <summary>
    /// Read only by the recovery path of ParseArgumentList. Zero selects the single-filter
    /// recovery, and any other value selects a recovery whose follow set also includes token type
    /// 96.
    /// </summary>
    private int depth;

    /// <summary>
    /// Receives every tree operation in these methods: fresh nodes from GetNew, token nodes from
    /// aezz, children attached by Set, and the finished tree from Release, which Assign then ties
    /// to the start and end markers recorded on the returned node.
    /// </summary>
    protected IDynamicObject Builder;

    /// <summary>
    /// Parses a single type-45 token and returns it wrapped in a fresh tree node. Like the other
    /// methods here, it records Target.agwe(1) as the start marker before consuming input and
    /// Target.agwe(-1) as the end marker afterwards. On an ImageLoadException it stores an error
    /// node in place of the tree, so the caller receives a node rather than the exception.
    /// </summary>
    private GrammarParser.GroupNode2 ParseQuery2()
	{
		GrammarParser.GroupNode2 groupNode = new GrammarParser.GroupNode2();
		groupNode.SetFirstTarget(this.Target.agwe(1));
		object tree;
		IRegion token = null;
		object child = null;
		try
		{
			tree = this.Builder.GetNew();
			token = (IRegion)this.ParseRule(this.Target, 45, GrammarParser.alep);
			// aezz turns the token into a tree node, which becomes the only child of the fresh
			// root.
			child = this.Builder.aezz(token);
			this.Builder.Set(tree, child);
			groupNode.SetSecondTarget(this.Target.agwe(-1));
			groupNode.SetValue(this.Builder.Release(tree));
			// The end marker is read after ParseRule has consumed the token, so the range given to
			// Assign runs from before that token to after it.
			this.Builder.Assign(groupNode.GetValue(), (IRegion)groupNode.GetFirstTarget(), (IRegion)groupNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			// Recovery runs in this order: the error is reported, RecoverFromError works on
			// Target, and only then is the end marker read. The error node built by Create
			// therefore spans from the start marker to wherever recovery left the input.
			this.ReportException(ex);
			this.RecoverFromError(this.Target, ex);
			groupNode.SetValue(this.Builder.Create(this.Target, (IRegion)groupNode.GetFirstTarget(), this.Target.agwe(-1), ex));
		}
		return groupNode;
	}

	/// <summary>
	/// Parses a type-74 keyword, an optional name, any number of type-98 tokens, exactly one of the
	/// option tokens 105 or 113, and a closing type-100 token. Each matched token goes into its own
	/// TokenSlot. Once the whole sequence has matched, the tree is built from the keyword, name and
	/// option slots.
	/// </summary>
	private GrammarParser.SelectNode ParseSelectStatement()
	{
		GrammarParser.SelectNode selectNode = new GrammarParser.SelectNode();
		selectNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		object statement;
		IRegion keyword = null;
		IRegion leadingSpace = null;
		IRegion name = null;
		IRegion trailingSpace = null;
		IRegion firstOption = null;
		IRegion secondOption = null;
		IRegion terminator = null;
		// Each slot is created with the builder and a label from the string table. Add stores a
		// parsed token, and HasNext and ckpx later take it back out while the tree is assembled.
		TokenSlot keywordSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987052));
		TokenSlot whitespaceSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
		TokenSlot nameSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988997));
		TokenSlot firstOptionSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988687));
		TokenSlot secondOptionSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987384));
		TokenSlot terminatorSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987368));
		try
		{
			keyword = (IRegion)this.ParseRule(this.Target, 74, GrammarParser.aleq);
			keywordSlot.Add(keyword);
			// A single lookahead token does not decide the name branch; declarationRules does. For
			// input 74 98 45, a Match result other than 1 leaves the 98 to the next loop, and the
			// 45 then reaches the option switch and throws there.
			if (this.declarationRules.Match(this.Target) == 1)
			{
				// Consumes zero or more type-98 tokens. Each pass checks one token of lookahead
				// and leaves the loop at the first token of any other type.
				while (true)
				{
					int alt = 2;
					if (this.Target.GetIndex(1) == 98)
					{
						alt = 1;
					}
					bool done = false;
					if (alt == 1)
					{
						leadingSpace = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.aler);
						whitespaceSlot.Add(leadingSpace);
						continue;
					}
					done = true;
					if (done)
					{
						break;
					}
				}
				name = (IRegion)this.ParseRule(this.Target, 45, GrammarParser.ales);
				nameSlot.Add(name);
			}
			// This zero-or-more loop runs whether or not a name was read, so type-98 tokens
			// between the keyword or name and the option are accepted in both cases.
			while (true)
			{
				int alt = 2;
				if (this.Target.GetIndex(1) == 98)
				{
					alt = 1;
				}
				bool done = false;
				if (alt == 1)
				{
					trailingSpace = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.alet);
					whitespaceSlot.Add(trailingSpace);
					continue;
				}
				done = true;
				if (done)
				{
					break;
				}
			}
			int choice;
			// Exactly one of the two option tokens must come next. Any other lookahead throws a
			// LabeledSpan carrying 66 and the current Target before anything more is consumed.
			switch (this.Target.GetIndex(1))
			{
			case 105:
				choice = 1;
				break;
			case 113:
				choice = 2;
				break;
			default:
				throw new LabeledSpan(string.Empty, 66, 0, (IIndexProvider)this.Target);
			}
			switch (choice)
			{
			case 1:
				firstOption = (IRegion)this.ParseRule(this.Target, 105, GrammarParser.aleu);
				firstOptionSlot.Add(firstOption);
				break;
			case 2:
				secondOption = (IRegion)this.ParseRule(this.Target, 113, GrammarParser.alev);
				secondOptionSlot.Add(secondOption);
				break;
			}
			// The closing type-100 token must follow the option directly, since no type-98 loop
			// runs in between.
			terminator = (IRegion)this.ParseRule(this.Target, 100, GrammarParser.alew);
			terminatorSlot.Add(terminator);
			selectNode.SetValue(tree);
			new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), selectNode.GetValue());
			// Assembly starts from fresh nodes. apde combines the keyword node with the new
			// statement node. Then the name, first option and second option are attached in that
			// order, each only when its slot holds a token, and at most one option slot can be
			// filled.
			tree = this.Builder.GetNew();
			statement = this.Builder.GetNew();
			statement = this.Builder.apde(keywordSlot.ckpx(), statement);
			if (nameSlot.HasNext())
			{
				this.Builder.Set(statement, nameSlot.ckpx());
			}
			nameSlot.Reset();
			if (firstOptionSlot.HasNext())
			{
				this.Builder.Set(statement, firstOptionSlot.ckpx());
			}
			firstOptionSlot.Reset();
			if (secondOptionSlot.HasNext())
			{
				this.Builder.Set(statement, secondOptionSlot.ckpx());
			}
			secondOptionSlot.Reset();
			this.Builder.Set(tree, statement);
			selectNode.SetValue(tree);
			selectNode.SetValue(tree);
			selectNode.SetSecondTarget(this.Target.agwe(-1));
			// The released tree replaces the value set just above. Assign then ties it to the
			// start marker and to the end marker read after the closing token.
			selectNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(selectNode.GetValue(), (IRegion)selectNode.GetFirstTarget(), (IRegion)selectNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			// Recovery follows the same three steps as ParseQuery2. A failure anywhere from the
			// keyword to the closing token therefore yields an error node running from the start
			// marker to the position after recovery.
			this.ReportException(ex);
			this.RecoverFromError(this.Target, ex);
			selectNode.SetValue(this.Builder.Create(this.Target, (IRegion)selectNode.GetFirstTarget(), this.Target.agwe(-1), ex));
		}
		return selectNode;
	}

	/// <summary>
	/// Parses one of two statement forms, chosen by the next token. The first form reads clauses
	/// separated by type-22 tokens, a type-61 token, a run of order items and a closing type-95
	/// token, then builds a list headed by a type-97 node with every clause followed by one item
	/// entry. The second form delegates to BuildRootNode and yields a type-56 node. On failure the
	/// node is filled by ParseWithFilter, with type 95 as the follow symbol.
	/// </summary>
	private GrammarParser.StatementNode ParseStatement()
	{
		GrammarParser.StatementNode statementNode = new GrammarParser.StatementNode();
		statementNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		TokenSlot separatorSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988545));
		TokenSlot whitespaceSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
		TokenSlot assignSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988846));
		TokenSlot closeSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988827));
		ConvertingValueProvider clauses = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987034));
		ConvertingValueProvider items = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988197));
		ConvertingValueProvider subqueries = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987257));
		try
		{
			int choice;
			// The two lookahead sets share no token, so exactly one form is chosen. A token
			// outside both throws a LabeledSpan with 70 before anything is consumed.
			switch (this.Target.GetIndex(1))
			{
			case 8:
			case 20:
			case 21:
			case 44:
			case 45:
			case 60:
			case 124:
				choice = 1;
				break;
			case 22:
			case 28:
			case 31:
			case 35:
			case 38:
			case 43:
			case 49:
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
				choice = 2;
				break;
			default:
				throw new LabeledSpan(string.Empty, 70, 0, (IIndexProvider)this.Target);
			}
			switch (choice)
			{
			case 1:
			{
				// Each sub-rule call here follows the same pattern: PushFollowSet with a set for
				// this call site, the call itself, then a decrement of arif.axpk. This keeps the
				// pushes and decrements paired across every call that returns normally.
				this.PushFollowSet(GrammarParser.alex);
				GrammarParser.ClauseNode clause = this.ParseAlternatives();
				this.arif.axpk--;
				clauses.Add(clause.GetValue());
				// After the first clause, each type-22 token starts another clause, optionally
				// preceded by type-98 tokens. For input clause 22 98 clause 22 clause, three
				// clauses are collected.
				while (true)
				{
					int alt = 2;
					if (this.Target.GetIndex(1) == 22)
					{
						alt = 1;
					}
					bool done = false;
					if (alt == 1)
					{
						IRegion separator = (IRegion)this.ParseRule(this.Target, 22, GrammarParser.aley);
						separatorSlot.Add(separator);
						while (true)
						{
							int innerAlt = 2;
							if (this.Target.GetIndex(1) == 98)
							{
								innerAlt = 1;
							}
							bool innerDone = false;
							if (innerAlt == 1)
							{
								IRegion space = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.alez);
								whitespaceSlot.Add(space);
								continue;
							}
							innerDone = true;
							if (innerDone)
							{
								break;
							}
						}
						this.PushFollowSet(GrammarParser.alfa);
						GrammarParser.ClauseNode nextClause = this.ParseAlternatives();
						this.arif.axpk--;
						clauses.Add(nextClause.GetValue());
						continue;
					}
					done = true;
					if (done)
					{
						break;
					}
				}
				// The type-61 token is required after the last clause. Any type-98 tokens after it
				// are consumed before the items begin.
				IRegion assign = (IRegion)this.ParseRule(this.Target, 61, GrammarParser.AssignToken);
				assignSlot.Add(assign);
				while (true)
				{
					int alt = 2;
					if (this.Target.GetIndex(1) == 98)
					{
						alt = 1;
					}
					bool done = false;
					if (alt == 1)
					{
						IRegion space = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.ValueToken);
						whitespaceSlot.Add(space);
						continue;
					}
					done = true;
					if (done)
					{
						break;
					}
				}
				// collected starts as a WrapperNode around a type-101 TextRecord. It gathers the
				// slices of items examined inside the loop below.
				WrapperNode collected = new WrapperNode((IRegion)new TextRecord(101));
				bool emptyItem = false;
				// ParseOrderItem runs at least once, and the loop ends as soon as a type-95 token
				// follows an item. Otherwise the next entry from items is examined. If it has
				// length 0, emptyItem ends the loop. If not, its slices are appended to collected,
				// Target.Reset is called, and another item is parsed.
				while (true)
				{
					this.PushFollowSet(GrammarParser.alfd);
					GrammarParser.ExpressionListNode item = this.ParseOrderItem();
					this.arif.axpk--;
					items.Add(item.GetValue());
					if (this.Target.GetIndex(1) == 95)
					{
						break;
					}
					IVariantArray last = (IVariantArray)items.Next();
					if (last.GetLength() == 0)
					{
						emptyItem = true;
						break;
					}
					this.Target.Reset();
					last.GetItem(last.GetLength() - 1);
					for (int i = 0; i < last.GetLength(); i++)
					{
						collected.Append(last.Slice(i));
					}
				}
				// collected holds slices only when at least one non-empty item was examined and no
				// empty one stopped the loop. In that case the next entry from items is appended
				// too, and collected itself is added to items. A first item followed directly by
				// type 95 leaves collected empty.
				if (!emptyItem && collected.GetLength() != 0)
				{
					IVariantArray rest = (IVariantArray)items.Next();
					for (int j = 0; j < rest.GetLength(); j++)
					{
						collected.Append(rest.Slice(j));
					}
					items.Add(collected);
				}
				// The closing type-95 token is required here. Type 95 is also the follow symbol
				// that both recovery paths below pass on.
				IRegion close = (IRegion)this.ParseRule(this.Target, 95, GrammarParser.alfe);
				closeSlot.Add(close);
				statementNode.SetValue(tree);
				new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), statementNode.GetValue());
				tree = this.Builder.GetNew();
				object list = this.Builder.GetNew();
				list = this.Builder.apde(this.Builder.aezz(97, StringTable.GetString(1522989247)), list);
				// With no clause available, EmptyTextNode is thrown instead of building a list
				// that has only its head.
				if (!clauses.HasNext())
				{
					throw new EmptyTextNode();
				}
				do
				{
					this.Builder.Set(list, clauses.Next());
				}
				while (clauses.HasNext());
				clauses.Reset();
				// After all the clauses, only one entry is taken from items, and it becomes the
				// last child of the list.
				this.Builder.Set(list, items.Next());
				this.Builder.Set(tree, list);
				statementNode.SetValue(tree);
				statementNode.SetValue(tree);
				break;
			}
			case 2:
			{
				// The BuildRootNode result is added to subqueries, while the tree built for this
				// form holds a type-56 node labelled from the string table.
				this.PushFollowSet(GrammarParser.alff);
				GrammarParser.SubqueryNode subquery = this.BuildRootNode();
				this.arif.axpk--;
				subqueries.Add(subquery.GetValue());
				statementNode.SetValue(tree);
				new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), statementNode.GetValue());
				tree = this.Builder.GetNew();
				this.Builder.Set(tree, this.Builder.aezz(56, StringTable.GetString(1522990844)));
				statementNode.SetValue(tree);
				statementNode.SetValue(tree);
				break;
			}
			}
			statementNode.SetSecondTarget(this.Target.agwe(-1));
			statementNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(statementNode.GetValue(), (IRegion)statementNode.GetFirstTarget(), (IRegion)statementNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			// This recovery path does not call ReportException or RecoverFromError itself. It
			// passes type 56, a label, type 95 as the follow symbol, mode 2, no parser state and
			// the exception to ParseWithFilter.
			GrammarSymbol follow = GrammarSymbol.zef(95);
			statementNode.SetValue(this.ParseWithFilter(56, StringTable.GetString(1522987243), follow, (PatternParser.ParserState.duw)2, (PatternParser.ParserState)null, ex));
		}
		return statementNode;
	}

	/// <summary>
	/// Parses an optional leading operand followed by any number of groups, each made of a type-100
	/// token, optional type-98 tokens and an optional operand. It returns a list headed by a
	/// type-101 node holding every operand read, in order. The list may hold no operands, for
	/// example when the input starts with a type-100 token and no operand follows it.
	/// </summary>
	private GrammarParser.ExpressionListNode ParseOrderItem()
	{
		GrammarParser.ExpressionListNode listNode = new GrammarParser.ExpressionListNode();
		listNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		object list;
		IRegion prefix = null;
		IRegion space = null;
		GrammarParser.OperandNode4 firstOperand = null;
		GrammarParser.OperandNode4 nextOperand = null;
		TokenSlot prefixSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987368));
		TokenSlot whitespaceSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
		ConvertingValueProvider operands = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987214));
		try
		{
			int alt;
			// This set is exactly the union of the tokens that start the three forms of
			// ParseOperand2. Any other token leaves the leading operand out instead of causing an
			// error.
			switch (this.Target.GetIndex(1))
			{
			case 8:
			case 12:
			case 20:
			case 21:
			case 22:
			case 28:
			case 35:
			case 38:
			case 43:
			case 45:
			case 49:
			case 57:
			case 62:
			case 79:
			case 86:
			case 88:
			case 91:
			case 103:
			case 106:
			case 117:
				alt = 1;
				break;
			default:
				alt = 2;
				break;
			}
			if (alt == 1)
			{
				this.PushFollowSet(GrammarParser.alfg);
				firstOperand = this.ParseOperand2();
				this.arif.axpk--;
				operands.Add(firstOperand.GetValue());
			}
			// For input operand 100 98 operand 100 followed by another token, the first operand is
			// read before the loop. Pass one reads 100, 98 and the second operand, pass two reads
			// 100 with no operand, and pass three sees no 100 and exits, leaving two operands.
			while (true)
			{
				int loopAlt = 2;
				if (this.Target.GetIndex(1) == 100)
				{
					loopAlt = 1;
				}
				bool done = false;
				if (loopAlt == 1)
				{
					prefix = (IRegion)this.ParseRule(this.Target, 100, GrammarParser.DottedPrefix);
					prefixSlot.Add(prefix);
					while (true)
					{
						int spaceAlt = 2;
						if (this.Target.GetIndex(1) == 98)
						{
							spaceAlt = 1;
						}
						bool spaceDone = false;
						if (spaceAlt == 1)
						{
							space = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.alfi);
							whitespaceSlot.Add(space);
							continue;
						}
						spaceDone = true;
						if (spaceDone)
						{
							break;
						}
					}
					int operandAlt = 2;
					switch (this.Target.GetIndex(1))
					{
					case 8:
					case 12:
					case 20:
					case 21:
					case 22:
					case 28:
					case 35:
					case 38:
					case 43:
					case 45:
					case 49:
					case 57:
					case 62:
					case 79:
					case 86:
					case 88:
					case 91:
					case 103:
					case 106:
					case 117:
						operandAlt = 1;
						break;
					}
					if (operandAlt == 1)
					{
						this.PushFollowSet(GrammarParser.FunctionHead);
						nextOperand = this.ParseOperand2();
						this.arif.axpk--;
						operands.Add(nextOperand.GetValue());
					}
					continue;
				}
				done = true;
				if (done)
				{
					break;
				}
			}
			listNode.SetValue(tree);
			new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), listNode.GetValue());
			tree = this.Builder.GetNew();
			list = this.Builder.GetNew();
			list = this.Builder.apde(this.Builder.aezz(101, StringTable.GetString(1522989193)), list);
			// Every collected operand is attached after the head, and operands is reset
			// afterwards. Unlike the clause and argument lists, an empty operand list is allowed
			// and throws nothing.
			while (operands.HasNext())
			{
				this.Builder.Set(list, operands.Next());
			}
			operands.Reset();
			this.Builder.Set(tree, list);
			listNode.SetValue(tree);
			listNode.SetValue(tree);
			listNode.SetSecondTarget(this.Target.agwe(-1));
			listNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(listNode.GetValue(), (IRegion)listNode.GetFirstTarget(), (IRegion)listNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			// Recovery mirrors ParseStatement's, with type 95 as the follow symbol; ParseStatement
			// reads its closing type-95 token right after the order items.
			GrammarSymbol follow = GrammarSymbol.zef(95);
			listNode.SetValue(this.ParseWithFilter(56, StringTable.GetString(1522987175), follow, (PatternParser.ParserState.duw)2, (PatternParser.ParserState)null, ex));
		}
		return listNode;
	}

	/// <summary>
	/// Parses one of three operand forms, chosen by the next token. The form starting with 45 or
	/// 117 reads an optional type-117 token, a name, a type-21 token, optional type-98 tokens, an
	/// optional argument list and an optional range, then builds a type-29 node over them. The
	/// second form reads a term and any number of blocks, and the third reads one type-12 token;
	/// both yield the same labelled type-53 node. Failures recover through ParseWithTwoFilters.
	/// </summary>
	private GrammarParser.OperandNode4 ParseOperand2()
	{
		GrammarParser.OperandNode4 operandNode = new GrammarParser.OperandNode4();
		operandNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		object operand;
		TokenSlot negationSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987439));
		TokenSlot openSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987393));
		TokenSlot whitespaceSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
		TokenSlot markerSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987138));
		ConvertingValueProvider names = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987899));
		ConvertingValueProvider arguments = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987863));
		ConvertingValueProvider casts = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987846));
		ConvertingValueProvider terms = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987834));
		ConvertingValueProvider blocks = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988667));
		// The binding for the start marker is fetched before any input is consumed. The recovery
		// path derives both of its parser states from it.
		PatternParser.ParserState state = this.GetBindingOf(operandNode.GetFirstTarget() as IRegion);
		try
		{
			int choice;
			switch (this.Target.GetIndex(1))
			{
			case 45:
			case 117:
				choice = 1;
				break;
			case 8:
			case 20:
			case 21:
			case 22:
			case 28:
			case 35:
			case 38:
			case 43:
			case 49:
			case 57:
			case 62:
			case 79:
			case 86:
			case 88:
			case 91:
			case 103:
			case 106:
				choice = 2;
				break;
			case 12:
				choice = 3;
				break;
			default:
				throw new LabeledSpan(string.Empty, 80, 0, (IIndexProvider)this.Target);
			}
			switch (choice)
			{
			case 1:
			{
				// A leading type-117 token is optional. The name rule that follows must then begin
				// at the next token.
				int negationAlt = 2;
				if (this.Target.GetIndex(1) == 117)
				{
					negationAlt = 1;
				}
				if (negationAlt == 1)
				{
					IRegion negation = (IRegion)this.ParseRule(this.Target, 117, GrammarParser.NegationToken);
					negationSlot.Add(negation);
				}
				this.PushFollowSet(GrammarParser.alfl);
				GrammarParser.NameNode nameNode = this.ParseName();
				this.arif.axpk--;
				names.Add(nameNode.GetValue());
				IRegion open = (IRegion)this.ParseRule(this.Target, 21, GrammarParser.alfm);
				openSlot.Add(open);
				while (true)
				{
					int spaceAlt = 2;
					if (this.Target.GetIndex(1) == 98)
					{
						spaceAlt = 1;
					}
					bool done = false;
					if (spaceAlt == 1)
					{
						IRegion space = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.RangeUpper);
						whitespaceSlot.Add(space);
						continue;
					}
					done = true;
					if (done)
					{
						break;
					}
				}
				// This set equals the one ParseArgumentList needs to read its first argument. A
				// list is therefore parsed only when it can take at least one argument.
				int argumentsAlt = 2;
				switch (this.Target.GetIndex(1))
				{
				case 8:
				case 10:
				case 12:
				case 20:
				case 21:
				case 22:
				case 28:
				case 31:
				case 35:
				case 40:
				case 42:
				case 43:
				case 44:
				case 45:
				case 49:
				case 60:
				case 61:
				case 62:
				case 63:
				case 64:
				case 79:
				case 86:
				case 87:
				case 88:
				case 91:
				case 103:
				case 105:
				case 112:
				case 113:
				case 117:
					argumentsAlt = 1;
					break;
				}
				if (argumentsAlt == 1)
				{
					this.PushFollowSet(GrammarParser.alfo);
					GrammarParser.ArgumentListNode argumentList = this.ParseArgumentList();
					this.arif.axpk--;
					arguments.Add(argumentList.GetValue());
				}
				// A type-38 lookahead starts a range, matching the type-38 token that ParseRange
				// consumes first.
				int castAlt = 2;
				if (this.Target.GetIndex(1) == 38)
				{
					castAlt = 1;
				}
				if (castAlt == 1)
				{
					this.PushFollowSet(GrammarParser.CastOperand);
					GrammarParser.RangeNode2 range = this.ParseRange();
					this.arif.axpk--;
					casts.Add(range.GetValue());
				}
				operandNode.SetValue(tree);
				new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), operandNode.GetValue());
				tree = this.Builder.GetNew();
				operand = this.Builder.GetNew();
				// Children are attached in the order negation, range, name, arguments, so the
				// range lands before the name even though it is parsed last. The name is always
				// attached; the other three only when present.
				operand = this.Builder.apde(this.Builder.aezz(29, StringTable.GetString(1522990263)), operand);
				if (negationSlot.HasNext())
				{
					this.Builder.Set(operand, negationSlot.ckpx());
				}
				negationSlot.Reset();
				if (casts.HasNext())
				{
					this.Builder.Set(operand, casts.Next());
				}
				casts.Reset();
				this.Builder.Set(operand, names.Next());
				if (arguments.HasNext())
				{
					this.Builder.Set(operand, arguments.Next());
				}
				arguments.Reset();
				this.Builder.Set(tree, operand);
				operandNode.SetValue(tree);
				operandNode.SetValue(tree);
				break;
			}
			case 2:
			{
				this.PushFollowSet(GrammarParser.SubqueryHead);
				GrammarParser.ValueSlot3 term = this.ParseTerm3();
				this.arif.axpk--;
				terms.Add(term.GetValue());
				// Zero or more blocks follow the term. Before each block, one token of lookahead
				// is checked against this set, and the loop ends at the first token outside it.
				while (true)
				{
					int blockAlt = 2;
					switch (this.Target.GetIndex(1))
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
						blockAlt = 1;
						break;
					}
					bool done = false;
					if (blockAlt == 1)
					{
						this.PushFollowSet(GrammarParser.alfr);
						GrammarParser.AltrNode block = this.ParseBlock();
						this.arif.axpk--;
						blocks.Add(block.GetValue());
					}
					else
					{
						done = true;
					}
					if (done)
					{
						break;
					}
				}
				operandNode.SetValue(tree);
				new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), operandNode.GetValue());
				tree = this.Builder.GetNew();
				this.Builder.Set(tree, this.Builder.aezz(53, StringTable.GetString(1522990645)));
				operandNode.SetValue(tree);
				operandNode.SetValue(tree);
				break;
			}
			case 3:
			{
				// The third form consumes only the type-12 token, which neither of the other forms
				// starts with.
				IRegion marker = (IRegion)this.ParseRule(this.Target, 12, GrammarParser.alfs);
				markerSlot.Add(marker);
				operandNode.SetValue(tree);
				new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), operandNode.GetValue());
				tree = this.Builder.GetNew();
				this.Builder.Set(tree, this.Builder.aezz(53, StringTable.GetString(1522990645)));
				operandNode.SetValue(tree);
				operandNode.SetValue(tree);
				break;
			}
			}
			operandNode.SetSecondTarget(this.Target.agwe(-1));
			operandNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(operandNode.GetValue(), (IRegion)operandNode.GetFirstTarget(), (IRegion)operandNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			// Recovery builds two parser states. The state bound at entry is paired with type 100,
			// and a copy with braceDepth lowered by one is paired with type 95. Both are passed
			// with mode 3 and the caught exception to ParseWithTwoFilters.
			PatternParser.ParserState innerState = new PatternParser.ParserState(state);
			innerState.braceDepth--;
			GrammarSymbol prefixFollow = GrammarSymbol.zef(100);
			GrammarSymbol closeFollow = GrammarSymbol.zef(95);
			operandNode.SetValue(this.ParseWithTwoFilters(53, StringTable.GetString(1522990645), (PatternParser.ParserState.duw)3, ex, prefixFollow, state, closeFollow, innerState));
		}
		return operandNode;
	}

	/// <summary>
	/// Parses a type-38 token, optional type-98 tokens, a type-45 name and further optional type-98
	/// tokens. It returns a type-39 node whose only attached child is the name. Errors recover
	/// inline, in the same three steps as ParseQuery2.
	/// </summary>
	private GrammarParser.RangeNode2 ParseRange()
	{
		GrammarParser.RangeNode2 rangeNode = new GrammarParser.RangeNode2();
		rangeNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		object range;
		IRegion start = null;
		IRegion space = null;
		IRegion name = null;
		IRegion trailingSpace = null;
		TokenSlot startSlot = new TokenSlot(this.Builder, StringTable.GetString(1522987796));
		TokenSlot whitespaceSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
		TokenSlot nameSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988997));
		try
		{
			start = (IRegion)this.ParseRule(this.Target, 38, GrammarParser.alft);
			startSlot.Add(start);
			while (true)
			{
				int alt = 2;
				if (this.Target.GetIndex(1) == 98)
				{
					alt = 1;
				}
				bool done = false;
				if (alt == 1)
				{
					space = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.alfu);
					whitespaceSlot.Add(space);
					continue;
				}
				done = true;
				if (done)
				{
					break;
				}
			}
			name = (IRegion)this.ParseRule(this.Target, 45, GrammarParser.GroupDash);
			nameSlot.Add(name);
			while (true)
			{
				int alt = 2;
				if (this.Target.GetIndex(1) == 98)
				{
					alt = 1;
				}
				bool done = false;
				if (alt == 1)
				{
					trailingSpace = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.GroupUpper);
					whitespaceSlot.Add(trailingSpace);
					continue;
				}
				done = true;
				if (done)
				{
					break;
				}
			}
			rangeNode.SetValue(tree);
			new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), rangeNode.GetValue());
			tree = this.Builder.GetNew();
			range = this.Builder.GetNew();
			// The name slot holds a token at this point, because the type-45 ParseRule call above
			// must return before the build starts.
			range = this.Builder.apde(this.Builder.aezz(39, StringTable.GetString(1522990867)), range);
			this.Builder.Set(range, nameSlot.ckpx());
			this.Builder.Set(tree, range);
			rangeNode.SetValue(tree);
			rangeNode.SetValue(tree);
			rangeNode.SetSecondTarget(this.Target.agwe(-1));
			rangeNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(rangeNode.GetValue(), (IRegion)rangeNode.GetFirstTarget(), (IRegion)rangeNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			this.ReportException(ex);
			this.RecoverFromError(this.Target, ex);
			rangeNode.SetValue(this.Builder.Create(this.Target, (IRegion)rangeNode.GetFirstTarget(), this.Target.agwe(-1), ex));
		}
		return rangeNode;
	}

	/// <summary>
	/// Reads a type-45 token and any type-98 tokens after it. The returned tree holds only the name
	/// token's node, so the trailing type-98 tokens are consumed without appearing in the result.
	/// </summary>
	private GrammarParser.NameNode ParseName()
	{
		GrammarParser.NameNode nameNode = new GrammarParser.NameNode();
		nameNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		IRegion name = null;
		IRegion space = null;
		TokenSlot nameSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988997));
		TokenSlot whitespaceSlot = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
		try
		{
			name = (IRegion)this.ParseRule(this.Target, 45, GrammarParser.alfx);
			nameSlot.Add(name);
			while (true)
			{
				int alt = 2;
				if (this.Target.GetIndex(1) == 98)
				{
					alt = 1;
				}
				bool done = false;
				if (alt == 1)
				{
					space = (IRegion)this.ParseRule(this.Target, 98, GrammarParser.alfy);
					whitespaceSlot.Add(space);
					continue;
				}
				done = true;
				if (done)
				{
					break;
				}
			}
			nameNode.SetValue(tree);
			new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), nameNode.GetValue());
			tree = this.Builder.GetNew();
			this.Builder.Set(tree, nameSlot.ckpx());
			nameNode.SetValue(tree);
			nameNode.SetValue(tree);
			nameNode.SetSecondTarget(this.Target.agwe(-1));
			nameNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(nameNode.GetValue(), (IRegion)nameNode.GetFirstTarget(), (IRegion)nameNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			this.ReportException(ex);
			this.RecoverFromError(this.Target, ex);
			nameNode.SetValue(this.Builder.Create(this.Target, (IRegion)nameNode.GetFirstTarget(), this.Target.agwe(-1), ex));
		}
		return nameNode;
	}

	/// <summary>
	/// Reads ParseStatement2 results for as long as the next token is in the starting set,
	/// requiring at least one. It returns a list headed by a type-116 node with every argument in
	/// order.
	/// </summary>
	private GrammarParser.ArgumentListNode ParseArgumentList()
	{
		GrammarParser.ArgumentListNode argumentListNode = new GrammarParser.ArgumentListNode();
		argumentListNode.SetFirstTarget(this.Target.agwe(1));
		object tree = null;
		object list;
		GrammarParser.CallNode argument = null;
		ConvertingValueProvider arguments = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987788));
		try
		{
			// count holds the number of arguments read so far. A token outside the set throws
			// IndexedItem with 84 when count is 0 and ends the loop otherwise. For arguments a and
			// b followed by another token, count ends at 2.
			int count = 0;
			while (true)
			{
				int alt = 2;
				switch (this.Target.GetIndex(1))
				{
				case 8:
				case 10:
				case 12:
				case 20:
				case 21:
				case 22:
				case 28:
				case 31:
				case 35:
				case 40:
				case 42:
				case 43:
				case 44:
				case 45:
				case 49:
				case 60:
				case 61:
				case 62:
				case 63:
				case 64:
				case 79:
				case 86:
				case 87:
				case 88:
				case 91:
				case 103:
				case 105:
				case 112:
				case 113:
				case 117:
					alt = 1;
					break;
				}
				bool done = false;
				if (alt == 1)
				{
					this.PushFollowSet(GrammarParser.ArgumentHead);
					argument = this.ParseStatement2();
					this.arif.axpk--;
					arguments.Add(argument.GetValue());
				}
				else
				{
					if (count >= 1)
					{
						done = true;
					}
					else
					{
						throw new IndexedItem(84, (IIndexProvider)this.Target);
					}
				}
				if (done)
				{
					break;
				}
				count++;
			}
			argumentListNode.SetValue(tree);
			new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), argumentListNode.GetValue());
			tree = this.Builder.GetNew();
			list = this.Builder.GetNew();
			list = this.Builder.apde(this.Builder.aezz(116, StringTable.GetString(1522990012)), list);
			// Since the loop above needs at least one argument, this EmptyTextNode is thrown only
			// if arguments yields nothing.
			if (!arguments.HasNext())
			{
				throw new EmptyTextNode();
			}
			do
			{
				this.Builder.Set(list, arguments.Next());
			}
			while (arguments.HasNext());
			arguments.Reset();
			this.Builder.Set(tree, list);
			argumentListNode.SetValue(tree);
			argumentListNode.SetValue(tree);
			argumentListNode.SetSecondTarget(this.Target.agwe(-1));
			argumentListNode.SetValue(this.Builder.Release(tree));
			this.Builder.Assign(argumentListNode.GetValue(), (IRegion)argumentListNode.GetFirstTarget(), (IRegion)argumentListNode.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			// Recovery depends on depth. At zero, ParseSingleWhere is used with follow types 95
			// and 100. Otherwise ParseJoinWhere adds type 96 to those and is passed mode 1 with no
			// parser state.
			if (this.depth == 0)
			{
				GrammarSymbol follow = GrammarSymbol.zef(95, 100);
				argumentListNode.SetValue(this.ParseSingleWhere(56, StringTable.GetString(1522988028), follow, ex));
			}
			else
			{
				GrammarSymbol follow = GrammarSymbol.zef(96, 95, 100);
				argumentListNode.SetValue(this.ParseJoinWhere(56, StringTable.GetString(1522988028), follow, (PatternParser.ParserState.duw)1, (PatternParser.ParserState)null, ex));
			}
		}
		return argumentListNode;
	}
}
