/*
 * Parses CSS selector text into a ComponentSequence, adds problems to a RuleCollection as
 * FileLocation entries, and returns null at the first problem it finds. ParseSelectorText
 * normalizes line endings, tokenizes, and groups the tokens into component values for
 * ParseComponents. ParseComponents walks those values with a small state machine: compoundSelector
 * collects simple selectors written with no gap between them, simpleSelectorSequence chains
 * compounds joined by combinators, and kind holds the combinator for the next link. Attribute
 * blocks go to ParseAttribute, parts after a colon go to ParsePseudo, and each comma closes the
 * current group through CombineGroup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.HtmlCss.Css.Parsing;
using GalnoRas.Viewer;
internal static class SelectorParser
{
	/// <summary>
	/// Empty input returns null without any log entry. Later errors are added to
	/// RuleCollection.Empty, which this method never returns, so the caller sees a failure only as
	/// a null result.
	/// </summary>
	internal static ComponentSequence ParseSelectorText(string value)
	{
		if (TextFlow.IsNullOrEmpty(value))
		{
			return null;
		}
		ValueTokenList tokenizer = SelectorTokenizer.Tokenize(LineEndingNormalizer.NormalizeText(value));
		List<ComponentValueItem> list = new List<ComponentValueItem>();
		// Null component values from ParseComponentValue are skipped; they do not end the loop.
		while (!tokenizer.IsAtEnd())
		{
			ComponentValueItem componentValue = CssParser.ParseComponentValue(tokenizer);
			if (componentValue != null)
			{
				list.Add(componentValue);
			}
		}
		return ParseComponents(list, RuleCollection.Empty);
	}
	internal static ComponentSequence ParseComponents(List<ComponentValueItem> cvs, RuleCollection log)
	{
		// A null log is replaced by RuleCollection.Empty, so the Add calls below need no null
		// check.
		if (log == null)
		{
			log = RuleCollection.Empty;
		}
		if (EnumerableExtensions.IsEmptySequence(cvs))
		{
			log.Add(new FileLocation(null, StringTable.Lookup(678591175)));
			return null;
		}
		// sbl holds the finished comma-separated groups. For "div > p", div fills
		// compoundSelector, the whitespace moves it into simpleSelectorSequence, '>' sets kind to
		// Child, p fills a new compound, and CombineGroup at the end links p with Child.
		ComponentSequence sbl = null;
		ComponentList compoundSelector = null;
		ComponentValueList simpleSelectorSequence = null;
		CssCombinator kind = CssCombinator.Descendant;
		CssTokenStream tokenStream = new CssTokenStream(cvs);
		while (!tokenStream.IsAtEnd())
		{
			ComponentValueItem current = tokenStream.Read();
			// Function blocks are rejected at this level; a function is accepted only after a
			// colon, through ParsePseudo.
			if (current.GetValueType() == ComponentValueType.FunctionBlock)
			{
				log.Add(new FileLocation(current.GetTarget(), string.Format(StringTable.Lookup(678591013), current.GetFunctionBlock())));
				return null;
			}
			if (current.GetValueType() == ComponentValueType.SimpleBlock)
			{
				// Only square-bracket blocks, which are attribute selectors, are accepted; any
				// other block is logged and rejected.
				if (current.GetSimpleBlock().GetStart().GetTokenType() != CssTokenType.OpeningSquareBracketToken || current.GetSimpleBlock().GetEnd().GetTokenType() != CssTokenType.ClosingSquareBracketToken)
				{
					log.Add(new FileLocation(current.GetTarget(), string.Format(StringTable.Lookup(678590895), current.GetSimpleBlock().GetStart().GetTokenType(), current.GetSimpleBlock().GetStart(), current.GetSimpleBlock().GetEnd().GetTokenType(), current.GetSimpleBlock().GetEnd(), current.GetSimpleBlock())));
					return null;
				}
				AttributeSelector attribute = ParseAttribute(current.GetSimpleBlock(), log);
				if (attribute == null)
				{
					return null;
				}
				AddToCompound(ref compoundSelector, attribute);
			}
			else
			{
				IStyleToken current2 = current.GetPreservedToken();
				// Whitespace acts as the descendant combinator only between compounds. Leading
				// whitespace, and whitespace after a compound that is already closed, is skipped.
				// The four branches cover every null combination, and each ends in continue.
				if (current2.GetTokenType() == CssTokenType.WhitespaceToken)
				{
					if (simpleSelectorSequence == null && compoundSelector == null)
					{
						continue;
					}
					if (simpleSelectorSequence == null && compoundSelector != null)
					{
						kind = CssCombinator.Descendant;
						simpleSelectorSequence = new ComponentValueList(compoundSelector);
						compoundSelector = null;
						continue;
					}
					// Closes the compound with the pending combinator, then resets kind to
					// Descendant. For "a > b c", b is linked with Child and c is later linked with
					// Descendant.
					if (simpleSelectorSequence != null && compoundSelector != null)
					{
						simpleSelectorSequence.AddComponent(kind, compoundSelector);
						kind = CssCombinator.Descendant;
						compoundSelector = null;
						continue;
					}
					if (simpleSelectorSequence != null && compoundSelector == null)
					{
						continue;
					}
				}
				if (current2 is DelimiterToken selector1)
				{
					// A '.' must be followed directly by an identifier, which is checked by
					// IdentifierRules and stored as an ElementName.
					if (selector1.GetCharacter() == '.')
					{
						if (tokenStream.IsAtEnd())
						{
							log.Add(new FileLocation(selector1.GetTarget(), StringTable.Lookup(678590798)));
							return null;
						}
						ComponentValueItem componentValue = tokenStream.Read();
						if (componentValue.GetValueType() != ComponentValueType.PreservedToken)
						{
							log.Add(new FileLocation(componentValue.GetTarget(), string.Format(StringTable.Lookup(678590665), componentValue.GetValueType())));
							return null;
						}
						if (componentValue.GetPreservedToken().GetTokenType() != CssTokenType.Ident)
						{
							log.Add(new FileLocation(componentValue.GetTarget(), string.Format(StringTable.Lookup(678590540), componentValue.GetPreservedToken().GetTokenType())));
							return null;
						}
						string className = ((IdentifierNode)componentValue.GetPreservedToken()).GetName();
						FileLocation validationError = IdentifierRules.ValidateIdentifier(className, false);
						if (validationError != null)
						{
							log.Add(new FileLocation(componentValue.GetTarget(), string.Format(StringTable.Lookup(678592454), className, validationError.GetDisplayName())));
							return null;
						}
						ElementName simple = new ElementName(className);
						AddToCompound(ref compoundSelector, simple);
						continue;
					}
					else if (selector1.GetCharacter() == '*')
					{
						// The universal selector adds a default EmptyValue, so "*" on its own
						// still gives a one-item compound.
						AddToCompound(ref compoundSelector, default(EmptyValue));
						continue;
					}
					else if (selector1.GetCharacter() == '>')
					{
						// Whitespace after the combinator is consumed so it cannot also trigger
						// the descendant branch. A combinator with nothing before it returns null
						// without a log entry. When whitespace has already closed the compound, as
						// in "a > b", only kind changes.
						tokenStream.ConsumeWhitespace();
						if (simpleSelectorSequence == null && compoundSelector == null)
						{
							return null;
						}
						if (simpleSelectorSequence == null && compoundSelector != null)
						{
							kind = CssCombinator.Child;
							simpleSelectorSequence = new ComponentValueList(compoundSelector);
							compoundSelector = null;
						}
						else if (simpleSelectorSequence != null && compoundSelector != null)
						{
							simpleSelectorSequence.AddComponent(kind, compoundSelector);
							kind = CssCombinator.Child;
							compoundSelector = null;
						}
						else if (simpleSelectorSequence != null && compoundSelector == null)
						{
							kind = CssCombinator.Child;
						}
						continue;
					}
					else if (selector1.GetCharacter() == '+')
					{
						// Handled the same way as '>', but the combinator is NextSibling.
						tokenStream.ConsumeWhitespace();
						if (simpleSelectorSequence == null && compoundSelector == null)
						{
							return null;
						}
						if (simpleSelectorSequence == null && compoundSelector != null)
						{
							kind = CssCombinator.NextSibling;
							simpleSelectorSequence = new ComponentValueList(compoundSelector);
							compoundSelector = null;
						}
						else if (simpleSelectorSequence != null && compoundSelector != null)
						{
							simpleSelectorSequence.AddComponent(kind, compoundSelector);
							kind = CssCombinator.NextSibling;
							compoundSelector = null;
						}
						else if (simpleSelectorSequence != null && compoundSelector == null)
						{
							kind = CssCombinator.NextSibling;
						}
						continue;
					}
					else if (selector1.GetCharacter() == '~')
					{
						// Handled the same way as '>', but the combinator is GeneralSibling.
						tokenStream.ConsumeWhitespace();
						if (simpleSelectorSequence == null && compoundSelector == null)
						{
							return null;
						}
						if (simpleSelectorSequence == null && compoundSelector != null)
						{
							kind = CssCombinator.GeneralSibling;
							simpleSelectorSequence = new ComponentValueList(compoundSelector);
							compoundSelector = null;
						}
						else if (simpleSelectorSequence != null && compoundSelector != null)
						{
							simpleSelectorSequence.AddComponent(kind, compoundSelector);
							kind = CssCombinator.GeneralSibling;
							compoundSelector = null;
						}
						else if (simpleSelectorSequence != null && compoundSelector == null)
						{
							kind = CssCombinator.GeneralSibling;
						}
						continue;
					}
					else if (selector1.GetCharacter() == '#' && tokenStream.IsAtEnd())
					{
						log.Add(new FileLocation(selector1.GetTarget(), StringTable.Lookup(678592142)));
						return null;
					}
					throw new NotImplementedException(StringTable.Lookup(678592013) + selector1.GetCharacter() + StringTable.Lookup(678592102));
				}
				// A hash token becomes a CssIdentifier and a bare identifier becomes a NamedToken;
				// each is appended to the current compound.
				if (current2 is HashValueToken selector)
				{
					CssIdentifier simple2 = new CssIdentifier(selector.GetName());
					AddToCompound(ref compoundSelector, simple2);
				}
				else if (current2 is IdentifierNode selector2)
				{
					NamedToken simple3 = new NamedToken(selector2.GetName());
					AddToCompound(ref compoundSelector, simple3);
				}
				else if (current2.GetTokenType() == CssTokenType.ColonToken)
				{
					// A result that is a ComponentValueBase is added like any other simple
					// selector. Any other result is treated as a PositionKind and added wrapped in
					// a Nullable, and the compound is created first if it does not exist yet.
					IOwned simpleSelector = ParsePseudo(tokenStream, log);
					if (simpleSelector == null)
					{
						return null;
					}
					if (simpleSelector is ComponentValueBase valueBase)
					{
						AddToCompound(ref compoundSelector, valueBase);
					}
					else
					{
						if (compoundSelector == null)
						{
							compoundSelector = new ComponentList();
						}
						compoundSelector.Add(new Nullable<PositionKind>((PositionKind)simpleSelector));
					}
				}
				else if (current2.GetTokenType() == CssTokenType.CommaToken)
				{
					// A comma closes the current group into sbl and resets all per-group state, so
					// each comma-separated selector starts with no compound and with Descendant as
					// its default combinator.
					sbl = CombineGroup(sbl, simpleSelectorSequence, compoundSelector, kind);
					tokenStream.ConsumeWhitespace();
					simpleSelectorSequence = null;
					compoundSelector = null;
					kind = CssCombinator.Descendant;
				}
			}
		}
		// Flushes the last group. If the input held only whitespace, every piece of state is still
		// null and the result is null.
		return CombineGroup(sbl, simpleSelectorSequence, compoundSelector, kind);
	}
	/// <summary>
	/// Folds one finished group into the sequence. If no sequence exists yet, one is built from the
	/// group; otherwise the group is added through PrependComponent. The four null combinations are
	/// exhaustive, so neither closing throw is reached.
	/// </summary>
	private static ComponentSequence CombineGroup(ComponentSequence selector, ComponentValueList sss, ComponentList cmpsel, CssCombinator kind)
	{
		if (selector == null)
		{
			if (cmpsel == null && sss == null)
			{
				return null;
			}
			if (cmpsel == null && sss != null)
			{
				return new ComponentSequence(new IOwned[] { sss });
			}
			if (cmpsel != null && sss == null)
			{
				return new ComponentSequence(new IOwned[] { new ComponentValueList(cmpsel) });
			}
			if (cmpsel != null && sss != null)
			{
				// The pending compound is linked with the last combinator before the group is
				// wrapped. For "a > b", sss holds a and cmpsel holds b, and they are joined here
				// by Child.
				sss.AddComponent(kind, cmpsel);
				return new ComponentSequence(new IOwned[] { sss });
			}
			throw new Exception(StringTable.Lookup(678592074));
		}
		if (cmpsel == null && sss == null)
		{
			return selector;
		}
		if (cmpsel == null && sss != null)
		{
			selector.PrependComponent(sss);
			return selector;
		}
		if (cmpsel != null && sss == null)
		{
			selector.PrependComponent(cmpsel);
			return selector;
		}
		if (cmpsel != null && sss != null)
		{
			sss.AddComponent(kind, cmpsel);
			selector.PrependComponent(sss);
			return selector;
		}
		throw new Exception(StringTable.Lookup(678592074));
	}
	/// <summary>
	/// Creates the compound on its first simple selector, so a null compound means nothing has been
	/// collected since the last combinator, whitespace break or comma.
	/// </summary>
	private static void AddToCompound(ref ComponentList target, ISignable value)
	{
		if (target == null)
		{
			target = new ComponentList(value);
		}
		else
		{
			target.Add(value);
		}
	}
	/// <summary>
	/// Reads one [...] block token by token. The first identifier is the attribute name, any later
	/// identifier or string becomes the value (the last one wins), and an operator token sets the
	/// match kind. For [lang|=en] the name is lang, DashMatchToken gives ValueIsOrPrefix and the
	/// value is en. With only a name, match stays AttributeNameIsSet and the value stays null.
	/// </summary>
	private static AttributeSelector ParseAttribute(RangeChain a, RuleCollection log)
	{
		string attributeName = null;
		string attributeValue = null;
		AttributeMatchKind match = AttributeMatchKind.AttributeNameIsSet;
		CssTokenStream cves = new CssTokenStream(a);
		while (!cves.IsAtEnd())
		{
			ComponentValueItem cv = cves.Read();
			if (cv.GetValueType() != ComponentValueType.PreservedToken)
			{
				log.Add(new FileLocation(cv.GetTarget(), string.Format(StringTable.Lookup(678591887), cv.GetValueType())));
				return null;
			}
			IStyleToken token = cv.GetPreservedToken();
			if (token.GetTokenType() == CssTokenType.Ident)
			{
				string value = ((IdentifierNode)token).GetName();
				if (attributeName == null)
				{
					attributeName = value;
				}
				else
				{
					attributeValue = value;
				}
			}
			else if (token.GetTokenType() == CssTokenType.StringToken)
			{
				attributeValue = ((QuotedStringToken)token).GetName();
			}
			else if (token is DelimiterToken delimiter)
			{
				// '=' is the only delimiter accepted; the other operators are recognised below by
				// their own match token types.
				if (delimiter.GetCharacter() == '=')
				{
					match = AttributeMatchKind.AttributeAndValue;
				}
				else
				{
					log.Add(new FileLocation(delimiter.GetTarget(), string.Format(StringTable.Lookup(678591793), delimiter.GetCharacter(), a)));
					return null;
				}
			}
			else if (token.GetTokenType() == CssTokenType.IncludeMatchToken)
			{
				match = AttributeMatchKind.OneValueInList;
			}
			else if (token.GetTokenType() == CssTokenType.PrefixMatchToken)
			{
				match = AttributeMatchKind.ValueStart;
			}
			else if (token.GetTokenType() == CssTokenType.DashMatchToken)
			{
				match = AttributeMatchKind.ValueIsOrPrefix;
			}
			else if (token.GetTokenType() == CssTokenType.SubstringMatchToken)
			{
				match = AttributeMatchKind.ValueSubstring;
			}
			else if (token.GetTokenType() == CssTokenType.SuffixMatchToken)
			{
				match = AttributeMatchKind.ValueEnd;
			}
			else if (token.GetTokenType() != CssTokenType.WhitespaceToken)
			{
				log.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678591651), token.GetTokenType(), a)));
				return null;
			}
		}
		return new AttributeSelector(attributeName, attributeValue, match);
	}
	/// <summary>
	/// Expects the stream to be positioned on the colon and reads what follows it. A function whose
	/// name StyleValue.IsKnownName accepts must have a numeric argument; any other function becomes
	/// a StringKey of its text. A second colon must be followed by an identifier for PositionKind.
	/// After a single colon, the identifier is tried as a pseudo-class, then as a PositionKind, and
	/// is otherwise kept as a StringKey.
	/// </summary>
	private static IOwned ParsePseudo(CssTokenStream tokens, RuleCollection log)
	{
		if (tokens.Current().GetPreservedToken().GetTokenType() != CssTokenType.ColonToken)
		{
			throw new ArgumentException(StringTable.Lookup(678591685), StringTable.Lookup(678591514));
		}
		if (tokens.IsAtEnd())
		{
			log.Add(new FileLocation(tokens.Current().GetPreservedToken().GetTarget(), StringTable.Lookup(678591511)));
			return null;
		}
		ComponentValueItem componentValue = tokens.Read();
		if (componentValue.GetValueType() == ComponentValueType.SimpleBlock)
		{
			log.Add(new FileLocation(componentValue.GetTarget(), string.Format(StringTable.Lookup(678589437), componentValue)));
			return null;
		}
		if (componentValue.GetValueType() == ComponentValueType.FunctionBlock)
		{
			string functionName = componentValue.GetFunctionBlock().GetNameToken().GetName();
			if (StyleValue.IsKnownName(functionName))
			{
				UnitValue2? requestedParameter = NumericParsing.ParseNumber(componentValue.GetFunctionBlock().GetArguments(), log);
				if (!requestedParameter.HasValue)
				{
					log.Add(new FileLocation(componentValue.GetFunctionBlock().GetTarget(), string.Format(StringTable.Lookup(678589287), functionName, componentValue.GetFunctionBlock())));
					return null;
				}
				return StyleValue.Create(functionName, requestedParameter.Value);
			}
			return new StringKey(componentValue.GetFunctionBlock().ToString());
		}
		if (componentValue.GetPreservedToken().GetTokenType() == CssTokenType.ColonToken)
		{
			if (tokens.IsAtEnd())
			{
				log.Add(new FileLocation(componentValue.GetPreservedToken().GetTarget(), StringTable.Lookup(678589125)));
				return null;
			}
			ComponentValueItem componentValue2 = tokens.Read();
			if (componentValue2.GetValueType() != ComponentValueType.PreservedToken)
			{
				log.Add(new FileLocation(componentValue2.GetTarget(), string.Format(StringTable.Lookup(678588841), componentValue2.GetValueType(), componentValue2)));
				return null;
			}
			if (componentValue2.GetPreservedToken().GetTokenType() != CssTokenType.Ident)
			{
				log.Add(new FileLocation(componentValue2.GetTarget(), string.Format(StringTable.Lookup(678588718), componentValue2.GetPreservedToken().GetTokenType(), componentValue2.GetPreservedToken())));
				return null;
			}
			// An unrecognised name gives a null nullable, which boxes to null, so the caller stops
			// without a log entry.
			return (IOwned)PositionKind.TryParse(((IdentifierNode)componentValue2.GetPreservedToken()).GetName());
		}
		if (componentValue.GetPreservedToken().GetTokenType() != CssTokenType.Ident)
		{
			log.Add(new FileLocation(componentValue.GetTarget(), string.Format(StringTable.Lookup(678588547), componentValue.GetPreservedToken().GetTokenType(), componentValue.GetPreservedToken())));
			return null;
		}
		string ident = ((IdentifierNode)componentValue.GetPreservedToken()).GetName();
		PseudoClassSelector pseudoClass = PseudoClassSelector.FromName(ident);
		if (pseudoClass != null)
		{
			return pseudoClass;
		}
		// Names that are not pseudo-classes are tried as positions, and anything still unknown is
		// kept as a StringKey instead of being rejected.
		PositionKind? position = PositionKind.TryParse(ident);
		if (position.HasValue)
		{
			return position.Value;
		}
		return new StringKey(ident);
	}
}
