internal sealed partial class GrammarParser : SourceStateAdapter
{
	/// <summary>
	/// Shared builder for all three rules: each TokenSlot and ConvertingValueProvider below is
	/// created over it, and each rule builds, releases and assigns source spans to its result
	/// through it.
	/// </summary>
	protected IDynamicObject Builder;

	/// <summary>
	/// Parses one block by looking only at the kind of the next token (Target.GetIndex(1)) and
	/// taking the matching alternative. Most alternatives consume a single token and wrap it in a
	/// new builder object. Kinds 42, 64 and 60 open a container: they parse zero or more nested
	/// blocks by calling this method recursively, then require a closing token. Every alternative
	/// then falls through to a shared loop that consumes any run of kind-98 tokens before the span
	/// is recorded.
	/// </summary>
	private AltrNode ParseBlock()
	{
		// The start marker is read before anything is consumed, so the node's span begins at the
		// block's first token; the error path below reuses the same marker.
		AltrNode node = new AltrNode();
		node.SetFirstTarget(Target.agwe(1));
		// Stays null until a branch replaces it with a fresh builder object, so each case begins
		// from an empty result.
		object result = null;
		IRegion token;
		IdentifierNode identifierRef;
		AltrNode block;
		object list;
		int alternative;
		bool done;
		// One TokenSlot per token kind this rule can consume; the number in each variable name
		// matches the kind passed to ParseRule, and a branch reads its slot back through ckpx when
		// it fills the result.
		var stream45 = new TokenSlot(Builder, StringTable.GetString(1522988997));
		var stream20 = new TokenSlot(Builder, StringTable.GetString(1522987930));
		var stream79 = new TokenSlot(Builder, StringTable.GetString(1522987645));
		var stream87 = new TokenSlot(Builder, StringTable.GetString(1522987630));
		var stream31 = new TokenSlot(Builder, StringTable.GetString(1522987591));
		var stream113 = new TokenSlot(Builder, StringTable.GetString(1522987384));
		var stream44 = new TokenSlot(Builder, StringTable.GetString(1522987581));
		var stream112 = new TokenSlot(Builder, StringTable.GetString(1522987564));
		var stream49 = new TokenSlot(Builder, StringTable.GetString(1522987547));
		var stream21 = new TokenSlot(Builder, StringTable.GetString(1522987393));
		var stream22 = new TokenSlot(Builder, StringTable.GetString(1522988545));
		var stream43 = new TokenSlot(Builder, StringTable.GetString(1522987766));
		var stream62 = new TokenSlot(Builder, StringTable.GetString(1522987746));
		var stream91 = new TokenSlot(Builder, StringTable.GetString(1522987741));
		var stream86 = new TokenSlot(Builder, StringTable.GetString(1522987670));
		var stream35 = new TokenSlot(Builder, StringTable.GetString(1522987650));
		var stream103 = new TokenSlot(Builder, StringTable.GetString(1522987123));
		var stream38 = new TokenSlot(Builder, StringTable.GetString(1522987796));
		var stream69 = new TokenSlot(Builder, StringTable.GetString(1522986395));
		var stream88 = new TokenSlot(Builder, StringTable.GetString(1522986367));
		var stream8 = new TokenSlot(Builder, StringTable.GetString(1522986350));
		var stream42 = new TokenSlot(Builder, StringTable.GetString(1522987976));
		var stream98 = new TokenSlot(Builder, StringTable.GetString(1522988215));
		var stream96 = new TokenSlot(Builder, StringTable.GetString(1522987117));
		var stream28 = new TokenSlot(Builder, StringTable.GetString(1522986309));
		var stream64 = new TokenSlot(Builder, StringTable.GetString(1522987442));
		var stream60 = new TokenSlot(Builder, StringTable.GetString(1522986291));
		var stream94 = new TokenSlot(Builder, StringTable.GetString(1522986284));
		// These two providers collect values produced by sub-rules rather than raw tokens;
		// blockStream gathers the nested blocks of the three container alternatives.
		var identifierRefStream = new ConvertingValueProvider(Builder, StringTable.GetString(1522986265));
		var blockStream = new ConvertingValueProvider(Builder, StringTable.GetString(1522988667));
		// An ImageLoadException thrown anywhere in the body, including inside a nested rule call,
		// ends the parse of this block and is handled by the catch below.
		try
		{
			// Single-token lookahead: each case is one alternative, chosen only by the next
			// token's kind, and any kind not listed goes to the default branch.
			switch (Target.GetIndex(1))
			{
			// Simple alternative pattern, repeated by most cases: consume the token through
			// ParseRule with this case's follow set, store it in its slot, then make a new builder
			// object holding that slot's contents. For input "45 98 98" the result holds the
			// kind-45 token, and the trailing loop consumes both 98s.
			case 45:
				token = (IRegion)ParseRule(Target, 45, RefOperand);
				stream45.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream45.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 20:
				token = (IRegion)ParseRule(Target, 20, alkn);
				stream20.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream20.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 79:
				token = (IRegion)ParseRule(Target, 79, alko);
				stream79.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream79.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 87:
				token = (IRegion)ParseRule(Target, 87, TagOperand);
				stream87.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream87.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 31:
				token = (IRegion)ParseRule(Target, 31, TopOperand);
				stream31.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream31.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			// The only non-container alternative that delegates to a sub-rule rather than a single
			// token. The same push, call and arif.axpk decrement pattern surrounds every nested
			// rule call in this file.
			case 105:
				PushFollowSet(alkr);
				identifierRef = ParseIdentifierRef();
				arif.axpk--;
				// The sub-rule's built value is queued in the provider; Next() below reads it back
				// into the result.
				identifierRefStream.Add(identifierRef.GetValue());
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, identifierRefStream.Next());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 113:
				token = (IRegion)ParseRule(Target, 113, alks);
				stream113.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream113.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 44:
				token = (IRegion)ParseRule(Target, 44, alkt);
				stream44.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream44.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 112:
				token = (IRegion)ParseRule(Target, 112, InOperand);
				stream112.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream112.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 49:
				token = (IRegion)ParseRule(Target, 49, IsOperand);
				stream49.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream49.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 21:
				token = (IRegion)ParseRule(Target, 21, VarOperand);
				stream21.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream21.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 22:
				token = (IRegion)ParseRule(Target, 22, OrOperand);
				stream22.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream22.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 43:
				token = (IRegion)ParseRule(Target, 43, alky);
				stream43.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream43.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 62:
				token = (IRegion)ParseRule(Target, 62, ArgbOperand);
				stream62.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream62.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 91:
				token = (IRegion)ParseRule(Target, 91, alla);
				stream91.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream91.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 86:
				token = (IRegion)ParseRule(Target, 86, allb);
				stream86.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream86.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 35:
				token = (IRegion)ParseRule(Target, 35, allc);
				stream35.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream35.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 103:
				token = (IRegion)ParseRule(Target, 103, alld);
				stream103.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream103.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 38:
				token = (IRegion)ParseRule(Target, 38, alle);
				stream38.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream38.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 69:
				token = (IRegion)ParseRule(Target, 69, allf);
				stream69.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream69.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 88:
				token = (IRegion)ParseRule(Target, 88, allg);
				stream88.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream88.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 8:
				token = (IRegion)ParseRule(Target, 8, allh);
				stream8.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream8.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			// Container alternative: an opener of kind 42, an optional run of kind-98 tokens, zero
			// or more nested blocks, then a mandatory kind-96 closer. The result is a list headed
			// by the opener token.
			case 42:
				token = (IRegion)ParseRule(Target, 42, alli);
				stream42.Add(token);
				// Consumes consecutive kind-98 tokens directly after the opener and stops at the
				// first token of any other kind; zero matches is allowed.
				do
				{
					alternative = 2;
					if (Target.GetIndex(1) == 98)
					{
						alternative = 1;
					}
					done = false;
					if (alternative == 1)
					{
						token = (IRegion)ParseRule(Target, 98, allj);
						stream98.Add(token);
					}
					else
					{
						done = true;
					}
				}
				while (!done);
				do
				{
					alternative = 2;
					// These 26 kinds are the same set the outer switch accepts, so a nested block
					// is attempted exactly when the next token could start one, and any other
					// token ends the loop.
					switch (Target.GetIndex(1))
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
						alternative = 1;
						break;
					}
					done = false;
					if (alternative == 1)
					{
						PushFollowSet(allk);
						// Recursive call: each nested block fills its own local slots and
						// providers, so only its final value reaches this level's blockStream.
						block = ParseBlock();
						arif.axpk--;
						// Values are queued in parse order. For input "42 45 20 96", two nested
						// single-token blocks are queued before the closer is consumed.
						blockStream.Add(block.GetValue());
					}
					else
					{
						done = true;
					}
				}
				while (!done);
				// The closer is consumed without a lookahead check, unlike the loops above, so the
				// block must end with a kind-96 token at this point.
				token = (IRegion)ParseRule(Target, 96, alll);
				stream96.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				// The list starts empty and is replaced by what apde returns for the opener's slot
				// contents. Each queued block value is then passed to Set in the order it was
				// parsed. In the "42 45 20 96" example this gives the opener followed by two
				// items.
				list = Builder.GetNew();
				list = Builder.apde(stream42.ckpx(), list);
				while (blockStream.HasNext())
				{
					Builder.Set(list, blockStream.Next());
				}
				// Rewinds the provider after the loop above has drained it.
				blockStream.Reset();
				Builder.Set(result, list);
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 28:
				token = (IRegion)ParseRule(Target, 28, allm);
				stream28.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream28.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			// Same shape as the kind-42 container, with three differences: there is no kind-98
			// loop after the opener, the follow sets differ, and the list head is a node built by
			// aezz from kind 85 and a table string rather than from the opener token.
			case 64:
				token = (IRegion)ParseRule(Target, 64, alln);
				stream64.Add(token);
				do
				{
					alternative = 2;
					switch (Target.GetIndex(1))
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
						alternative = 1;
						break;
					}
					done = false;
					if (alternative == 1)
					{
						PushFollowSet(allo);
						block = ParseBlock();
						arif.axpk--;
						blockStream.Add(block.GetValue());
					}
					else
					{
						done = true;
					}
				}
				while (!done);
				// Closing token is again kind 96, but it is consumed under follow set allp rather
				// than alll, which the kind-42 branch uses.
				token = (IRegion)ParseRule(Target, 96, allp);
				stream96.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				list = Builder.GetNew();
				// The head comes from aezz instead of stream64, so this branch's list does not
				// begin with the consumed opener token.
				list = Builder.apde(Builder.aezz(85, StringTable.GetString(1522989148)), list);
				while (blockStream.HasNext())
				{
					Builder.Set(list, blockStream.Next());
				}
				blockStream.Reset();
				Builder.Set(result, list);
				node.SetValue(result);
				node.SetValue(result);
				break;
			// Third container shape: opener of kind 60, nested blocks as above, then a closer of
			// kind 94 rather than 96.
			case 60:
				token = (IRegion)ParseRule(Target, 60, allq);
				stream60.Add(token);
				do
				{
					alternative = 2;
					switch (Target.GetIndex(1))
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
						alternative = 1;
						break;
					}
					done = false;
					if (alternative == 1)
					{
						PushFollowSet(allr);
						block = ParseBlock();
						arif.axpk--;
						blockStream.Add(block.GetValue());
					}
					else
					{
						done = true;
					}
				}
				while (!done);
				token = (IRegion)ParseRule(Target, 94, alls);
				stream94.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				list = Builder.GetNew();
				// List head is an aezz node built from kind 13 and a different table string,
				// followed by the nested block values in parse order.
				list = Builder.apde(Builder.aezz(13, StringTable.GetString(1522990494)), list);
				while (blockStream.HasNext())
				{
					Builder.Set(list, blockStream.Next());
				}
				blockStream.Reset();
				Builder.Set(result, list);
				node.SetValue(result);
				node.SetValue(result);
				break;
			default:
				// No alternative matches the lookahead. The number 141 is passed to LabeledSpan
				// together with Target, so the raised error can be tied to the current input
				// position.
				throw new LabeledSpan(string.Empty, 141, 0, (IIndexProvider)Target);
			}
			// Shared tail for every alternative: consumes any number of kind-98 tokens after the
			// block body, including after a container's closer.
			do
			{
				alternative = 2;
				if (Target.GetIndex(1) == 98)
				{
					alternative = 1;
				}
				done = false;
				if (alternative == 1)
				{
					token = (IRegion)ParseRule(Target, 98, allt);
					stream98.Add(token);
				}
				else
				{
					done = true;
				}
			}
			while (!done);
			// The end marker is read after the trailing kind-98 loop, so the recorded span also
			// covers those tokens.
			node.SetSecondTarget(Target.agwe(-1));
			// The result is released through the builder, then given the span running from the
			// start marker to the end marker.
			node.SetValue(Builder.Release(result));
			Builder.Assign(node.GetValue(), (IRegion)node.GetFirstTarget(), (IRegion)node.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			ReportException(ex);
			RecoverFromError(Target, ex);
			node.SetValue(Builder.Create(Target, (IRegion)node.GetFirstTarget(), Target.agwe(-1), ex));
		}
		// A node is returned on both the success and error paths, so callers always receive a
		// value and a span start.
		return node;
	}

	/// <summary>
	/// Parses a key pair as exactly one token of kind 95 or 100, each wrapped in a new builder
	/// object. Unlike ParseBlock there is no trailing kind-98 loop, so the span ends at that single
	/// token.
	/// </summary>
	private ValueNode2 ParseKeyPair()
	{
		ValueNode2 node = new ValueNode2();
		// Start marker is taken before the token is consumed; it is shared by the success path and
		// the error node.
		node.SetFirstTarget(Target.agwe(1));
		object result = null;
		IRegion token;
		// Slot names follow the token kinds 95 and 100 that the two alternatives consume.
		var stream95 = new TokenSlot(Builder, StringTable.GetString(1522988827));
		var stream100 = new TokenSlot(Builder, StringTable.GetString(1522987368));
		try
		{
			switch (Target.GetIndex(1))
			{
			// For input "95", the token is stored in stream95 and the result holds just that
			// token.
			case 95:
				token = (IRegion)ParseRule(Target, 95, allu);
				stream95.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream95.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 100:
				token = (IRegion)ParseRule(Target, 100, allv);
				stream100.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream100.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			default:
				// Any kind other than 95 or 100 raises LabeledSpan with 143, a different number
				// from ParseBlock's 141.
				throw new LabeledSpan(string.Empty, 143, 0, (IIndexProvider)Target);
			}
			// With only one token consumed, the start and end markers cover the same single token
			// on success.
			node.SetSecondTarget(Target.agwe(-1));
			node.SetValue(Builder.Release(result));
			Builder.Assign(node.GetValue(), (IRegion)node.GetFirstTarget(), (IRegion)node.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			ReportException(ex);
			RecoverFromError(Target, ex);
			node.SetValue(Builder.Create(Target, (IRegion)node.GetFirstTarget(), Target.agwe(-1), ex));
		}
		return node;
	}

	/// <summary>
	/// Parses a single-token term from 17 possible kinds, then consumes any run of kind-98 tokens,
	/// as ParseBlock's tail does. The accepted kinds overlap ParseBlock's but add 106 and 57 and
	/// drop every container opener, so this rule never recurses. Shared kinds use different follow
	/// sets from ParseBlock's.
	/// </summary>
	private ValueSlot3 ParseTerm3()
	{
		ValueSlot3 node = new ValueSlot3();
		// Start marker is captured before consumption, as in the other two rules.
		node.SetFirstTarget(Target.agwe(1));
		object result = null;
		IRegion token;
		int alternative;
		bool done;
		// Slots exist only for the 17 kinds this rule accepts plus kind 98 for the trailing loop.
		var stream20 = new TokenSlot(Builder, StringTable.GetString(1522987930));
		var stream79 = new TokenSlot(Builder, StringTable.GetString(1522987645));
		var stream22 = new TokenSlot(Builder, StringTable.GetString(1522988545));
		var stream43 = new TokenSlot(Builder, StringTable.GetString(1522987766));
		var stream62 = new TokenSlot(Builder, StringTable.GetString(1522987746));
		var stream91 = new TokenSlot(Builder, StringTable.GetString(1522987741));
		var stream86 = new TokenSlot(Builder, StringTable.GetString(1522987670));
		var stream35 = new TokenSlot(Builder, StringTable.GetString(1522987650));
		var stream103 = new TokenSlot(Builder, StringTable.GetString(1522987123));
		var stream38 = new TokenSlot(Builder, StringTable.GetString(1522987796));
		var stream88 = new TokenSlot(Builder, StringTable.GetString(1522986367));
		var stream8 = new TokenSlot(Builder, StringTable.GetString(1522986350));
		var stream28 = new TokenSlot(Builder, StringTable.GetString(1522986309));
		var stream49 = new TokenSlot(Builder, StringTable.GetString(1522987547));
		var stream21 = new TokenSlot(Builder, StringTable.GetString(1522987393));
		var stream106 = new TokenSlot(Builder, StringTable.GetString(1522986101));
		var stream57 = new TokenSlot(Builder, StringTable.GetString(1522986093));
		var stream98 = new TokenSlot(Builder, StringTable.GetString(1522988215));
		try
		{
			switch (Target.GetIndex(1))
			{
			// Each case follows ParseBlock's single-token pattern. For input "20 98", the kind-20
			// token becomes the result and the trailing loop consumes the 98.
			case 20:
				token = (IRegion)ParseRule(Target, 20, allw);
				stream20.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream20.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 79:
				token = (IRegion)ParseRule(Target, 79, allx);
				stream79.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream79.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 22:
				token = (IRegion)ParseRule(Target, 22, ally);
				stream22.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream22.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 43:
				token = (IRegion)ParseRule(Target, 43, allz);
				stream43.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream43.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 62:
				token = (IRegion)ParseRule(Target, 62, alma);
				stream62.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream62.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 91:
				token = (IRegion)ParseRule(Target, 91, almb);
				stream91.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream91.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 86:
				token = (IRegion)ParseRule(Target, 86, AddOperand);
				stream86.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream86.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 35:
				token = (IRegion)ParseRule(Target, 35, almd);
				stream35.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream35.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 103:
				token = (IRegion)ParseRule(Target, 103, alme);
				stream103.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream103.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 38:
				token = (IRegion)ParseRule(Target, 38, EndOperand);
				stream38.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream38.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 88:
				token = (IRegion)ParseRule(Target, 88, almg);
				stream88.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream88.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 8:
				token = (IRegion)ParseRule(Target, 8, GetOperand);
				stream8.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream8.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 28:
				token = (IRegion)ParseRule(Target, 28, almi);
				stream28.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream28.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 49:
				token = (IRegion)ParseRule(Target, 49, KeyOperand);
				stream49.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream49.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 21:
				token = (IRegion)ParseRule(Target, 21, LetOperand);
				stream21.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream21.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			// Kinds 106 and 57 are accepted here but not by ParseBlock's outer switch.
			case 106:
				token = (IRegion)ParseRule(Target, 106, alml);
				stream106.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream106.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			case 57:
				token = (IRegion)ParseRule(Target, 57, almm);
				stream57.Add(token);
				node.SetValue(result);
				new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), node.GetValue());
				result = Builder.GetNew();
				Builder.Set(result, stream57.ckpx());
				node.SetValue(result);
				node.SetValue(result);
				break;
			default:
				// Unmatched lookahead raises LabeledSpan with 144, distinct from the numbers used
				// by the other two rules.
				throw new LabeledSpan(string.Empty, 144, 0, (IIndexProvider)Target);
			}
			// Trailing loop: repeats while the next token is kind 98; a term with no following 98
			// exits after one check.
			do
			{
				alternative = 2;
				if (Target.GetIndex(1) == 98)
				{
					alternative = 1;
				}
				done = false;
				if (alternative == 1)
				{
					token = (IRegion)ParseRule(Target, 98, almn);
					stream98.Add(token);
				}
				else
				{
					done = true;
				}
			}
			while (!done);
			// The end marker is taken after the trailing loop, so the span includes any consumed
			// kind-98 tokens.
			node.SetSecondTarget(Target.agwe(-1));
			node.SetValue(Builder.Release(result));
			Builder.Assign(node.GetValue(), (IRegion)node.GetFirstTarget(), (IRegion)node.GetSecondTarget());
		}
		catch (ImageLoadException ex)
		{
			ReportException(ex);
			RecoverFromError(Target, ex);
			node.SetValue(Builder.Create(Target, (IRegion)node.GetFirstTarget(), Target.agwe(-1), ex));
		}
		return node;
	}
}
