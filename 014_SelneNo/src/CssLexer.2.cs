internal sealed partial class CssLexer {

	/// <summary>
	/// Matcher behind identifierScanner, which ScanReservedWord uses.
	/// </summary>
	protected sealed class SelectorMatcher : TableMatcher
	{
		public SelectorMatcher(LexerHost given_parser)
		{
			pbw = given_parser;
			pbu = 10;
			pbn = IdentifierTable;
			pbo = IdentifierSet;
			pbp = FirstCharSet;
			pbq = NameCharSet;
			pbr = EscapeSet;
			pbs = SpecialSet;
			pbt = TokenNameTrie;
		}
	}

	/// <summary>
	/// Matcher behind stringScanner, which drives ScanNextToken and calls back into ClassifyChar.
	/// </summary>
	protected sealed class AtRuleMatcher : TableMatcher
	{
		public AtRuleMatcher(LexerHost given_parser)
		{
			pbw = given_parser;
			pbu = 154;
			pbn = StringFirstSet;
			pbo = StringSecondSet;
			pbp = StringThirdSet;
			pbq = StringFourthSet;
			pbr = StringFifthSet;
			pbs = StringSixthSet;
			pbt = StringTrie;
		}
	}

	/// <summary>
	/// Matcher behind numberScanner, which ScanNumber uses.
	/// </summary>
	protected sealed class PropertyMatcher : TableMatcher
	{
		public PropertyMatcher(LexerHost given_parser)
		{
			pbw = given_parser;
			pbu = 44;
			pbn = NumberFirst;
			pbo = NumberSet;
			pbp = NumberRangeSet;
			pbq = NumberRangeTwo;
			pbr = DigitSet;
			pbs = DigitEnd;
			pbt = DigitTrie;
		}
	}

	private sealed partial class LexerCheckpoint
	{
		/// <summary>
		/// Captures niy() from the source together with a copy of the state, so later scanning
		/// cannot change what was saved.
		/// </summary>
		public LexerCheckpoint(SourceInput given_token, LexerState given_state)
		{
			source = given_token;
			startPosition = ((CharStream)given_token).niy();
			savedState = new LexerState(given_state);
		}
	}

	public sealed partial class LexerState
	{
		/// <summary>
		/// Fresh state: outside any block, parentheses or string.
		/// </summary>
		public LexerState()
		{
			braceDepth = 0;
			parenDepth = 0;
			inDoubleQuote = false;
			inSingleQuote = false;
		}

		/// <summary>
		/// Copy used for the snapshots stored in tokens and checkpoints.
		/// </summary>
		public LexerState(LexerState given_state)
		{
			braceDepth = given_state.braceDepth;
			parenDepth = given_state.parenDepth;
			inDoubleQuote = given_state.inDoubleQuote;
			inSingleQuote = given_state.inSingleQuote;
		}

		/// <summary>
		/// Equal only for another LexerState whose four fields all match.
		/// </summary>
		public override bool Equals(object obj)
		{
			LexerState other = obj as LexerState;
			if (other == null) return false;
			if (braceDepth != other.braceDepth) return false;
			if (parenDepth != other.parenDepth) return false;
			if (inDoubleQuote != other.inDoubleQuote) return false;
			return inSingleQuote == other.inSingleQuote;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = braceDepth.GetHashCode();
				hash = hash * 31 + parenDepth.GetHashCode();
				hash = hash * 31 + inDoubleQuote.GetHashCode();
				hash = hash * 31 + inSingleQuote.GetHashCode();
				return hash;
			}
		}

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(StringTable.mxj(-726340633));
			sb.Append(braceDepth).Append(StringTable.mxj(-726340642)).Append(parenDepth).Append(StringTable.mxj(-726340661)).Append(inSingleQuote ? StringTable.mxj(-726357501) : StringTable.mxj(-726357493)).Append(StringTable.mxj(-726340672)).Append(inDoubleQuote ? StringTable.mxj(-726357501) : StringTable.mxj(-726357493));
			return sb.ToString();
		}
	}
}
