/*
 * Turns paragraph-level control tokens from the reader into settings on a paragraph format object,
 * and into a list template built from several consecutive tokens. HandleParagraphToken dispatches
 * each token by name. Any name it does not match goes on to HandleListLevelToken. That method
 * fills the list template using the counters and buffer that BeginLevelData resets for the current
 * data kind. Enumerated keywords go through HandleEnumToken instead. Every write goes to the
 * format returned by GetFormat, which comes from the injected host or, when there is none, from
 * the reader's current paragraph host. Tab alignment and leader tokens only change the pending
 * currentTabStop, which is stored once a position token arrives.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class RtfParagraphTokenHandler : ElementReaderBase
{
	/// <summary>
	/// Optional target host; when it is null, GetHost falls back to the reader state on every call,
	/// so the format written can change as the reader moves on.
	/// </summary>
	[ZenbeMex.XAttr.Link]
	private readonly IListFormatHost host;

	/// <summary>
	/// Created lazily by EnsureListTemplate and attached to the current format; ResetParagraphState
	/// drops it so the next list token starts a fresh one.
	/// </summary>
	private FontBuilder listTemplate;

	/// <summary>
	/// Kind of list-level data currently arriving, as recorded by BeginLevelData; EndLevelData only
	/// acts when it is 0.
	/// </summary>
	private int dataKind;

	/// <summary>
	/// Collects raw level-text bytes; a new buffer is created only when BeginLevelData receives
	/// kind 0.
	/// </summary>
	private ByteBuffer levelTextBuffer;

	/// <summary>
	/// Next slot in the template's level-number array; writes stop once it reaches 9.
	/// </summary>
	private int levelNumberIndex;

	/// <summary>
	/// Counts number-style bytes received; two bytes make one style, and the cap of 18 bytes gives
	/// 9 styles.
	/// </summary>
	private int numberStyleByteIndex;

	/// <summary>
	/// Partial number style; the even byte fills the low 8 bits and the odd byte the high 8 bits
	/// before the value is committed.
	/// </summary>
	private int numberStyleValue;

	/// <summary>
	/// Counts flag bytes received; four bytes are packed into each flags element, and the cap of 36
	/// bytes fills 9 elements.
	/// </summary>
	private int flagsByteIndex;

	/// <summary>
	/// Set when a line-spacing token carries 0, and read once by the following multiple-spacing
	/// token, which then picks the final rule.
	/// </summary>
	private bool autoLineSpacing;

	/// <summary>
	/// Pending tab stop that accumulates alignment and leader until AddTabStop gives it a position
	/// and stores it.
	/// </summary>
	private ZenbeMex.TabStop currentTabStop = new ZenbeMex.TabStop();

	internal RtfParagraphTokenHandler(ParserContext context)
		: base(context)
	{
	}

	/// <summary>
	/// Writes go to the supplied host instead of whatever paragraph host the reader state reports.
	/// </summary>
	internal RtfParagraphTokenHandler(ParserContext context, IListFormatHost host)
		: this(context)
	{
		this.host = host;
	}

	/// <summary>
	/// Clear runs before ResetDefaults so that the defaults survive. The pending tab stop, list
	/// template and auto-spacing flag are also dropped so that nothing from the previous paragraph
	/// leaks into the next.
	/// </summary>
	internal void ResetParagraphState()
	{
		GetFormat().Clear();
		PropertyHelper.ResetDefaults(GetFormat());
		currentTabStop = new ZenbeMex.TabStop();
		GetReader().GetStyleState().Reset();
		listTemplate = null;
		autoLineSpacing = false;
	}

	/// <summary>
	/// Returns true when the token was consumed and false when the reader is skipping or no branch
	/// matched; after failing every name match here, the token still gets a chance in
	/// HandleListLevelToken.
	/// </summary>
	protected override bool HandleParagraphToken(ByteBuffer3 token)
	{
		if (IsSkipping())
		{
			return false;
		}
		// The name length and then one character position, which differs per length group, narrow
		// the candidates before any full string comparison is made.
		string text = token.GetName();
		if (text != null)
		{
			switch (text.Length)
			{
			case 5:
				switch (text[4])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076631477))
					{
						GetFormat().SetValue(1225, token.GetIntValue());
						return true;
					}
					break;
				case 'b':
					if (text == StringTable2.Lookup(-2076631457))
					{
						GetFormat().SetValue(1205, token.GetIntValue());
						return true;
					}
					break;
				case 'd':
					if (text == StringTable2.Lookup(-2076631533))
					{
						ResetParagraphState();
						return true;
					}
					break;
				case 'h':
					if (text == StringTable2.Lookup(-2076631421))
					{
						GetFormat().SetValue(1430, PropertyHelper.ToHeight(token.GetIntValue()));
						return true;
					}
					break;
				case 'i':
					if (text == StringTable2.Lookup(-2076631481))
					{
						GetFormat().SetValue(1165, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076631437))
					{
						GetFormat().SetValue(1155, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076631441))
					{
						GetFormat().SetValue(1175, token.GetIntValue());
						return true;
					}
					break;
				case 'l':
					if (text == StringTable2.Lookup(-2076631397))
					{
						// Negative values are wrapped into the 0..255 range, so -1 is stored as
						// 255 and -2 as 254; non-negative values are stored unchanged.
						int level = token.GetIntValue();
						if (level < 0)
						{
							level = 256 + level;
						}
						GetFormat().SetValue(1110, level);
						return true;
					}
					break;
				case 'p':
					if (text == StringTable2.Lookup(-2076631537))
					{
						// ApplyStyleIndex ignores indexes above 31681, but the builder is still
						// asked to apply the style whenever the current node is a paragraph and
						// the index is greater than 1; indexes 0 and 1 never trigger that step.
						int styleIndex = token.GetIntValue();
						ApplyStyleIndex(styleIndex);
						if (GetReader().GetBuilder().GetCurrentNode().NodeType == ZenbeMex.NodeType.Paragraph && styleIndex > 1)
						{
							GetReader().GetBuilder().ApplyStyle();
						}
						return true;
					}
					if (text == StringTable2.Lookup(-2076631493))
					{
						GetFormat().SetValue(1040, token.GetBoolValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076631497))
					{
						GetFormat().SetValue(1585, token.GetIntValue());
						return true;
					}
					break;
				case 'q':
					if (text == StringTable2.Lookup(-2076631385))
					{
						GetReader().Process(token.GetName());
						return true;
					}
					break;
				case 's':
					if (text == StringTable2.Lookup(-2076631517))
					{
						GetFormat().SetValue(1030, true);
						return true;
					}
					break;
				case 'w':
					if (text == StringTable2.Lookup(-2076631401))
					{
						GetFormat().SetValue(1310, token.GetIntValue());
						return true;
					}
					break;
				case 'x':
					if (text == StringTable2.Lookup(-2076631361))
					{
						GetFormat().SetValue(1292, token.GetIntValue());
						return true;
					}
					break;
				case 'y':
					if (text == StringTable2.Lookup(-2076631381))
					{
						GetFormat().SetValue(1302, token.GetIntValue());
						return true;
					}
					break;
				}
				break;
			case 6:
				switch (text[5])
				{
				case 'b':
					if (text == StringTable2.Lookup(-2076634837))
					{
						GetReader().Process(GetFormat(), 1370);
						return true;
					}
					break;
				case 'c':
					if (text == StringTable2.Lookup(-2076634842))
					{
						currentTabStop.Alignment = ZenbeMex.TabAlignment.Decimal;
						return true;
					}
					break;
				case 'l':
					if (text == StringTable2.Lookup(-2076631341))
					{
						// A parameter that is present and equal to zero clears the style state;
						// any other form copies the reader's current style. In both cases the
						// state is marked explicit afterwards.
						if (token.GetParameterLength() > 0 && token.GetIntValue() == 0)
						{
							GetReader().GetStyleState().Reset();
						}
						else
						{
							GetReader().GetStyleState().Assign(GetReader().GetState().GetCurrentStyle());
						}
						// The builder resets its paragraph only when the open node is a paragraph
						// outside a table cell, so paragraphs inside cells keep what they have.
						if (GetReader().GetBuilder().GetCurrentNode().NodeType == ZenbeMex.NodeType.Paragraph && !((ZenbeMex.Paragraph)GetReader().GetBuilder().GetCurrentNode()).IsInCell)
						{
							GetReader().GetBuilder().ResetParagraph();
						}
						GetReader().GetStyleState().SetExplicit(true);
						return true;
					}
					if (text == StringTable2.Lookup(-2076631346))
					{
						GetReader().Process(GetFormat(), 1360);
						return true;
					}
					if (text == StringTable2.Lookup(-2076631303))
					{
						GetFormat().SetValue(1280, (ZenbeMex.OutlineLevel)token.GetIntValue());
						return true;
					}
					break;
				case 'n':
					if (text == StringTable2.Lookup(-2076631308))
					{
						GetFormat().SetValue(1050, token.GetBoolValue());
						return true;
					}
					break;
				case 'r':
					if (text == StringTable2.Lookup(-2076631321))
					{
						GetReader().Process(GetFormat(), 1380);
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076634862))
					{
						GetReader().Process(GetFormat(), 1350);
						return true;
					}
					if (text == StringTable2.Lookup(-2076634867))
					{
						TextureHelper.ApplyShading(GetReader(), GetShading(), token);
						return true;
					}
					if (text == StringTable2.Lookup(-2076634824))
					{
						TextureHelper.ApplyShadingColor(GetReader(), GetShading(), token);
						return true;
					}
					break;
				}
				break;
			case 8:
				switch (text[3])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076634678))
					{
						TextureHelper.ApplyShading(GetShading(), token);
						return true;
					}
					break;
				case 'c':
					if (text == StringTable2.Lookup(-2076634814))
					{
						GetFormat().SetValue(1070, false);
						return true;
					}
					break;
				case 'd':
					if (text == StringTable2.Lookup(-2076634772))
					{
						GetReader().Process(GetFormat(), 1390);
						return true;
					}
					if (text == StringTable2.Lookup(-2076634723))
					{
						GetReader().Process(GetFormat(), 1400);
						return true;
					}
					break;
				case 'e':
					if (text == StringTable2.Lookup(-2076634663))
					{
						GetFormat().SetValue(1340, PropertyHelper.ToValue(token.GetName()));
						return true;
					}
					break;
				case 'f':
					if (text == StringTable2.Lookup(-2076634629))
					{
						GetReader().Process(token.GetName());
						return true;
					}
					break;
				case 'p':
					if (text == StringTable2.Lookup(-2076634799))
					{
						// The flag is stored inverted, so a true token value writes false.
						GetFormat().SetValue(1410, !token.GetBoolValue());
						return true;
					}
					break;
				case 's':
					if (text == StringTable2.Lookup(-2076634738))
					{
						GetFormat().SetValue(1292, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076634689))
					{
						GetFormat().SetValue(1302, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076634712))
					{
						GetFormat().SetValue(1520, token.GetBoolValue());
						return true;
					}
					break;
				case 'w':
					if (text == StringTable2.Lookup(-2076634765))
					{
						GetFormat().SetValue(1080, false);
						return true;
					}
					break;
				}
				break;
			case 7:
				switch (text[3])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076635134))
					{
						GetFormat().SetValue(1210, token.GetBoolValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076635076))
					{
						GetFormat().SetValue(1230, token.GetBoolValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076635090))
					{
						// The token value is used directly as an index into the reader's color
						// table.
						GetReader().ProcessColor(GetReader().GetColorTable()[token.GetIntValue()]);
						return true;
					}
					break;
				case 'd':
					if (text == StringTable2.Lookup(-2076635040))
					{
						GetReader().Process(PropertyHelper.ToValue(token.GetIntValue()));
						return true;
					}
					break;
				case 'g':
					if (text == StringTable2.Lookup(-2076635120))
					{
						GetFormat().SetValue(1060, true);
						return true;
					}
					break;
				case 'l':
					if (text == StringTable2.Lookup(-2076634636))
					{
						GetFormat().SetValue(1130, true);
						return true;
					}
					if (text == StringTable2.Lookup(-2076634650))
					{
						GetFormat().SetValue(1560, true);
						return true;
					}
					break;
				case 'm':
					if (text == StringTable2.Lookup(-2076635068))
					{
						// If the preceding spacing token was 0, spacing becomes 240 with Multiple
						// or AtLeast depending on this flag, and the pending state is cleared.
						// Otherwise a true flag switches the rule to Multiple unless an Exactly
						// rule is already stored; for example, spacing -360 followed by this token
						// with 1 stays at Exactly 360.
						bool multiple = token.GetBoolValue();
						if (autoLineSpacing)
						{
							GetFormat().SetLineSpacing(240);
							GetFormat().SetLineSpacingRule(multiple ? ZenbeMex.LineSpacingRule.Multiple : ZenbeMex.LineSpacingRule.AtLeast);
							autoLineSpacing = false;
							return true;
						}
						object spacing = GetFormat().GetValue(1650);
						if (multiple && (spacing == null || ((LineSpacing2)spacing).GetRule() != ZenbeMex.LineSpacingRule.Exactly))
						{
							GetFormat().SetLineSpacingRule(ZenbeMex.LineSpacingRule.Multiple);
						}
						return true;
					}
					break;
				case 'p':
					if (text == StringTable2.Lookup(-2076635048))
					{
						GetFormat().SetValue(1250, true);
						return true;
					}
					break;
				case 'r':
					if (text == StringTable2.Lookup(-2076635062))
					{
						GetFormat().SetValue(1560, false);
						return true;
					}
					break;
				case 'w':
					if (text == StringTable2.Lookup(-2076635018))
					{
						GetFormat().SetValue(1340, PropertyHelper.ToValue(token.GetName()));
						return true;
					}
					break;
				}
				break;
			case 12:
				switch (text[6])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076634893))
					{
						GetReader().Process(token.GetName());
						return true;
					}
					break;
				case 'c':
					if (text == StringTable2.Lookup(-2076634990))
					{
						GetFormat().SetValue(1470, false);
						return true;
					}
					break;
				case 'e':
					if (text == StringTable2.Lookup(-2076634956))
					{
						GetFormat().SetValue(1340, PropertyHelper.ToValue(token.GetName()));
						return true;
					}
					break;
				case 'h':
					if (text == StringTable2.Lookup(-2076634919))
					{
						GetFormat().SetValue(1340, PropertyHelper.ToValue(token.GetName()));
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076635001))
					{
						GetFormat().SetValue(1270, true);
						return true;
					}
					break;
				case 'w':
					if (text == StringTable2.Lookup(-2076634930))
					{
						GetFormat().SetValue(1590, PropertyHelper.ParseValue(token.GetName()));
						return true;
					}
					break;
				}
				break;
			case 10:
				switch (text[6])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076634345))
					{
						GetFormat().SetValue(1450, token.GetIntValue());
						return true;
					}
					break;
				case 'i':
					if (text == StringTable2.Lookup(-2076634315))
					{
						GetFormat().SetValue(1340, PropertyHelper.ToValue(token.GetName()));
						return true;
					}
					break;
				case 'l':
					if (text == StringTable2.Lookup(-2076634912))
					{
						GetFormat().SetValue(1470, true);
						return true;
					}
					break;
				case 'r':
					if (text == StringTable2.Lookup(-2076634332))
					{
						GetFormat().SetValue(1145, true);
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076634362))
					{
						currentTabStop.Alignment = ZenbeMex.TabAlignment.List;
						return true;
					}
					break;
				}
				break;
			case 3:
				switch (text[2])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076634251))
					{
						GetFormat().SetValue(1220, token.GetIntValue());
						return true;
					}
					break;
				case 'b':
					if (text == StringTable2.Lookup(-2076634303))
					{
						GetFormat().SetValue(1200, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076634241))
					{
						// Bar alignment is set on the pending stop just before AddTabStop commits
						// it, so this token both chooses the alignment and supplies the position.
						currentTabStop.Alignment = ZenbeMex.TabAlignment.Bar;
						AddTabStop(token);
						return true;
					}
					break;
				case 'i':
					if (text == StringTable2.Lookup(-2076634293))
					{
						SetValidatedValue(1170, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076803373))
					{
						// The legacy-keywords setting on the reader decides which of two format
						// keys receives the validated value.
						SetValidatedValue(GetReader().IsLegacyKeywords() ? 1160 : 1620, token.GetIntValue());
						return true;
					}
					if (text == StringTable2.Lookup(-2076806867))
					{
						SetValidatedValue(GetReader().IsLegacyKeywords() ? 1150 : 1630, token.GetIntValue());
						return true;
					}
					break;
				case 'k':
					if (text == StringTable2.Lookup(-2076634217))
					{
						// Only 10 and 20 pick the medium and high variants; every other value,
						// including 0, falls back to the low variant.
						switch (token.GetIntValue())
						{
						case 10:
							GetFormat().SetValue(1610, ZenbeMex.ParagraphAlignment.ArabicMediumKashida);
							break;
						case 20:
							GetFormat().SetValue(1610, ZenbeMex.ParagraphAlignment.ArabicHighKashida);
							break;
						default:
							GetFormat().SetValue(1610, ZenbeMex.ParagraphAlignment.ArabicLowKashida);
							break;
						}
						return true;
					}
					break;
				case 'l':
					if (text == StringTable2.Lookup(-2076634269))
					{
						// A zero value whose parameter text is longer than one character is
						// ignored entirely and leaves autoLineSpacing as it was.
						int spacing = token.GetIntValue();
						if (spacing == 0 && token.GetParameterLength() > 1)
						{
							return true;
						}
						// Traced through the branches: 0 gives 240 Multiple and sets the pending
						// flag; 360 gives 360 AtLeast; -360 gives 360 Exactly. Any nonzero value
						// clears the pending flag.
						autoLineSpacing = spacing == 0;
						if (spacing == 0)
						{
							GetFormat().SetLineSpacing(240);
							GetFormat().SetLineSpacingRule(ZenbeMex.LineSpacingRule.Multiple);
							return true;
						}
						GetFormat().SetLineSpacing(Math.Abs(spacing));
						GetFormat().SetLineSpacingRule((spacing > 0) ? ZenbeMex.LineSpacingRule.AtLeast : ZenbeMex.LineSpacingRule.Exactly);
						return true;
					}
					break;
				case 's':
					if (text == StringTable2.Lookup(-2076613924))
					{
						int listId = token.GetIntValue();
						// The list is looked up by its id in the document's list collection, and
						// the lookup result is stored as it is.
						GetFormat().SetValue(1120, GetReader().GetDocument().Lists.GetListByListId(listId));
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076634227))
					{
						GetFormat().SetValue(1610, ZenbeMex.ParagraphAlignment.ThaiDistributed);
						return true;
					}
					break;
				case 'x':
					if (text == StringTable2.Lookup(-2076634215))
					{
						// The stop is committed with whatever alignment and leader earlier tokens
						// set on currentTabStop.
						AddTabStop(token);
						return true;
					}
					break;
				}
				break;
			case 15:
				switch (text[1])
				{
				case 'b':
					if (text == StringTable2.Lookup(-2076634195))
					{
						GetReader().Process(token.GetName());
						return true;
					}
					break;
				case 'n':
					if (text == StringTable2.Lookup(-2076634181))
					{
						GetFormat().SetValue(1260, false);
						return true;
					}
					break;
				}
				break;
			case 11:
				switch (text[1])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076634133))
					{
						GetFormat().SetValue(1660, token.GetBoolValue());
						return true;
					}
					break;
				case 'n':
					if (text == StringTable2.Lookup(-2076634153))
					{
						GetFormat().SetValue(1090, false);
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076634599))
					{
						GetFormat().SetValue(1590, PropertyHelper.ParseValue(token.GetName()));
						return true;
					}
					break;
				case 'w':
					if (text == StringTable2.Lookup(-2076634171))
					{
						GetFormat().SetValue(1340, PropertyHelper.ToValue(token.GetName()));
						return true;
					}
					break;
				}
				break;
			case 9:
				switch (text[8])
				{
				case 'a':
					if (text == StringTable2.Lookup(-2076634609))
					{
						GetFormat().SetValue(1240, true);
						return true;
					}
					break;
				case 'd':
					if (text == StringTable2.Lookup(-2076634561))
					{
						GetFormat().SetValue(1580, token.GetIntValue());
						return true;
					}
					break;
				case 'o':
					if (text == StringTable2.Lookup(-2076634497))
					{
						GetFormat().SetValue(1590, PropertyHelper.ParseValue(token.GetName()));
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076634577))
					{
						GetFormat().SetValue(1440, (ZenbeMex.DropCapPosition)token.GetIntValue());
						return true;
					}
					break;
				case 'x':
					if (text == StringTable2.Lookup(-2076634529))
					{
						GetFormat().SetValue(1500, token.GetIntValue());
						return true;
					}
					break;
				case 'y':
					if (text == StringTable2.Lookup(-2076634545))
					{
						GetFormat().SetValue(1490, token.GetIntValue());
						return true;
					}
					break;
				}
				break;
			case 13:
				switch (text[2])
				{
				case 'o':
					if (text == StringTable2.Lookup(-2076634513))
					{
						GetFormat().SetValue(1100, true);
						return true;
					}
					break;
				case 'u':
					if (text == StringTable2.Lookup(-2076634477))
					{
						GetFormat().SetValue(1280, (ZenbeMex.OutlineLevel)token.GetIntValue());
						return true;
					}
					break;
				case 'x':
					if (text == StringTable2.Lookup(-2076634489))
					{
						GetFormat().SetValue(1590, PropertyHelper.ParseValue(token.GetName()));
						return true;
					}
					break;
				}
				break;
			case 4:
				switch (text[1])
				{
				case 'b':
					if (text == StringTable2.Lookup(-2076634453))
					{
						// All four format keys are passed to the reader together in one call.
						GetReader().Process(GetFormat(), new int[] { 1350, 1370, 1360, 1380 });
						return true;
					}
					break;
				case 'l':
					if (text == StringTable2.Lookup(-2076634464))
					{
						SetValidatedValue(1160, token.GetIntValue());
						return true;
					}
					break;
				case 'r':
					if (text == StringTable2.Lookup(-2076634403))
					{
						SetValidatedValue(1150, token.GetIntValue());
						return true;
					}
					break;
				case 's':
					if (text == StringTable2.Lookup(-2076634372))
					{
						GetReader().Process(token.GetName());
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076634422))
					{
						currentTabStop.Alignment = ZenbeMex.TabAlignment.Right;
						return true;
					}
					if (text == StringTable2.Lookup(-2076634425))
					{
						currentTabStop.Alignment = ZenbeMex.TabAlignment.Center;
						return true;
					}
					break;
				}
				break;
			case 16:
				switch (text[1])
				{
				case 'c':
					if (text == StringTable2.Lookup(-2076634391))
					{
						GetFormat().SetValue(1022, true);
						return true;
					}
					break;
				case 't':
					if (text == StringTable2.Lookup(-2076633838))
					{
						GetFormat().SetValue(1590, PropertyHelper.ParseValue(token.GetName()));
						return true;
					}
					break;
				}
				break;
			case 2:
				if (text == StringTable2.Lookup(-2076938063))
				{
					GetFormat().SetValue(1000, GetReader().ConvertValue(token.GetIntValue(), 0));
					return true;
				}
				break;
			}
		}
		// Reached for any name that no branch above consumed, including one whose length matched
		// but whose full comparison failed.
		return HandleListLevelToken(token);
	}

	/// <summary>
	/// Indexes above 31681 are silently ignored, which leaves the previous style index in place.
	/// </summary>
	private void ApplyStyleIndex(int styleIndex)
	{
		if (styleIndex <= 31681)
		{
			GetReader().GetStyleState().SetStyleIndex(styleIndex);
		}
	}

	/// <summary>
	/// Returns false for a null name or an unmatched one. Every matching branch returns true, even
	/// when its byte counter is already full and the value is dropped.
	/// </summary>
	private bool HandleListLevelToken(ByteBuffer3 token)
	{
		string text = token.GetName();
		if (text == null)
		{
			return false;
		}
		switch (text.Length)
		{
		case 8:
			switch (text[4])
			{
			case 'a':
				if (text == StringTable2.Lookup(-2076633797))
				{
					// EnsureListTemplate runs before the color is set so that the template exists
					// and is attached to the current format.
					EnsureListTemplate();
					listTemplate.SetColor(GetReader().GetColorTable()[token.GetIntValue()]);
					return true;
				}
				break;
			case 'd':
				if (text == StringTable2.Lookup(-2076633804))
				{
					EnsureListTemplate();
					listTemplate.SetColor(PropertyHelper.ToValue(token.GetIntValue()));
					return true;
				}
				break;
			case 's':
				if (text == StringTable2.Lookup(-2076633819))
				{
					EndLevelData();
					return true;
				}
				break;
			case 'p':
				if (text == StringTable2.Lookup(-2076633770))
				{
					// Byte index b lands in element b / 4, shifted by (b % 4) * 8 bits; for
					// example, index 5 goes into element 1 at bits 8 to 15. The token value is cut
					// to its low 8 bits, so 300 becomes 44.
					if (flagsByteIndex < 36)
					{
						int index = flagsByteIndex / 4;
						int shift = flagsByteIndex & 3;
						if (listTemplate == null)
						{
							EnsureListTemplate();
						}
						listTemplate.GetFlags()[index] |= (byte)token.GetIntValue() << shift * 8;
						flagsByteIndex++;
					}
					return true;
				}
				break;
			}
			break;
		case 7:
			switch (text[5])
			{
			case 'f':
				if (text == StringTable2.Lookup(-2076633699))
				{
					if (numberStyleByteIndex < 18)
					{
						// For example, 0x02 at byte index 4 followed by 0x01 at index 5 gives
						// 0x0102, which is 258, in style slot 2. Only the odd byte commits the
						// value and resets the accumulator.
						int shift = numberStyleByteIndex & 1;
						numberStyleValue |= (byte)token.GetIntValue() << shift * 8;
						if (MathUtil.IsOdd(numberStyleByteIndex))
						{
							if (listTemplate == null)
							{
								EnsureListTemplate();
							}
							listTemplate.GetNumberStyles()[numberStyleByteIndex / 2] = (ZenbeMex.NumberStyle)numberStyleValue;
							numberStyleValue = 0;
						}
						numberStyleByteIndex++;
					}
					return true;
				}
				break;
			case 'g':
				if (text == StringTable2.Lookup(-2076633757))
				{
					if (levelNumberIndex < 9)
					{
						if (listTemplate == null)
						{
							EnsureListTemplate();
						}
						// Values are cut to one byte, and tokens after the ninth level number are
						// consumed but not stored.
						listTemplate.GetLevelNumbers()[levelNumberIndex++] = (byte)token.GetIntValue();
					}
					return true;
				}
				break;
			case 'o':
				if (text == StringTable2.Lookup(-2076633785))
				{
					// EnsureListTemplate enables and attaches the template, and the next line
					// immediately disables it again.
					EnsureListTemplate();
					listTemplate.SetEnabled(false);
					listTemplate.Assign(true);
					return true;
				}
				break;
			case 's':
				if (text == StringTable2.Lookup(-2076633743))
				{
					// Appends one byte to the buffer that BeginLevelData created for kind 0;
					// ApplyLevelText decodes the buffer when the data ends.
					levelTextBuffer.Transfer((byte)token.GetIntValue());
					return true;
				}
				break;
			}
			break;
		case 9:
			if (text == StringTable2.Lookup(-2076633713))
			{
				BeginLevelData(token);
				return true;
			}
			break;
		}
		return false;
	}

	private void BeginLevelData(ByteBuffer3 token)
	{
		// The kind is recorded before the switch, so kinds other than 0 to 3 are stored without
		// resetting any counter.
		dataKind = token.GetIntValue();
		switch (dataKind)
		{
		case 0:
			levelTextBuffer = new ByteBuffer();
			break;
		case 1:
			levelNumberIndex = 0;
			break;
		case 2:
			numberStyleValue = 0;
			numberStyleByteIndex = 0;
			break;
		case 3:
			flagsByteIndex = 0;
			break;
		}
	}

	/// <summary>
	/// Only level text needs a final step; the other kinds write each value into the template as
	/// its byte arrives.
	/// </summary>
	private void EndLevelData()
	{
		if (dataKind == 0)
		{
			ApplyLevelText();
		}
	}

	private void ApplyLevelText()
	{
		// The first two buffered bytes are skipped and the rest is decoded as UTF-16
		// little-endian. A 6-byte buffer therefore yields 4 bytes, or 2 characters, and a buffer
		// of 2 bytes or fewer leaves the template unchanged.
		int num = levelTextBuffer.GetLength() - 2;
		if (num <= 0)
		{
			return;
		}
		byte[] array = new byte[num];
		levelTextBuffer.Transfer(2, array, 0, num);
		if (listTemplate == null)
		{
			EnsureListTemplate();
		}
		listTemplate.Assign(Encoding.Unicode.GetString(array));
	}

	/// <summary>
	/// The template is attached to the format on every call, not only when it is created, because
	/// the current format can have been cleared or can come from a different host since the last
	/// list token.
	/// </summary>
	private void EnsureListTemplate()
	{
		if (listTemplate == null)
		{
			listTemplate = new FontBuilder();
		}
		listTemplate.SetEnabled(true);
		GetFormat().SetListTemplate(listTemplate);
	}

	/// <summary>
	/// The collection is created on first use. After the stop is added, a fresh stop replaces it so
	/// that later alignment or leader tokens do not change the stop already stored.
	/// </summary>
	private void AddTabStop(ByteBuffer3 token)
	{
		if (GetFormat().GetTabStops() == null)
		{
			GetFormat().SetTabStops(new ZenbeMex.TabStopCollection());
		}
		currentTabStop.SetPosition(token.GetIntValue());
		GetFormat().GetTabStops().Add(currentTabStop);
		currentTabStop = new ZenbeMex.TabStop();
	}

	/// <summary>
	/// Tries each name table in a fixed order and stops at the first match; int.MinValue means the
	/// name was not found in that table. Returns false when no table knows the name.
	/// </summary>
	protected override bool HandleEnumToken(ByteBuffer3 token)
	{
		int num = EnumNameTables2.ParagraphAlignmentFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1610, (ZenbeMex.ParagraphAlignment)num);
			return true;
		}
		num = EnumNameTables2.BaselineAlignmentFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1510, (ZenbeMex.BaselineAlignment)num);
			return true;
		}
		num = EnumNameTables2.TabLeaderFromName(token.GetName());
		if (num != int.MinValue)
		{
			currentTabStop.Leader = (ZenbeMex.TabLeader)num;
			return true;
		}
		num = EnumNameTables2.HorizontalAlignmentFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1290, (ZenbeMex.Drawing.HorizontalAlignment)num);
			return true;
		}
		num = EnumNameTables2.VerticalAlignmentFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1300, (ZenbeMex.Drawing.VerticalAlignment)num);
			return true;
		}
		num = EnumNameTables2.RelativeHorizontalPositionFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1320, (ZenbeMex.Drawing.RelativeHorizontalPosition)num);
			return true;
		}
		num = EnumNameTables2.RelativeVerticalPositionFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1330, (ZenbeMex.Drawing.RelativeVerticalPosition)num);
			return true;
		}
		num = EnumNameTables2.TextureIndexFromName(token.GetName());
		if (num != int.MinValue)
		{
			TextureHelper.ApplyShading(GetShading(), (ZenbeMex.TextureIndex)num);
			return true;
		}
		num = EnumNameTables2.TextOrientationFromName(token.GetName());
		if (num != int.MinValue)
		{
			GetFormat().SetValue(1480, (ZenbeMex.TextOrientation)num);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Values that pass the RTF check are written straight into the format. Any other value is not
	/// stored and is passed to the reader together with a looked-up message string.
	/// </summary>
	private void SetValidatedValue(int key, int value)
	{
		if (ParagraphFormatData2.IsValidForFormat(value, ZenbeMex.LoadFormat.Rtf))
		{
			GetFormat()[key] = value;
		}
		else
		{
			GetReader().Process(StringTable2.Lookup(-2076335916), new object[] { value });
		}
	}

	/// <summary>
	/// Resolved afresh on every call through GetHost, so writes always follow the host that is
	/// current at that moment.
	/// </summary>
	private ParagraphFormatData2 GetFormat()
	{
		return GetHost().ParagraphFormat;
	}

	private IListFormatHost GetHost()
	{
		if (host == null)
		{
			return GetReader().GetState().GetParagraphHost();
		}
		return host;
	}

	/// <summary>
	/// Shading is obtained through TextureHelper from the current format under key 1460 each time
	/// it is needed.
	/// </summary>
	private ZenbeMex.Shading GetShading()
	{
		return TextureHelper.ApplyShading(GetFormat(), 1460);
	}
}
