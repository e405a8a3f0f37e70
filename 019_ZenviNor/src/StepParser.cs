/*
 * Recursive-descent parser that turns a token stream into a tree of header entries and entity
 * instances. The constructor primes the single shared enumerator and consumes an opening keyword;
 * ParseFile then reads the header section, the data section and a closing keyword. Each get method
 * starts on its first token and leaves the enumerator just past what it consumed, so calls chain
 * without re-reading. Any mismatch or early end goes through bad, which throws StepReadException
 * with a position.
 */
using System.Collections.Generic;

internal sealed class StepParser
{
	private readonly IEnumerator<IndexRange2> iterator;

	/// <summary>
	/// Set once MoveNext fails; Current is then no longer meaningful, so expectRead checks this
	/// first.
	/// </summary>
	private bool pastEnd;

	public StepParser(IEnumerable<IndexRange2> tokens)
	{
		iterator = tokens.GetEnumerator();
		// Primes the enumerator so a current token exists before the first check.
		next();
		expectKeyword(ResourceStrings2.GetString(-923465207));
	}

	private void next()
	{
		pastEnd = !iterator.MoveNext();
	}

	private IndexRange2 getToken()
	{
		IndexRange2 current = iterator.Current;
		IndexRange2 result = current;
		return result;
	}

	internal CompositeKey2 ParseFile()
	{
		ShapeCollectionKey header = ParseHeader();
		ShapeGroup2 data = getData();
		CompositeKey2 result = new CompositeKey2(header, data);
		expectKeyword(ResourceStrings2.GetString(-923464730));
		return result;
	}

	internal ShapeCollectionKey ParseHeader()
	{
		expectRead();
		int beginLine = getToken().GetStart();
		int beginColumn = getToken().GetEnd();
		expectKeyword(ResourceStrings2.GetString(-923320277));
		List<SourceKey> list = new List<SourceKey>();
		expectRead();
		// Header entries are read while the token is a keyword other than the section terminator;
		// the same terminator keyword also closes the data section.
		while (getToken().CreateHandle() == StepTokenKind.Keyword && ((KeywordToken)getToken()).GetText() != ResourceStrings2.GetString(-923320121))
		{
			SourceKey generalPurpose = getGeneralPurpose();
			list.Add(generalPurpose);
			expectRead();
		}
		expectKeyword(ResourceStrings2.GetString(-923320121));
		return new ShapeCollectionKey(beginLine, beginColumn, list);
	}

	/// <summary>
	/// One header entry: a keyword, its parenthesised argument list and a semicolon.
	/// </summary>
	private SourceKey getGeneralPurpose()
	{
		expectToken(StepTokenKind.Keyword);
		string keyword = ((KeywordToken)getToken()).GetText();
		next();
		Node3 arguments = getList();
		skipToken(StepTokenKind.Semicolon);
		return new SourceKey(keyword, arguments);
	}

	/// <summary>
	/// Scalar tokens are wrapped and consumed here; lists and typed parameters consume their own
	/// tokens through getList and getTypedParameter, so those cases skip next().
	/// </summary>
	private EqualityHelper getDataInstance()
	{
		expectRead();
		EqualityHelper result;
		switch (getToken().CreateHandle())
		{
		case StepTokenKind.Integer:
			result = new IndexedElementKey((IntegerValue)getToken());
			next();
			break;
		case StepTokenKind.Real:
			result = new RasterizationSettings((RasterizationQuality)getToken());
			next();
			break;
		case StepTokenKind.String:
			result = new NameReference((EncodedString)getToken());
			next();
			break;
		case StepTokenKind.Asterisk:
			result = new ItemSequence((WildcardSelector)getToken());
			next();
			break;
		case StepTokenKind.Omitted:
			result = new SingleValueSet((OmittedSegment)getToken());
			next();
			break;
		case StepTokenKind.Enumeration:
			result = new EnumerationParameter((ResourceKey2)getToken());
			next();
			break;
		case StepTokenKind.LeftParen:
			result = getList();
			break;
		case StepTokenKind.Keyword:
			result = getTypedParameter();
			break;
		case StepTokenKind.EntityInstance:
			result = new PositionedItem2((IndexedItem2)getToken());
			next();
			break;
		default:
			bad(string.Format(ResourceStrings2.GetString(-923427141), getToken().CreateHandle()));
			result = null;
			break;
		}
		return result;
	}

	/// <summary>
	/// flag2 alternates between expecting a value and expecting a comma or closing parenthesis. For
	/// (1,2): value 1, comma, value 2, then ) ends the loop. () ends on the first pass, and a
	/// trailing comma as in (1,) is accepted because the token after the comma is checked for )
	/// before a value is read.
	/// </summary>
	private Node3 getList()
	{
		expectRead();
		int beginLine = getToken().GetStart();
		int beginColumn = getToken().GetEnd();
		skipToken(StepTokenKind.LeftParen);
		List<EqualityHelper> list = new List<EqualityHelper>();
		bool flag = true;
		bool flag2 = true;
		while (flag)
		{
			expectRead();
			if (flag2 || list.Count == 0)
			{
				if (getToken().CreateHandle() == StepTokenKind.RightParen)
				{
					flag = false;
					next();
				}
				else
				{
					list.Add(getDataInstance());
				}
			}
			else
			{
				switch (getToken().CreateHandle())
				{
				case StepTokenKind.RightParen:
					flag = false;
					next();
					break;
				case StepTokenKind.Comma:
					next();
					break;
				default:
					bad(string.Format(ResourceStrings2.GetString(-923427225), getToken().CreateHandle()));
					break;
				}
			}
			flag2 = !flag2;
		}
		return new Node3(beginLine, beginColumn, list);
	}

	/// <summary>
	/// Data section: an opening keyword, then entity instances while the current token is one, then
	/// the shared terminator.
	/// </summary>
	private ShapeGroup2 getData()
	{
		expectRead();
		int beginLine = getToken().GetStart();
		int beginColumn = getToken().GetEnd();
		expectKeyword(ResourceStrings2.GetString(-923465139));
		List<GroupKey> list = new List<GroupKey>();
		expectRead();
		while (getToken().CreateHandle() == StepTokenKind.EntityInstance)
		{
			GroupKey entityInstanceList = getEntityInstanceList();
			list.Add(entityInstanceList);
			expectRead();
		}
		expectKeyword(ResourceStrings2.GetString(-923320121));
		return new ShapeGroup2(beginLine, beginColumn, list);
	}

	/// <summary>
	/// Parses an entity instance name, an equals sign, then either a parenthesised sequence of
	/// typed parameters or a single typed parameter, and a closing semicolon; the position comes
	/// from the name token.
	/// </summary>
	private GroupKey getEntityInstanceList()
	{
		int beginLine = getToken().GetStart();
		int beginColumn = getToken().GetEnd();
		expectToken(StepTokenKind.EntityInstance);
		IndexedItem2 entityInstanceName = (IndexedItem2)getToken();
		next();
		skipToken(StepTokenKind.Equals);
		expectRead();
		InstanceValue parameterList = null;
		switch (getToken().CreateHandle())
		{
		case StepTokenKind.LeftParen:
			parameterList = getComplex();
			break;
		case StepTokenKind.Keyword:
			parameterList = getTypedParameter();
			break;
		default:
			bad(string.Format(ResourceStrings2.GetString(-923427245), getToken().CreateHandle()));
			break;
		}
		skipToken(StepTokenKind.Semicolon);
		return new GroupKey(entityInstanceName, parameterList);
	}

	private HandleObject getTypedParameter()
	{
		expectToken(StepTokenKind.Keyword);
		KeywordToken typeName = (KeywordToken)getToken();
		next();
		Node3 parameters = getList();
		return new HandleObject(typeName, parameters);
	}

	/// <summary>
	/// At least one typed parameter is required after the opening parenthesis; more are read until
	/// the closing one.
	/// </summary>
	private ItemSet3 getComplex()
	{
		List<HandleObject> list = new List<HandleObject>();
		bool flag = true;
		int beginLine = getToken().GetStart();
		int beginColumn = getToken().GetEnd();
		skipToken(StepTokenKind.LeftParen);
		list.Add(getTypedParameter());
		while (flag)
		{
			expectRead();
			switch (getToken().CreateHandle())
			{
			case StepTokenKind.RightParen:
				skipToken(StepTokenKind.RightParen);
				flag = false;
				break;
			case StepTokenKind.Keyword:
				list.Add(getTypedParameter());
				break;
			default:
				bad(string.Format(ResourceStrings2.GetString(-923427269), getToken().CreateHandle()));
				break;
			}
		}
		return new ItemSet3(beginLine, beginColumn, list);
	}

	/// <summary>
	/// Consumes the keyword and the semicolon after it, so every expected keyword must be followed
	/// by a semicolon.
	/// </summary>
	private void expectKeyword(string expecting)
	{
		expectToken(StepTokenKind.Keyword);
		if (((KeywordToken)getToken()).GetText() != expecting)
		{
			bad(ResourceStrings2.GetString(-923426825) + expecting + ResourceStrings2.GetString(-923426866) + ((KeywordToken)getToken()).GetText() + ResourceStrings2.GetString(-923333390));
		}
		next();
		skipToken(StepTokenKind.Semicolon);
	}

	/// <summary>
	/// Checks the kind, then advances.
	/// </summary>
	private void skipToken(StepTokenKind token)
	{
		expectToken(token);
		next();
	}

	private void expectToken(StepTokenKind token)
	{
		expectRead();
		if (getToken().CreateHandle() != token)
		{
			bad(string.Format(ResourceStrings2.GetString(-923426854), token, getToken().CreateHandle()));
		}
	}

	/// <summary>
	/// At the end there is no current token, so the position is reported as 0, 0.
	/// </summary>
	private void expectRead()
	{
		if (pastEnd)
		{
			bad(ResourceStrings2.GetString(-923426929), 0, 0);
		}
	}

	/// <summary>
	/// Always throws; missing positions come from the current token's start and end, so statements
	/// after a bad call never run.
	/// </summary>
	private void bad(string what, int? f1 = null, int? f2 = null)
	{
		if (!f1.HasValue)
		{
			f1 = getToken().GetStart();
		}
		if (!f2.HasValue)
		{
			f2 = getToken().GetEnd();
		}
		throw new ZenviNor.FileFormats.Stp.Reader.StepReadException(what, f1.GetValueOrDefault(), f2.GetValueOrDefault());
	}
}
