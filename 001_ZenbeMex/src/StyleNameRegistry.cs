/*
 * Static two-way lookup between StyleIdentifier values and style names, split into a paragraph
 * table, a character table and an ordered list of the character identifiers. The static
 * constructor fills all three once, before first use, by calling Register for each built-in
 * identifier with a name taken from StringTable. FindStyleIdentifier maps the text of a
 * single-item merge result to an identifier, GetStyleName maps an identifier back to its name,
 * IsStyleOfType reports which table holds an identifier, and GetCharacterStyleIds copies the
 * character list. No shown code adds entries after construction.
 */
using ZenbeMex;

internal static class StyleNameRegistry
{
	/// <summary>
	/// Identifier-name pairs for paragraph styles, read by FindId, FindName and ContainsId. Both
	/// lookups search it before characterStyles, so an identifier or name present in both tables
	/// resolves here.
	/// </summary>
	private static readonly SymbolTable paragraphStyles;

	/// <summary>
	/// Same use as paragraphStyles but for character styles, searched second in every lookup.
	/// </summary>
	private static readonly SymbolTable characterStyles;

	/// <summary>
	/// Character identifiers in registration order, kept apart from characterStyles so
	/// GetCharacterStyleIds can return them in that order.
	/// </summary>
	private static readonly IndexList characterStyleIds;

	/// <summary>
	/// Runs once before the first member access. The three collections are created before the first
	/// Register call because Register writes into them.
	/// </summary>
	static StyleNameRegistry()
	{
		paragraphStyles = new SymbolTable(false);
		characterStyles = new SymbolTable(false);
		characterStyleIds = new IndexList();
		// Paragraph styles: each call adds one identifier-name pair to paragraphStyles only. Their
		// order affects no shown lookup, because paragraph identifiers are not kept in a list.
		Register(StyleIdentifier.BalloonText, StringTable.GetString(1247615176), isCharacterStyle: false);
		Register(StyleIdentifier.BodyText, StringTable.GetString(1247615165), isCharacterStyle: false);
		Register(StyleIdentifier.BodyText2, StringTable.GetString(1247615149), isCharacterStyle: false);
		Register(StyleIdentifier.BodyText3, StringTable.GetString(1247615132), isCharacterStyle: false);
		Register(StyleIdentifier.BodyText1I, StringTable.GetString(1247615107), isCharacterStyle: false);
		Register(StyleIdentifier.BodyText1I2, StringTable.GetString(1247615086), isCharacterStyle: false);
		Register(StyleIdentifier.BodyTextInd, StringTable.GetString(1247615048), isCharacterStyle: false);
		Register(StyleIdentifier.BodyTextInd2, StringTable.GetString(1247615025), isCharacterStyle: false);
		Register(StyleIdentifier.BodyTextInd3, StringTable.GetString(1247615001), isCharacterStyle: false);
		Register(StyleIdentifier.Closing, StringTable.GetString(1247614977), isCharacterStyle: false);
		Register(StyleIdentifier.CommentSubject, StringTable.GetString(1247617011), isCharacterStyle: false);
		Register(StyleIdentifier.CommentText, StringTable.GetString(1247616997), isCharacterStyle: false);
		Register(StyleIdentifier.Date, StringTable.GetString(1246925201), isCharacterStyle: false);
		Register(StyleIdentifier.DocumentMap, StringTable.GetString(1247616970), isCharacterStyle: false);
		Register(StyleIdentifier.EmailSignature, StringTable.GetString(1247616959), isCharacterStyle: false);
		Register(StyleIdentifier.EndnoteText, StringTable.GetString(1247616929), isCharacterStyle: false);
		Register(StyleIdentifier.Footer, StringTable.GetString(1246944174), isCharacterStyle: false);
		Register(StyleIdentifier.FootnoteText, StringTable.GetString(1247616918), isCharacterStyle: false);
		Register(StyleIdentifier.Header, StringTable.GetString(1246944153), isCharacterStyle: false);
		Register(StyleIdentifier.Heading1, StringTable.GetString(1247616890), isCharacterStyle: false);
		Register(StyleIdentifier.Heading2, StringTable.GetString(1247616875), isCharacterStyle: false);
		Register(StyleIdentifier.Heading3, StringTable.GetString(1247616868), isCharacterStyle: false);
		Register(StyleIdentifier.Heading4, StringTable.GetString(1247616853), isCharacterStyle: false);
		Register(StyleIdentifier.Heading5, StringTable.GetString(1247616838), isCharacterStyle: false);
		Register(StyleIdentifier.Heading6, StringTable.GetString(1247616823), isCharacterStyle: false);
		Register(StyleIdentifier.Heading7, StringTable.GetString(1247616800), isCharacterStyle: false);
		Register(StyleIdentifier.Heading8, StringTable.GetString(1247616785), isCharacterStyle: false);
		Register(StyleIdentifier.Heading9, StringTable.GetString(1247616770), isCharacterStyle: false);
		Register(StyleIdentifier.HtmlAddress, StringTable.GetString(1247616755), isCharacterStyle: false);
		Register(StyleIdentifier.HtmlPreformatted, StringTable.GetString(1247616736), isCharacterStyle: false);
		Register(StyleIdentifier.IntenseQuote, StringTable.GetString(1247616712), isCharacterStyle: false);
		Register(StyleIdentifier.Macro, StringTable.GetString(1247655561), isCharacterStyle: false);
		Register(StyleIdentifier.MessageHeader, StringTable.GetString(1247616700), isCharacterStyle: false);
		Register(StyleIdentifier.NoteHeading, StringTable.GetString(1247616679), isCharacterStyle: false);
		Register(StyleIdentifier.PlainText, StringTable.GetString(1247616660), isCharacterStyle: false);
		Register(StyleIdentifier.Quote, StringTable.GetString(1247616635), isCharacterStyle: false);
		Register(StyleIdentifier.Salutation, StringTable.GetString(1247616631), isCharacterStyle: false);
		Register(StyleIdentifier.Signature, StringTable.GetString(1247616614), isCharacterStyle: false);
		Register(StyleIdentifier.Subtitle, StringTable.GetString(1247616598), isCharacterStyle: false);
		Register(StyleIdentifier.Title, StringTable.GetString(1247037779), isCharacterStyle: false);
		Register(StyleIdentifier.Bibliography, StringTable.GetString(1247649964), isCharacterStyle: false);
		Register(StyleIdentifier.BlockText, StringTable.GetString(1247616583), isCharacterStyle: false);
		Register(StyleIdentifier.Caption, StringTable.GetString(1247618107), isCharacterStyle: false);
		Register(StyleIdentifier.EnvelopeAddress, StringTable.GetString(1247616566), isCharacterStyle: false);
		Register(StyleIdentifier.EnvelopeReturn, StringTable.GetString(1247616543), isCharacterStyle: false);
		Register(StyleIdentifier.Index1, StringTable.GetString(1247616513), isCharacterStyle: false);
		Register(StyleIdentifier.Index2, StringTable.GetString(1247616508), isCharacterStyle: false);
		Register(StyleIdentifier.Index3, StringTable.GetString(1247616495), isCharacterStyle: false);
		Register(StyleIdentifier.Index4, StringTable.GetString(1247616474), isCharacterStyle: false);
		Register(StyleIdentifier.Index5, StringTable.GetString(1247616469), isCharacterStyle: false);
		Register(StyleIdentifier.Index6, StringTable.GetString(1247616448), isCharacterStyle: false);
		Register(StyleIdentifier.Index7, StringTable.GetString(1247616435), isCharacterStyle: false);
		Register(StyleIdentifier.Index8, StringTable.GetString(1247616430), isCharacterStyle: false);
		Register(StyleIdentifier.Index9, StringTable.GetString(1247616409), isCharacterStyle: false);
		Register(StyleIdentifier.IndexHeading, StringTable.GetString(1247616404), isCharacterStyle: false);
		Register(StyleIdentifier.List, StringTable.GetString(1247038764), isCharacterStyle: false);
		Register(StyleIdentifier.List2, StringTable.GetString(1247616376), isCharacterStyle: false);
		Register(StyleIdentifier.List3, StringTable.GetString(1247616372), isCharacterStyle: false);
		Register(StyleIdentifier.List4, StringTable.GetString(1247616352), isCharacterStyle: false);
		Register(StyleIdentifier.List5, StringTable.GetString(1247616348), isCharacterStyle: false);
		Register(StyleIdentifier.ListBullet, StringTable.GetString(1247616328), isCharacterStyle: false);
		Register(StyleIdentifier.ListBullet2, StringTable.GetString(1247616318), isCharacterStyle: false);
		Register(StyleIdentifier.ListBullet3, StringTable.GetString(1247616291), isCharacterStyle: false);
		Register(StyleIdentifier.ListBullet4, StringTable.GetString(1247616272), isCharacterStyle: false);
		Register(StyleIdentifier.ListBullet5, StringTable.GetString(1247616261), isCharacterStyle: false);
		Register(StyleIdentifier.ListContinue, StringTable.GetString(1247616234), isCharacterStyle: false);
		Register(StyleIdentifier.ListContinue2, StringTable.GetString(1247616222), isCharacterStyle: false);
		Register(StyleIdentifier.ListContinue3, StringTable.GetString(1247616193), isCharacterStyle: false);
		Register(StyleIdentifier.ListContinue4, StringTable.GetString(1247616180), isCharacterStyle: false);
		Register(StyleIdentifier.ListContinue5, StringTable.GetString(1247616159), isCharacterStyle: false);
		Register(StyleIdentifier.ListNumber, StringTable.GetString(1247616130), isCharacterStyle: false);
		Register(StyleIdentifier.ListNumber2, StringTable.GetString(1247616112), isCharacterStyle: false);
		Register(StyleIdentifier.ListNumber3, StringTable.GetString(1247616101), isCharacterStyle: false);
		Register(StyleIdentifier.ListNumber4, StringTable.GetString(1247616074), isCharacterStyle: false);
		Register(StyleIdentifier.ListNumber5, StringTable.GetString(1247616063), isCharacterStyle: false);
		Register(StyleIdentifier.ListParagraph, StringTable.GetString(1247616044), isCharacterStyle: false);
		Register(StyleIdentifier.NoSpacing, StringTable.GetString(1247616023), isCharacterStyle: false);
		Register(StyleIdentifier.Normal, StringTable.GetString(1247208837), isCharacterStyle: false);
		Register(StyleIdentifier.NormalWeb, StringTable.GetString(1247616006), isCharacterStyle: false);
		Register(StyleIdentifier.NormalIndent, StringTable.GetString(1247613941), isCharacterStyle: false);
		Register(StyleIdentifier.TableOfAuthorities, StringTable.GetString(1247613913), isCharacterStyle: false);
		Register(StyleIdentifier.TableOfFigures, StringTable.GetString(1247613894), isCharacterStyle: false);
		Register(StyleIdentifier.ToaHeading, StringTable.GetString(1247613871), isCharacterStyle: false);
		Register(StyleIdentifier.Toc1, StringTable.GetString(1247613853), isCharacterStyle: false);
		Register(StyleIdentifier.Toc2, StringTable.GetString(1247613834), isCharacterStyle: false);
		Register(StyleIdentifier.Toc3, StringTable.GetString(1247613831), isCharacterStyle: false);
		Register(StyleIdentifier.Toc4, StringTable.GetString(1247613820), isCharacterStyle: false);
		Register(StyleIdentifier.Toc5, StringTable.GetString(1247613801), isCharacterStyle: false);
		Register(StyleIdentifier.Toc6, StringTable.GetString(1247613798), isCharacterStyle: false);
		Register(StyleIdentifier.Toc7, StringTable.GetString(1247613779), isCharacterStyle: false);
		Register(StyleIdentifier.Toc8, StringTable.GetString(1247613768), isCharacterStyle: false);
		Register(StyleIdentifier.Toc9, StringTable.GetString(1247613765), isCharacterStyle: false);
		Register(StyleIdentifier.TocHeading, StringTable.GetString(1247613746), isCharacterStyle: false);
		Register(StyleIdentifier.Revision, StringTable.GetString(1247568161), isCharacterStyle: false);
		// Character styles from here on: each call also appends to characterStyleIds, so the order
		// of this block is the order GetCharacterStyleIds returns, starting with BookTitle.
		Register(StyleIdentifier.BookTitle, StringTable.GetString(1247613728), isCharacterStyle: true);
		Register(StyleIdentifier.CommentReference, StringTable.GetString(1247613719), isCharacterStyle: true);
		Register(StyleIdentifier.Emphasis, StringTable.GetString(1247613695), isCharacterStyle: true);
		Register(StyleIdentifier.EndnoteReference, StringTable.GetString(1247613672), isCharacterStyle: true);
		Register(StyleIdentifier.FollowedHyperlink, StringTable.GetString(1247613648), isCharacterStyle: true);
		Register(StyleIdentifier.FootnoteReference, StringTable.GetString(1247613631), isCharacterStyle: true);
		Register(StyleIdentifier.Hashtag, StringTable.GetString(1247613606), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlAcronym, StringTable.GetString(1247613584), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlCite, StringTable.GetString(1247613573), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlCode, StringTable.GetString(1247613557), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlDefinition, StringTable.GetString(1247613541), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlKeyboard, StringTable.GetString(1247613519), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlSample, StringTable.GetString(1247613491), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlTypewriter, StringTable.GetString(1247613473), isCharacterStyle: true);
		Register(StyleIdentifier.HtmlVariable, StringTable.GetString(1247613451), isCharacterStyle: true);
		Register(StyleIdentifier.Hyperlink, StringTable.GetString(1247249872), isCharacterStyle: true);
		Register(StyleIdentifier.IntenseEmphasis, StringTable.GetString(1247613439), isCharacterStyle: true);
		Register(StyleIdentifier.IntenseReference, StringTable.GetString(1247613408), isCharacterStyle: true);
		Register(StyleIdentifier.LineNumber, StringTable.GetString(1247613384), isCharacterStyle: true);
		Register(StyleIdentifier.Mention, StringTable.GetString(1247613374), isCharacterStyle: true);
		Register(StyleIdentifier.PageNumber, StringTable.GetString(1247613352), isCharacterStyle: true);
		Register(StyleIdentifier.PlaceholderText, StringTable.GetString(1247613342), isCharacterStyle: true);
		Register(StyleIdentifier.SmartHyperlink, StringTable.GetString(1247613319), isCharacterStyle: true);
		Register(StyleIdentifier.SmartLink, StringTable.GetString(1247613289), isCharacterStyle: true);
		Register(StyleIdentifier.Strong, StringTable.GetString(1247613272), isCharacterStyle: true);
		Register(StyleIdentifier.SubtleEmphasis, StringTable.GetString(1247613259), isCharacterStyle: true);
		Register(StyleIdentifier.SubtleReference, StringTable.GetString(1247613245), isCharacterStyle: true);
		Register(StyleIdentifier.UnresolvedMention, StringTable.GetString(1247613222), isCharacterStyle: true);
	}

	/// <summary>
	/// Only a result with exactly one item of kind 0 is looked up, and its text is read through a
	/// cast to EncodableObject. Any other shape, or text that matches neither table, gives
	/// StyleIdentifier.Nil.
	/// </summary>
	internal static StyleIdentifier FindStyleIdentifier(MergeResult result)
	{
		// The && short-circuits, so GetFirstItem is called only when there is exactly one item.
		if (result.GetItemCount() == 1 && result.GetFirstItem().GetKind() == 0)
		{
			string text = ((EncodableObject)result.GetFirstItem()).GetText();
			// IsMissing detects a failed FindId, so a missing-name result is never cast to
			// StyleIdentifier.
			int num = paragraphStyles.FindId(text);
			if (!SymbolTable.IsMissing(num))
			{
				return (StyleIdentifier)num;
			}
			// The character table is tried only when the paragraph table has no match for the
			// text.
			num = characterStyles.FindId(text);
			if (!SymbolTable.IsMissing(num))
			{
				return (StyleIdentifier)num;
			}
		}
		return StyleIdentifier.Nil;
	}

	/// <summary>
	/// Reverse lookup: when FindName on the paragraph table gives null, the character table is
	/// asked, and its answer is returned as it is.
	/// </summary>
	internal static string GetStyleName(StyleIdentifier identifier)
	{
		string text = paragraphStyles.FindName((int)identifier);
		if (text == null)
		{
			text = characterStyles.FindName((int)identifier);
		}
		return text;
	}

	/// <summary>
	/// The answer depends on which table holds the identifier: BookTitle gives false for Paragraph
	/// and true for Character, and an identifier in neither table gives false for every type.
	/// </summary>
	internal static bool IsStyleOfType(StyleIdentifier identifier, StyleType type)
	{
		int key = (int)identifier;
		if (paragraphStyles.ContainsId(key))
		{
			return type == StyleType.Paragraph;
		}
		if (characterStyles.ContainsId(key))
		{
			return type == StyleType.Character;
		}
		return false;
	}

	/// <summary>
	/// Builds a new array on each call, so callers can change it without affecting the registry;
	/// its order matches registration.
	/// </summary>
	internal static StyleIdentifier[] GetCharacterStyleIds()
	{
		StyleIdentifier[] array = new StyleIdentifier[characterStyleIds.Count()];
		// Count() is evaluated on each pass. It stays constant because the list is only added to
		// by Register from the static constructor.
		for (int i = 0; i < characterStyleIds.Count(); i++)
		{
			array[i] = (StyleIdentifier)characterStyleIds[i];
		}
		return array;
	}

	/// <summary>
	/// Each call goes to exactly one table; only character styles are also recorded in
	/// characterStyleIds.
	/// </summary>
	private static void Register(StyleIdentifier identifier, string name, bool isCharacterStyle)
	{
		if (isCharacterStyle)
		{
			// The pair added here is what FindId, FindName and ContainsId read later.
			characterStyles.AddReversed((int)identifier, name);
			characterStyleIds.Add((int)identifier);
		}
		else
		{
			paragraphStyles.AddReversed((int)identifier, name);
		}
	}
}
