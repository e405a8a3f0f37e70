/*
 * Serializes a paragraph's keyed attribute set through the context's writer. WriteOpen picks the
 * layout: a single properties element when the attributes carry no revision object, or a two-pass
 * layout when they do. That layout is the outer element holding one property set, then a change
 * element built from the revision object, then an inner element holding the original attributes
 * with the list change skipped. WriteProperties does the actual work for every pass: it gathers
 * values by integer key into locals, then emits them in one fixed order. Write is the entry point
 * and closes whatever element WriteOpen leaves open.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal static class ParagraphPropertiesWriter
{
	internal static void Write(cwa attributes, HFa context)
	{
		// A true result from WriteOpen means exactly one element is still open, so it is closed
		// here; on false nothing was written and nothing is closed.
		if (ParagraphPropertiesWriter.WriteOpen(attributes, context))
		{
			context.HFa1RIc().vJ1RIi();
		}
	}

	/// <summary>
	/// Returns false without writing for null or empty attributes. Callers that use this directly
	/// instead of Write must close the element it leaves open when it returns true.
	/// </summary>
	internal static bool WriteOpen(cwa attributes, HFa context)
	{
		bool result;
		if (attributes == null || attributes.Df1RIr() == 0)
		{
			result = false;
		}
		else
		{
			rGa writer = context.HFa1RIc();
			// Only a non-null r() selects the two-pass layout; otherwise a single pass opens its
			// own element and may still return false if no entry produces output.
			if (((bwa)attributes).r() == null)
			{
				result = ParagraphPropertiesWriter.WriteProperties(attributes, true, context, false);
			}
			else
			{
				writer.vJ1RIb(iEb.i(-613307214));
				// The set derived by sY.a and adjusted by bwa1RIb goes into the outer element,
				// which is already open, so it is written without a start element. Its result is
				// ignored, so this branch returns true even if that set writes nothing.
				bwa previous = sY.a<cwa>(attributes);
				previous.bwa1RIb();
				ParagraphPropertiesWriter.WriteProperties(previous, false, context, false);
				// Opens the change element from the revision object; the inner element, written
				// next, is closed by name and the change element by rGa1RIga, leaving only the
				// outer one open.
				writer.rGa1RIW(((bwa)attributes).r(), iEb.i(-612369355), context.HFa1RIg());
				writer.vJ1RIb(iEb.i(-613307214));
				// The last argument, skipListChange, is true here so key 1125 is ignored in this
				// pass.
				ParagraphPropertiesWriter.WriteProperties(attributes, false, context, true);
				writer.vJ1RIc(iEb.i(-613307214));
				writer.rGa1RIga();
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Every entry is first counted, then uncounted if it will produce no output, so writtenCount
	/// ends as the number of entries that will write something. When it is zero the method writes
	/// nothing, not even the start element, and returns false. Input order does not matter, because
	/// the emission order is fixed below. If a key repeats, the later value overwrites the earlier
	/// one in its local, yet both were counted.
	/// </summary>
	private static bool WriteProperties(bwa attributes, bool startElement, HFa context, bool skipListChange)
	{
		bool result;
		rGa writer = context.HFa1RIc();
		bool isOoxml = context.GFa1RIi();
		// isStrict can only be true when isOoxml is true.
		bool isStrict = (isOoxml ? context.HFa1RIe() == pbb.Iso29500_2008_Strict : false);
		int writtenCount = 0;
		string styleName = null;
		object styleExtra = null;
		object styleLinked = null;
		object keepNext = null;
		object keepLines = null;
		object pageBreakBefore = null;
		string dropCap = null;
		object dropCapLines = null;
		object frameWidth = null;
		object frameHeight = null;
		string frameHeightRule = null;
		object frameVSpace = null;
		object frameHSpace = null;
		string frameWrap = null;
		string frameVAnchor = null;
		string frameHAnchor = null;
		object frameX = null;
		string frameXAlign = null;
		object frameY = null;
		string frameYAlign = null;
		object frameAnchorLock = null;
		object widowControl = null;
		object listId = null;
		object listLevel = null;
		Zab listChange = null;
		object suppressLineNumbers = null;
		Border topBorder = null;
		Border leftBorder = null;
		Border bottomBorder = null;
		Border rightBorder = null;
		Border betweenBorder = null;
		Border barBorder = null;
		Shading shading = null;
		TabStopCollection tabStops = null;
		object suppressAutoHyphens = null;
		object kinsoku = null;
		object wordWrap = null;
		object overflowPunctuation = null;
		object topLinePunctuation = null;
		object autoSpaceEastAsian = null;
		object autoSpaceNumbers = null;
		object bidi = null;
		object adjustRightIndent = null;
		object snapToGrid = null;
		object spaceBefore = null;
		object spaceBeforeLines = null;
		object spaceBeforeAuto = null;
		object spaceAfter = null;
		object spaceAfterLines = null;
		object spaceAfterAuto = null;
		object lineSpacing = null;
		string lineSpacingRule = null;
		object ooxmlOnlySetting = null;
		object leftIndent = null;
		object rightIndent = null;
		object hangingIndent = null;
		object firstLineIndent = null;
		object leftIndentChars = null;
		object rightIndentChars = null;
		object hangingIndentChars = null;
		object firstLineIndentChars = null;
		object contextualSpacing = null;
		object mirrorIndents = null;
		string alignment = null;
		string textDirection = null;
		string textAlignment = null;
		object outlineLevel = null;
		object extraElementRequested = null;
		for (int i = 0; i < attributes.Df1RIr(); i++)
		{
			int key = attributes.Df1RIG(i);
			object value = attributes.Df1RIE(i);
			// Counted before the switch; each case that ends up writing nothing decrements it
			// again.
			writtenCount++;
			switch (key)
			{
				case 1000:
				{
					int styleIndex = (int)value;
					// Index 0, or an index rejected by Ceb.f, yields no style name and is not
					// counted.
					if (styleIndex != 0 && Ceb.f(styleIndex))
					{
						styleName = context.HFa1RIb(styleIndex);
					}
					else
					{
						styleName = null;
						writtenCount--;
					}
					if (styleName == null)
					{
						break;
					}
					Style style = context.HFa1RIa().Styles.Ca(styleIndex, false);
					// A resolved style is kept only when it is not a list style and
					// writer.rGa1RIka() is false; otherwise the name is dropped and uncounted.
					if (style.Type != StyleType.List && !writer.rGa1RIka())
					{
						break;
					}
					styleName = null;
					writtenCount--;
					break;
				}
				case 1590:
				{
					styleExtra = OXa.b((fdb)value);
					break;
				}
				case 1585:
				{
					styleLinked = value;
					break;
				}
				case 1050:
				{
					keepNext = value;
					break;
				}
				case 1040:
				{
					keepLines = value;
					break;
				}
				case 1060:
				{
					pageBreakBefore = value;
					break;
				}
				case 1440:
				{
					dropCap = OXa.f((DropCapPosition)value);
					break;
				}
				case 1450:
				{
					dropCapLines = value;
					break;
				}
				case 1310:
				{
					frameWidth = value;
					break;
				}
				case 1500:
				{
					frameVSpace = value;
					break;
				}
				case 1490:
				{
					frameHSpace = value;
					break;
				}
				case 1340:
				{
					frameWrap = OXa.p((WrapType)value, isOoxml);
					break;
				}
				case 1320:
				{
					frameHAnchor = OXa.l((RelativeHorizontalPosition)value);
					break;
				}
				case 1330:
				{
					frameVAnchor = OXa.n((RelativeVerticalPosition)value);
					break;
				}
				case 1292:
				{
					// An x of zero is stored as null so no value reaches the writer, yet the entry
					// stays counted and can still cause the element to be opened.
					frameX = (value != null && (int)value == 0 ? null : value);
					break;
				}
				case 1290:
				{
					frameXAlign = OXa.j((HorizontalAlignment)value);
					break;
				}
				case 1302:
				{
					frameY = (value != null && (int)value == 0 ? null : value);
					break;
				}
				case 1300:
				{
					frameYAlign = OXa.h((VerticalAlignment)value);
					break;
				}
				case 1430:
				{
					// One entry supplies both the frame height value and its rule.
					ika frameHeightValue = (ika)value;
					frameHeightRule = OXa.r(frameHeightValue.c(), isOoxml);
					frameHeight = frameHeightValue.e();
					break;
				}
				case 1520:
				{
					frameAnchorLock = value;
					break;
				}
				case 1470:
				{
					widowControl = value;
					break;
				}
				case 1120:
				{
					listId = value;
					break;
				}
				case 1110:
				{
					listLevel = value;
					break;
				}
				case 1130:
				{
					suppressLineNumbers = value;
					break;
				}
				case 1400:
				{
					barBorder = (Border)value;
					// A border for which y() is true is still stored and passed to the writer but
					// is not counted, so such borders alone cannot make the element appear. The
					// other five border cases and shading follow the same rule.
					if (barBorder.y())
					{
						writtenCount--;
					}
					break;
				}
				case 1390:
				{
					betweenBorder = (Border)value;
					if (betweenBorder.y())
					{
						writtenCount--;
					}
					break;
				}
				case 1370:
				{
					bottomBorder = (Border)value;
					if (bottomBorder.y())
					{
						writtenCount--;
					}
					break;
				}
				case 1360:
				{
					leftBorder = (Border)value;
					if (leftBorder.y())
					{
						writtenCount--;
					}
					break;
				}
				case 1380:
				{
					rightBorder = (Border)value;
					if (rightBorder.y())
					{
						writtenCount--;
					}
					break;
				}
				case 1350:
				{
					topBorder = (Border)value;
					if (topBorder.y())
					{
						writtenCount--;
					}
					break;
				}
				case 1460:
				{
					shading = (Shading)value;
					if (shading.o())
					{
						writtenCount--;
					}
					break;
				}
				case 1140:
				{
					tabStops = (TabStopCollection)value;
					break;
				}
				case 1410:
				{
					suppressAutoHyphens = value;
					break;
				}
				case 1070:
				{
					kinsoku = value;
					break;
				}
				case 1080:
				{
					wordWrap = value;
					break;
				}
				case 1090:
				{
					overflowPunctuation = value;
					break;
				}
				case 1100:
				{
					topLinePunctuation = value;
					break;
				}
				case 1240:
				{
					autoSpaceEastAsian = value;
					break;
				}
				case 1250:
				{
					autoSpaceNumbers = value;
					break;
				}
				case 1560:
				{
					bidi = value;
					break;
				}
				case 1270:
				{
					adjustRightIndent = value;
					break;
				}
				case 1260:
				{
					snapToGrid = value;
					break;
				}
				case 1220:
				{
					spaceAfter = value;
					break;
				}
				case 1225:
				{
					spaceAfterLines = value;
					break;
				}
				case 1230:
				{
					spaceAfterAuto = value;
					break;
				}
				case 1200:
				{
					spaceBefore = value;
					break;
				}
				case 1205:
				{
					spaceBeforeLines = value;
					break;
				}
				case 1210:
				{
					spaceBeforeAuto = value;
					break;
				}
				case 1650:
				{
					// One entry supplies both the spacing value and its rule.
					Pra lineSpacingValue = (Pra)value;
					lineSpacing = lineSpacingValue.f();
					lineSpacingRule = OXa.t(lineSpacingValue.h(), isOoxml);
					break;
				}
				case 1145:
				{
					ooxmlOnlySetting = value;
					break;
				}
				case 1170:
				{
					// The signed value is split in two. A negative value becomes a positive
					// hanging indent, so -360 gives hangingIndent 360 and leaves firstLineIndent
					// null. Zero or a positive value goes to firstLineIndent.
					if ((int)value < 0)
					{
						hangingIndent = -(int)value;
					}
					else
					{
						firstLineIndent = value;
					}
					break;
				}
				case 1160:
				{
					leftIndent = value;
					break;
				}
				case 1150:
				{
					rightIndent = value;
					break;
				}
				case 1175:
				{
					// Same split as key 1170, applied to the character-based indent.
					if ((int)value < 0)
					{
						hangingIndentChars = -(int)value;
					}
					else
					{
						firstLineIndentChars = value;
					}
					break;
				}
				case 1165:
				{
					leftIndentChars = value;
					break;
				}
				case 1155:
				{
					rightIndentChars = value;
					break;
				}
				case 1022:
				{
					contextualSpacing = value;
					break;
				}
				case 1660:
				{
					mirrorIndents = value;
					break;
				}
				case 1020:
				{
					// The alignment mapping depends on both isOoxml and the context's version
					// value.
					alignment = OXa.v((ParagraphAlignment)value, isOoxml, context.HFa1RIe());
					break;
				}
				case 1480:
				{
					textDirection = Vua.R((TextOrientation)value, isOoxml, context.HFa1RIe());
					break;
				}
				case 1510:
				{
					textAlignment = OXa.d((BaselineAlignment)value);
					break;
				}
				case 1280:
				{
					outlineLevel = (int)value;
					break;
				}
				case 1670:
				{
					extraElementRequested = (bool)value;
					break;
				}
				case 1125:
				{
					// In the current-formatting pass of a tracked change the list change is
					// ignored and, as it writes nothing, not counted.
					if (skipListChange)
					{
						writtenCount--;
						break;
					}
					listChange = (Zab)value;
					// The list change is kept only when g() is true; otherwise it is cleared and
					// uncounted.
					if (listChange.g())
					{
						break;
					}
					listChange = null;
					writtenCount--;
					break;
				}
				// Key 10010, like any unknown key below, is consumed without output.
				case 10010:
				{
					writtenCount--;
					break;
				}
				default:
				{
					writtenCount--;
					break;
				}
			}
		}
		if (writtenCount == 0)
		{
			result = false;
		}
		else
		{
			// When startElement is false the caller has already opened the enclosing element, and
			// these children are written into it.
			if (startElement)
			{
				writer.vJ1RIb(iEb.i(-613307214));
			}
			// Absent values stay null when handed to the writer; the order of these calls fixes
			// the output order.
			writer.f(iEb.i(-613311878), styleName);
			writer.c(iEb.i(-612369369), styleExtra);
			writer.c(iEb.i(-612369394), styleLinked);
			writer.c(iEb.i(-612369284), keepNext);
			writer.c(iEb.i(-612369297), keepLines);
			writer.c(iEb.i(-612369327), pageBreakBefore);
			// Drop-cap and frame settings go into one element as name/value pairs; many of the
			// names switch on isOoxml.
			writer.x(iEb.i(-612369479), new object[] { isOoxml ? iEb.i(-612369512) : iEb.i(-612369495), dropCap, iEb.i(-612369528), dropCapLines, iEb.i(-612422858), frameWidth, iEb.i(-612369530), frameHeight, isOoxml ? iEb.i(-612369439) : iEb.i(-612369424), frameHeightRule, isOoxml ? iEb.i(-612369460) : iEb.i(-612369441), frameVSpace, isOoxml ? iEb.i(-612369622) : iEb.i(-612369603), frameHSpace, iEb.i(-612369637), frameWrap, isOoxml ? iEb.i(-612369658) : iEb.i(-612369642), frameVAnchor, isOoxml ? iEb.i(-612369562) : iEb.i(-612369546), frameHAnchor, iEb.i(-612369578), frameX, isOoxml ? iEb.i(-612369744) : iEb.i(-612369600), frameXAlign, iEb.i(-612369759), frameY, isOoxml ? iEb.i(-612369781) : iEb.i(-612369765), frameYAlign, isOoxml ? iEb.i(-612369684) : iEb.i(-612369672), frameAnchorLock });
			writer.c(iEb.i(-612369711), widowControl);
			bool hasListLevel = listLevel != null;
			bool hasListId = listId != null;
			// When isOoxml is false, these two context strings can force the list element even
			// without list keys. They are not counted, though, so they appear only when some other
			// entry was counted.
			string auxListInfo = (isOoxml ? null : context.HFa1RIk());
			string auxListText = (isOoxml ? null : context.HFa1RIl());
			// listChange is already null unless g() was true, and it stays null when
			// skipListChange was set.
			bool hasListChange = listChange != null && listChange.g();
			if (hasListLevel || hasListId || hasListChange || auxListInfo != null || auxListText != null)
			{
				writer.vJ1RIb(isOoxml ? iEb.i(-612369867) : iEb.i(-612369724));
				if (hasListLevel)
				{
					writer.c(iEb.i(-613311784), listLevel);
				}
				if (hasListId)
				{
					writer.c(isOoxml ? iEb.i(-613311866) : iEb.i(-612369885), listId);
				}
				if (auxListInfo != null)
				{
					writer.f(iEb.i(-612369890), auxListInfo);
				}
				if (auxListText != null)
				{
					writer.f(iEb.i(-612369909), auxListText);
				}
				if (hasListChange)
				{
					writer.rGa1RIja(listChange, context.HFa1RIg());
				}
				writer.vJ1RIi();
			}
			writer.c(isOoxml ? iEb.i(-612369822) : iEb.i(-612369799), suppressLineNumbers);
			// All six borders go into one element as name/value pairs.
			writer.y(iEb.i(-612369842), new object[] { iEb.i(-612371835), topBorder, iEb.i(-612371727), leftBorder, iEb.i(-612371732), bottomBorder, iEb.i(-612371747), rightBorder, iEb.i(-612369987), betweenBorder, iEb.i(-612370003), barBorder });
			writer.rGa1RIP(shading);
			ParagraphPropertiesWriter.WriteTabs(tabStops, context);
			writer.c(iEb.i(-612370023), suppressAutoHyphens);
			writer.c(iEb.i(-612370043), kinsoku);
			writer.c(iEb.i(-612369931), wordWrap);
			writer.c(iEb.i(-612369948), overflowPunctuation);
			writer.c(iEb.i(-612369974), topLinePunctuation);
			writer.c(iEb.i(-612370127), autoSpaceEastAsian);
			writer.c(iEb.i(-612370139), autoSpaceNumbers);
			writer.c(iEb.i(-612467288), bidi);
			writer.c(iEb.i(-612370167), adjustRightIndent);
			writer.c(iEb.i(-612370050), snapToGrid);
			writer.x(iEb.i(-612370077), new object[] { iEb.i(-612370093), spaceBefore, isOoxml ? iEb.i(-612370249) : iEb.i(-612370112), spaceBeforeLines, isOoxml ? iEb.i(-612370300) : iEb.i(-612370277), spaceBeforeAuto, iEb.i(-612370194), spaceAfter, isOoxml ? iEb.i(-612370240) : iEb.i(-612370212), spaceAfterLines, isOoxml ? iEb.i(-612370401) : iEb.i(-612370379), spaceAfterAuto, iEb.i(-612370426), lineSpacing, isOoxml ? iEb.i(-612370329) : iEb.i(-612370315), lineSpacingRule });
			// The left and right indent names switch on isStrict; the other names switch on
			// isOoxml.
			writer.x(iEb.i(-612370346), new object[] { isStrict ? iEb.i(-613311973) : iEb.i(-612371727), leftIndent, isStrict ? iEb.i(-612371765) : iEb.i(-612371747), rightIndent, iEb.i(-612370366), hangingIndent, isOoxml ? iEb.i(-612374617) : iEb.i(-612374606), firstLineIndent, isOoxml ? iEb.i(-612374534) : iEb.i(-612374647), leftIndentChars, isOoxml ? iEb.i(-612374576) : iEb.i(-612374548), rightIndentChars, isOoxml ? iEb.i(-612374741) : iEb.i(-612374587), hangingIndentChars, isOoxml ? iEb.i(-612374663) : iEb.i(-612374754), firstLineIndentChars });
			writer.c(iEb.i(-612374674), contextualSpacing);
			writer.c(iEb.i(-612374712), mirrorIndents);
			writer.f(iEb.i(-612374864), alignment);
			writer.f(iEb.i(-612371887), textDirection);
			writer.f(iEb.i(-612374867), textAlignment);
			writer.c(iEb.i(-612374893), outlineLevel);
			// When isOoxml is false the setting is dropped with a MinorFormattingLoss warning. It
			// was still counted, so it can open an element that has nothing from it.
			if (isOoxml)
			{
				writer.c(iEb.i(-612374908), ooxmlOnlySetting);
			}
			else if (ooxmlOnlySetting != null)
			{
				context.HFa1RIf(WarningType.MinorFormattingLoss, iEb.i(-612374806));
			}
			// Written as an empty element only when the flag is true, isOoxml holds and the
			// version is not Ecma376_2006.
			if (extraElementRequested != null && (bool)extraElementRequested && isOoxml && context.HFa1RIe() != pbb.Ecma376_2006)
			{
				writer.vJ1RIf(iEb.i(-612374982));
			}
			// True even when startElement was false and this method opened nothing.
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Writes nothing for a null or empty collection. Otherwise it opens one wrapper element,
	/// writes one child per tab stop and closes the wrapper with vJ1RIi.
	/// </summary>
	private static void WriteTabs(TabStopCollection tabStops, HFa context)
	{
		if (tabStops != null && tabStops.Count != 0)
		{
			rGa writer = context.HFa1RIc();
			writer.vJ1RIb(iEb.i(-612374994));
			for (int i = 0; i < tabStops.Count; i++)
			{
				TabStop tabStop = tabStops[i];
				string leader = OXa.x(tabStop.Leader, context.GFa1RIi());
				// Positions below -31680 are raised to it: -40000 becomes -31680, while -100 is
				// kept.
				int position = Math.Max(tabStop.c(), -31680);
				// A leader equal to this fixed string is passed as null instead of its text.
				object leaderValue = (leader != iEb.i(-612898600) ? leader : null);
				// The alignment mapping also depends on whether the version is the strict one.
				writer.x(iEb.i(-613310343), new object[] { iEb.i(-613312811), OXa.z(tabStop.Alignment, context.GFa1RIi(), context.HFa1RIe() == pbb.Iso29500_2008_Strict), iEb.i(-613310031), leaderValue, iEb.i(-612368565), position });
			}
			writer.vJ1RIi();
		}
	}
}
