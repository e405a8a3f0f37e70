/*
 * Reads a settings part, checked first by MoveToRoot, and turns its child elements into state on a
 * shared ParserContext2. The two static methods open the part from a Package themselves and scan
 * it for one answer: the name of one entry, or a DocumentFormat2. ReadDirectives walks a reader
 * supplied by the caller. It passes entry elements to ApplyEntry and handles directive elements
 * itself. Both routes can call apng on context.bdhs, write other context fields, and append
 * LabelInfo items through AddLabel.
 */
using System;
using System.Collections;

namespace Aspose.Cells.GridDesktopForWindows
{
	internal sealed class ConfigDirectiveReader
	{
		private ParserContext2 context;

		/// <summary>
		/// Holds the list referenced by context.bdhs.apml.aqed at construction, so each LabelInfo
		/// added by AddLabel lands in the context's list rather than in a private copy.
		/// </summary>
		private ArrayList labels;

		internal ConfigDirectiveReader(ParserContext2 parserContext)
		{
			context = parserContext;
			labels = context.bdhs.apml.aqed;
		}

		/// <summary>
		/// Returns the name attribute of the first entry element whose value attribute equals one
		/// pooled string. It returns null when the root reports ajig or when no entry matches. Each
		/// return path calls ajhn on the reader this method opened.
		/// </summary>
		internal static string FindEntryValue(Package package)
		{
			TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187701697), true);
			MoveToRoot(reader);
			if (reader.ajig())
			{
				reader.ajhn();
				return null;
			}
			reader.ajhq();
			// ajhx runs at the end of every pass, for matching and non-matching elements alike,
			// before ReadToElement looks for the next element.
			while (NodeLookup.ReadToElement(reader))
			{
				if (reader.ajii() == StringPool.Lookup(-187695538))
				{
					string result = reader.ajho(StringPool.Lookup(-187695889), null);
					if (reader.ajho(StringPool.Lookup(-187696086), null) == StringPool.Lookup(-187916429))
					{
						reader.ajhn();
						return result;
					}
				}
				reader.ajhx();
			}
			reader.ajhn();
			return null;
		}

		/// <summary>
		/// Scans the same part as FindEntryValue for an entry whose lowered name equals one pooled
		/// string. It then maps that entry's value, by exact case-sensitive comparison, to one of
		/// five DocumentFormat2 values. An entry with the right name but an unknown value is passed
		/// over and scanning goes on. Angular is returned when the root reports ajig or when no
		/// entry matches on both name and value.
		/// </summary>
		internal static DocumentFormat2 ParseRecordKind(Package package)
		{
			TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187701697), true);
			MoveToRoot(reader);
			if (reader.ajig())
			{
				reader.ajhn();
				return DocumentFormat2.Angular;
			}
			reader.ajhq();
			// Unlike the other readers, this loop steps node by node with ajic until EndDocument
			// and passes over non-element nodes with ajhx.
			while (reader.ajik() != NodeKind2.EndDocument)
			{
				reader.ajic();
				if (reader.ajik() != NodeKind2.Element)
				{
					reader.ajhx();
					continue;
				}
				if (reader.ajii() == StringPool.Lookup(-187695538))
				{
					string name = reader.ajho(StringPool.Lookup(-187695889), null);
					string value = reader.ajho(StringPool.Lookup(-187696086), null);
					if (name.ToLower().Equals(StringPool.Lookup(-187899495)))
					{
						if (value == StringPool.Lookup(-187812152))
						{
							reader.ajhn();
							return DocumentFormat2.Angular;
						}
						if (value == StringPool.Lookup(-187812197))
						{
							reader.ajhn();
							return DocumentFormat2.Number;
						}
						if (value == StringPool.Lookup(-187823817))
						{
							reader.ajhn();
							return DocumentFormat2.Currency;
						}
						if (value == StringPool.Lookup(-187823699))
						{
							reader.ajhn();
							return DocumentFormat2.PersianHindi;
						}
						if (value == StringPool.Lookup(-187823640))
						{
							reader.ajhn();
							return DocumentFormat2.SwedishFinnish;
						}
					}
				}
				reader.ajhx();
			}
			// Only the fall-through exit calls ajhy before ajhn; the early returns call ajhn
			// alone.
			reader.ajhy();
			reader.ajhn();
			return DocumentFormat2.Angular;
		}

		/// <summary>
		/// Returns true when at least one entry or directive selected a number format through apng.
		/// Entries go to ApplyEntry, and directive elements, which carry a tag and a value text,
		/// are handled here. The reader belongs to the caller, so this method never calls ajhn on
		/// it.
		/// </summary>
		internal bool ReadDirectives(TokenReader reader)
		{
			MoveToRoot(reader);
			if (reader.ajig())
			{
				return false;
			}
			reader.ajhq();
			string text;
			bool result = false;
			while (NodeLookup.ReadToElement(reader))
			{
				if (reader.ajii() == StringPool.Lookup(-187695538))
				{
					string name = reader.ajho(StringPool.Lookup(-187695889), null);
					string value = reader.ajho(StringPool.Lookup(-187696086), null);
					// ajhx runs before ApplyEntry, which throws FormulaException for a missing or
					// empty name or value.
					reader.ajhx();
					if (this.ApplyEntry(name, value))
					{
						result = true;
					}
				}
				else if (reader.ajii() == StringPool.Lookup(-187695573))
				{
					string tag = reader.ajho(StringPool.Lookup(-187695559), null);
					// A directive without a tag stops the scan: bdhr is set and the result so far
					// is returned, leaving later elements unread.
					if (tag == null)
					{
						context.bdhr = true;
						return result;
					}
					tag = tag.ToLower();
					text = reader.ajho(StringPool.Lookup(-187696086), null);
					reader.ajhx();
					if (text != null)
					{
						// The length, and where needed the character at index 25, narrow the
						// candidates before the full string comparison. A match applies its format
						// and continues the loop, skipping AddLabel. The 15- and 56-character
						// cases match two strings that are skipped with no other effect. For
						// example, a 52-character text with 's' at index 25 is compared only
						// against the string that selects Currency.
						switch (text.Length)
						{
						case 55:
							if (text[25] != 's')
							{
								if (text[25] == 't' && text == StringPool.Lookup(-187823699))
								{
									context.bdhs.apng(DocumentFormat2.PersianHindi, isNegAtStart: false, isNegativeAtEnd: false);
									result = true;
									continue;
								}
								break;
							}
							if (text == StringPool.Lookup(-187824029))
							{
								context.bdhs.apng(DocumentFormat2.Accounting, isNegAtStart: false, isNegativeAtEnd: false);
								// Only this directive route clears bdin; ApplyEntry selects
								// Accounting without touching it.
								context.bdin = false;
								result = true;
								continue;
							}
							break;
						case 52:
							if (text[25] != 'a')
							{
								if (text[25] == 's' && text == StringPool.Lookup(-187823817))
								{
									context.bdhs.apng(DocumentFormat2.Currency, isNegAtStart: false, isNegativeAtEnd: false);
									result = true;
									continue;
								}
							}
							else if (text == StringPool.Lookup(-187823640))
							{
								context.bdhs.apng(DocumentFormat2.SwedishFinnish, isNegAtStart: false, isNegativeAtEnd: false);
								result = true;
								continue;
							}
							break;
						case 15:
							if (text == StringPool.Lookup(-187701665))
							{
								continue;
							}
							break;
						case 56:
							if (text == StringPool.Lookup(-187701355))
							{
								continue;
							}
							break;
						case 74:
							if (text == StringPool.Lookup(-187812152))
							{
								context.bdhs.apng(DocumentFormat2.Angular, isNegAtStart: false, isNegativeAtEnd: false);
								result = true;
								continue;
							}
							break;
						case 77:
							if (text == StringPool.Lookup(-187812197))
							{
								context.bdhs.apng(DocumentFormat2.Number, isNegAtStart: false, isNegativeAtEnd: false);
								result = true;
								continue;
							}
							break;
						}
					}
					// Reached for unmatched text and for a null value. AddLabel ignores null text,
					// and directive labels are enabled, unnamed and carry the lowered tag.
					this.AddLabel(true, null, text, tag);
				}
				else
				{
					reader.ajhx();
				}
			}
			return result;
		}

		/// <summary>
		/// Records one entry. It first offers the pair to AddLabel as a disabled, untagged label,
		/// then classifies the value by length and exact comparison. Values that select a format
		/// call apng and make the result true. The other recognised values only store the entry
		/// name in context fields. Single-name fields keep the last match, while bdii and bdil
		/// collect every match, duplicates included.
		/// </summary>
		private bool ApplyEntry(string name, string value)
		{
			if (name == null || value == null || name.Length == 0 || value.Length == 0)
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964511));
			}
			this.AddLabel(false, name, value, null);
			bool result = false;
			if (value != null)
			{
				switch (value.Length)
				{
				// These lengths are accepted with no effect; listing them keeps them away from the
				// default comparison.
				case 37:
				case 38:
				case 39:
				case 41:
				case 53:
				case 54:
				case 76:
				case 78:
					break;
				case 51:
					if (value == StringPool.Lookup(-187896014))
					{
						context.bdik = name;
					}
					break;
				case 75:
					// bdii is created on first use; both this 75-character value and one
					// 36-character value append to it.
					if (value == StringPool.Lookup(-187898348))
					{
						if (context.bdii == null)
						{
							context.bdii = new System.Collections.Generic.List<string>();
						}
						context.bdii.Add(name);
					}
					break;
				case 55:
					if (value[25] != 's')
					{
						if (value[25] == 't' && value == StringPool.Lookup(-187823699))
						{
							context.bdhs.apng(DocumentFormat2.PersianHindi, isNegAtStart: false, isNegativeAtEnd: false);
							result = true;
						}
					}
					else if (value == StringPool.Lookup(-187824029))
					{
						context.bdhs.apng(DocumentFormat2.Accounting, isNegAtStart: false, isNegativeAtEnd: false);
						result = true;
					}
					break;
				case 52:
					if (value[25] != 'a')
					{
						if (value[25] == 's' && value == StringPool.Lookup(-187823817))
						{
							context.bdhs.apng(DocumentFormat2.Currency, isNegAtStart: false, isNegativeAtEnd: false);
							result = true;
						}
					}
					else if (value == StringPool.Lookup(-187823640))
					{
						context.bdhs.apng(DocumentFormat2.SwedishFinnish, isNegAtStart: false, isNegativeAtEnd: false);
						result = true;
					}
					break;
				case 74:
					if (value == StringPool.Lookup(-187812152))
					{
						context.bdhs.apng(DocumentFormat2.Angular, isNegAtStart: false, isNegativeAtEnd: false);
						result = true;
					}
					break;
				case 77:
					// The two 77-character candidates are told apart by the character at index 60
					// before the full comparison.
					if (value[60] == 's')
					{
						if (value == StringPool.Lookup(-187899145))
						{
							context.bdij = name;
						}
					}
					else if (value[60] == 't' && value == StringPool.Lookup(-187812197))
					{
						context.bdhs.apng(DocumentFormat2.Number, isNegAtStart: false, isNegativeAtEnd: false);
						result = true;
					}
					break;
				case 73:
					if (value[31] != 'o')
					{
						// This value is also in the IsKnownKey list, so such an entry becomes a
						// label as well as setting bsli on the object returned by apni.
						if (value[31] == 'p' && value == StringPool.Lookup(-187698341))
						{
							context.bdhs.apni().bsli = true;
						}
					}
					else if (value == StringPool.Lookup(-187897965))
					{
						context.bdih = name;
					}
					break;
				case 34:
					if (value == StringPool.Lookup(-187897944))
					{
						context.bdih = name;
					}
					break;
				case 40:
					if (value == StringPool.Lookup(-187898067))
					{
						context.bdig = name;
					}
					break;
				case 42:
					if (value == StringPool.Lookup(-187896654))
					{
						if (context.bdil == null)
						{
							context.bdil = new ArrayList();
						}
						context.bdil.Add(name);
					}
					break;
				case 35:
					if (value == StringPool.Lookup(-187896756))
					{
						context.bdim = name;
					}
					break;
				case 36:
					if (value == StringPool.Lookup(-187898333))
					{
						if (context.bdii == null)
						{
							context.bdii = new System.Collections.Generic.List<string>();
						}
						context.bdii.Add(name);
					}
					break;
				// Lengths not listed above are compared against one more pooled string, which
				// stores the name in bdig, as the 40-character case does.
				default:
					if (value == StringPool.Lookup(-187898094))
					{
						context.bdig = name;
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Directives from ReadDirectives pass isEnabled true and a null name; entries from
		/// ApplyEntry pass false and a null tag.
		/// </summary>
		private void AddLabel(bool isEnabled, string name, string text, string tag)
		{
			// Only values with the given prefix or from the known key list become labels; a null
			// text never becomes a label.
			if (text == null || (!text.StartsWith(StringPool.Lookup(-187856604)) && !this.IsKnownKey(text)))
			{
				return;
			}
			LabelInfo item = new LabelInfo
			{
				IsEnabled = isEnabled,
				Name = name,
				Tag = tag,
				Text = text
			};
			labels.Add((object)item);
		}

		/// <summary>
		/// Matches the key against nine pooled strings, using its length to pick the single
		/// candidate for an exact comparison; null or any other length gives false.
		/// </summary>
		private bool IsKnownKey(string key)
		{
			if (key != null)
			{
				switch (key.Length)
				{
				case 17:
					return key == StringPool.Lookup(-187964770);
				case 18:
					return key == StringPool.Lookup(-187964539);
				case 21:
					return key == StringPool.Lookup(-187710491);
				case 41:
					return key == StringPool.Lookup(-187964516);
				case 49:
					return key == StringPool.Lookup(-187964852);
				case 63:
					return key == StringPool.Lookup(-187699057);
				case 73:
					return key == StringPool.Lookup(-187698341);
				case 56:
					return key == StringPool.Lookup(-187964924);
				case 84:
					return key == StringPool.Lookup(-187964731);
				}
			}
			return false;
		}

		/// <summary>
		/// Advances with ajic and requires the node reached to be an element with the expected root
		/// name; anything else throws FormulaException with InvalidData. All three readers call
		/// this before reading any child.
		/// </summary>
		private static void MoveToRoot(TokenReader reader)
		{
			reader.ajic();
			if (reader.ajik() != NodeKind2.Element || reader.ajii() != StringPool.Lookup(-187850794))
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964042));
			}
		}
	}
}
