/*
 * Builds a ParagraphFormat3 from a paragraph node, or from a table row through its last cell's
 * last paragraph, by walking every property id in the node's resolved property source.
 * ConvertParagraph resets the per-call fields, then offers each non-null value to the frame,
 * border, flag and indent helpers in that order before its own switch, so an id a helper accepts
 * never reaches the switch. After the loop it applies auto spacing, the list level and frame
 * finishing, then attaches the built collections and the flags derived from the node's position.
 * The format under construction lives in instance fields, so calls on one converter must not
 * overlap.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

internal sealed class ParagraphConverter {
	private readonly MappingCaches caches;

	private readonly RenderingState renderingState;

	/// <summary>
	/// Reset to true on each conversion and cleared only by ids 1292 and 1290; ApplyFrame reads it
	/// to decide whether to force a left alignment.
	/// </summary>
	private bool horizontalPositionIsDefault;

	/// <summary>
	/// Rule and height (next field) are only recorded during the loop; ApplyFrame combines them
	/// into the frame, and only when a frame is kept.
	/// </summary>
	private HeightRule frameHeightRule;

	private int frameHeight;

	private BorderCollection3 borders;

	private ParagraphFormat3 paragraphFormat;

	private TabStopList2 tabStops;

	/// <summary>
	/// Same ids as the positional cases in TryApplyFrameProperty; ShouldIgnoreFrame treats a
	/// preceding paragraph holding any of them as framed.
	/// </summary>
	private static int[] framePropertyIds = new int[6] { 1292, 1302, 1290, 1320, 1300, 1330 };

	/// <summary>
	/// Ids looked up on the first row of a preceding table by ShouldIgnoreFrame.
	/// </summary>
	private static int[] tableFramePropertyIds = new int[6] { 4170, 4190, 4180, 4150, 4200, 4160 };

	internal ParagraphConverter(MappingCaches caches, RenderingState renderingState)
	{
		this.caches = caches;
		this.renderingState = renderingState;
	}

	internal ParagraphFormat3 ConvertParagraph(Node node)
	{
		// For a row this reads the last cell's last paragraph; for a paragraph inside a comment
		// only the auto-space and border values survive.
		ParagraphFormatData2 properties = GetParagraphProps(node, renderingState);
		paragraphFormat = new ParagraphFormat3(caches);
		borders = new BorderCollection3(caches, false);
		tabStops = new TabStopList2(caches, false);
		BorderCollection2 shadingBuilder = new BorderCollection2(caches, false);
		ListLevelProperties listProperties = new ListLevelProperties(caches, false);
		// Clearing the frame first means the GetFrame(false) null check in ApplyFrame reflects
		// only the frame ids met in this call.
		paragraphFormat.Frame((FrameFormat2)null);
		// The auto flags are only collected here; ApplyAutoSpacing acts on them after the loop,
		// because it also depends on the document's compatibility options.
		bool spaceBeforeAuto = false;
		bool spaceAfterAuto = false;
		horizontalPositionIsDefault = true;
		// Frame height starts from the default for id 1430 and is converted here; if the
		// properties carry 1430, TryApplyFrameProperty overwrites it with that height, also
		// converted.
		HeightSpec height = (HeightSpec)ParagraphFormatData2.GetDefaultValue(1430);
		frameHeight = UnitConverter.dpqw(height.dgvs());
		frameHeightRule = height.dgvr();
		ColumnPropertySource source = properties;
		for (int i = 0; i < source.bfvw(); i++)
		{
			int item = source.bfwe(i);
			object obj = source.bfwd(i);
			// The first helper that recognises the id consumes it and returns true. A null value
			// skips the id entirely, so the switch below sees only non-null ids that no helper
			// handles.
			if (obj == null || TryApplyFrameProperty(item, obj) || TryApplyBorder(item, obj) || TryApplyFlag(item, obj) || TryApplyIndent(item, obj))
			{
				continue;
			}
			switch (item)
			{
			// Ids not listed anywhere are silently ignored.
			default:
				continue;
			case 1410:
				paragraphFormat.DoNotUseHtmlParagraphAutoSpacing((bool)obj);
				continue;
			case 1460:
			{
				Shading shadingValue = (Shading)obj;
				// The two colours are converted before being stored; the third call is the
				// overload of awhe taking the texture.
				shadingBuilder.awhe(ColorConverter2.cbkb(shadingValue.fikj()));
				shadingBuilder.awhf(ColorConverter2.cbkb(shadingValue.fiki()));
				shadingBuilder.awhe(shadingValue.Texture);
				continue;
			}
			case 1140:
				ApplyTabStops(obj);
				continue;
			case 1200:
				paragraphFormat.LeftIndentChars(UnitConverter.dpqw((int)obj));
				continue;
			case 1205:
				paragraphFormat.RightIndentChars((int)obj);
				continue;
			case 1210:
				spaceBeforeAuto = (bool)obj;
				continue;
			case 1220:
				paragraphFormat.FirstLineIndentChars(UnitConverter.dpqw((int)obj));
				continue;
			case 1225:
				paragraphFormat.SpaceBeforeLines((int)obj);
				continue;
			case 1230:
				spaceAfterAuto = (bool)obj;
				continue;
			case 1650:
			{
				LineSpacing2 lineSpacing = (LineSpacing2)obj;
				paragraphFormat.LineSpacing(UnitConverter.dpqw(lineSpacing.GetSpacing()));
				paragraphFormat.LineSpacingRule(lineSpacing.GetRule());
				continue;
			}
			case 1020:
				paragraphFormat.Alignment((ParagraphAlignment)obj);
				continue;
			case 1130:
				paragraphFormat.Hyphenate((bool)obj);
				continue;
			case 1040:
				paragraphFormat.KeepLinesTogether((bool)obj);
				continue;
			case 1050:
				paragraphFormat.PageBreakBefore((bool)obj);
				continue;
			case 1270:
				paragraphFormat.ContextualSpacing((bool)obj);
				continue;
			case 1060:
				paragraphFormat.SuppressLineNumbers((bool)obj);
				continue;
			case 1470:
				paragraphFormat.SuppressAutoHyphens((bool)obj);
				continue;
			case 1022:
				paragraphFormat.Bidi((bool)obj);
				continue;
			case 1000:
				paragraphFormat.ListLevel((int)obj);
				continue;
			// Ids 1110 and 1120 only fill listProperties; ApplyListLevel resolves the actual list
			// level from them once all properties are seen.
			case 1110:
				listProperties.TextIndent((int)obj);
				continue;
			case 1120:
				listProperties.StartAt((int)obj);
				continue;
			case 1280:
				paragraphFormat.OutlineLevel((OutlineLevel)obj);
				continue;
			case 1080:
				paragraphFormat.AutoSpaceDN((bool)obj);
				continue;
			case 1510:
				paragraphFormat.TextAlignment((BaselineAlignment)obj);
				continue;
			// Any of these four ids switches AdjustRightIndent on whatever its value, since only
			// non-null values get this far.
			case 12:
			case 14:
			case 1125:
			case 10010:
				paragraphFormat.AdjustRightIndent(true);
				continue;
			}
		}
		// These steps must follow the loop because they read state it gathered; for example,
		// ApplyFrame uses frameHeight, frameHeightRule and horizontalPositionIsDefault.
		ApplyAutoSpacing(node, spaceBeforeAuto, spaceAfterAuto);
		ApplyListLevel(node, listProperties);
		ApplyFrame(node, properties);
		paragraphFormat.Shading(BorderCollection3.cuas(borders));
		paragraphFormat.Borders(BorderCollection2.awhe(shadingBuilder));
		paragraphFormat.TextBoxOptions(TabStopList2.endj(tabStops));
		// These two values come from the node's position and children, not from its property set.
		paragraphFormat.NoEastAsianBreak(IsLastInCellStructuredTag(node));
		paragraphFormat.ContainerStyle(GetFloatingWrapMode(node));
		return paragraphFormat;
	}

	/// <summary>
	/// Picks mask 265 for a paragraph and 1 for a row, and adds 16 when the revision settings' blgl
	/// check is false. For a paragraph under a Comment node it returns a new property set that
	/// copies only auto-space-DE and the six border values, so any other formatting is dropped.
	/// </summary>
	internal static ParagraphFormatData2 GetParagraphProps(Node node, RenderingState state)
	{
		ParagraphPropertyId propertyIds = (ParagraphPropertyId)((node.NodeType == NodeType.Paragraph) ? 265 : 1);
		if (!state.GetRevisionSettings().blgl())
		{
			propertyIds |= (ParagraphPropertyId)16;
		}
		ParagraphFormatData2 properties = ((node.NodeType == NodeType.Paragraph) ? ((Paragraph)node).fheo(propertyIds) : GetLastParagraphProps((Row)node, propertyIds));
		if (node.NodeType == NodeType.Paragraph && node.GetAncestor(NodeType.Comment) != null)
		{
			ParagraphFormatData2 commentProperties = new ParagraphFormatData2();
			commentProperties.SetAutoSpaceDe(properties.GetAutoSpaceDe());
			commentProperties.SetTopBorder(properties.GetTopBorder());
			commentProperties.SetBottomBorder(properties.GetBottomBorder());
			commentProperties.SetLeftBorder(properties.GetLeftBorder());
			commentProperties.SetRightBorder(properties.GetRightBorder());
			commentProperties.SetHorizontalBorder(properties.GetHorizontalBorder());
			commentProperties.SetVerticalBorder(properties.GetVerticalBorder());
			return commentProperties;
		}
		return properties;
	}

	/// <summary>
	/// Classifies a paragraph by its visible children. It returns 0 for a non-paragraph node or
	/// when visible inline content is found (scanning stops there), 2 when nothing visible is
	/// found, and 1 when only visible floating shapes are found. Example: one visible
	/// square-wrapped shape plus a hidden inline one gives 1; adding a visible text node gives 0.
	/// </summary>
	internal static StyleReference GetFloatingWrapMode(Node node)
	{
		if (node.NodeType != NodeType.Paragraph)
		{
			return (StyleReference)0;
		}
		// Same document setting that ApplyFrame checks; it changes how field characters are judged
		// below.
		bool isCompatibilityMode = node.fgza().fcyf().bydq.figy();
		Paragraph paragraph = (Paragraph)node;
		bool hasVisibleFloating = false;
		bool hasVisibleInline = false;
		for (Node child = paragraph.fcoc(); child != null; child = child.fgze())
		{
			if (child.NodeType == NodeType.Shape)
			{
				Shape shape = (Shape)child;
				bool isVisible = !shape.Font.Hidden;
				if (shape.WrapType == WrapType.Inline)
				{
					if (isVisible)
					{
						hasVisibleInline = true;
						break;
					}
				}
				else
				{
					// Floating shapes never end the scan; a hidden one leaves the flag unchanged.
					hasVisibleFloating |= isVisible;
				}
			}
			else if (IsFieldChar(child))
			{
				FieldRange field = FieldRange.Create((FieldChar)child);
				if (FieldTypes.IsEntryField(field.GetFieldTypeValue()))
				{
					// For these field types the whole field is jumped over: the cursor moves to
					// the field end when it lies in this paragraph, otherwise to paragraph.fcod(),
					// and continue then advances from there.
					child = ((field.GetEnd().ParentNode == paragraph) ? field.GetEnd() : paragraph.fcod());
					continue;
				}
				// In this mode a field character counts as visible inline content on its own, and
				// field codes are not skipped.
				if (isCompatibilityMode)
				{
					if (IsVisibleContent(child))
					{
						hasVisibleInline = true;
						break;
					}
					continue;
				}
				// A separator, or a visible field start, whose field has a separator makes the
				// scan jump to that separator, so the field code is not examined. A separator in
				// another paragraph ends the scan with the flags as they stand.
				if (child.NodeType != NodeType.FieldEnd && (child.NodeType != NodeType.FieldStart || IsVisibleContent(child)) && field.GetSeparator() != null)
				{
					if (field.GetSeparator().ParentNode != paragraph)
					{
						break;
					}
					child = field.GetSeparator();
				}
			}
			else if (child is IParagraphSource && IsVisibleContent(child))
			{
				hasVisibleInline = true;
				break;
			}
		}
		if (hasVisibleInline)
		{
			return (StyleReference)0;
		}
		if (!hasVisibleFloating)
		{
			return (StyleReference)2;
		}
		return (StyleReference)1;
	}

	/// <summary>
	/// Reads the row's last cell's last paragraph with the given mask; ShouldIgnoreFrame also uses
	/// this for a table's last row.
	/// </summary>
	private static ParagraphFormatData2 GetLastParagraphProps(Row row, ParagraphPropertyId propertyIds)
	{
		return row.LastCell.LastParagraph.fheo(propertyIds);
	}

	/// <summary>
	/// Ids pair up on one target: 1160/1165, 1170/1175 and 1150/1155. The second id of each pair,
	/// when non-zero, writes its raw value and raises a marker (KeepWithNext, KeepTogether or
	/// WidowControl). A raised marker makes the first id's converted value ignored, so the non-zero
	/// second id wins in either order. Returns false for ids outside this set.
	/// </summary>
	private bool TryApplyIndent(int id, object value)
	{
		switch (id)
		{
		case 1160:
			// Also skipped when KeepTogether is set with a negative LeftIndent, because case 1175
			// has already fixed RightIndent for that situation.
			if (!(paragraphFormat.KeepWithNext() || (paragraphFormat.KeepTogether() && paragraphFormat.LeftIndent() < 0)))
			{
				paragraphFormat.RightIndent(UnitConverter.dpqw((int)value));
			}
			break;
		case 1165:
			// Zero counts as unset: it neither overrides the value nor raises the marker.
			if ((int)value != 0)
			{
				paragraphFormat.RightIndent((int)value);
				paragraphFormat.KeepWithNext(true);
			}
			break;
		case 1592:
			paragraphFormat.SpaceBefore(UnitConverter.dpqw((int)value));
			break;
		case 1170:
			if (!paragraphFormat.KeepTogether())
			{
				paragraphFormat.LeftIndent(UnitConverter.dpqw((int)value));
			}
			break;
		case 1175:
			if ((int)value != 0)
			{
				paragraphFormat.LeftIndent((int)value);
				paragraphFormat.KeepTogether(true);
				// Example: 1175 = -200 gives LeftIndent -200 and KeepTogether true, and
				// RightIndent becomes 0 unless KeepWithNext was already raised by 1165.
				if (paragraphFormat.LeftIndent() < 0 && !paragraphFormat.KeepWithNext())
				{
					paragraphFormat.RightIndent(0);
				}
			}
			break;
		case 1150:
			if (!paragraphFormat.WidowControl())
			{
				paragraphFormat.FirstLineIndent(UnitConverter.dpqw((int)value));
			}
			break;
		case 1155:
			if ((int)value != 0)
			{
				paragraphFormat.FirstLineIndent((int)value);
				paragraphFormat.WidowControl(true);
			}
			break;
		case 1593:
			paragraphFormat.SpaceAfter(UnitConverter.dpqw((int)value));
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Copies six boolean ids straight into the format; any other id returns false.
	/// </summary>
	private bool TryApplyFlag(int id, object value)
	{
		switch (id)
		{
		case 1240:
			paragraphFormat.SnapToGrid((bool)value);
			break;
		case 1250:
			paragraphFormat.Mirror((bool)value);
			break;
		case 1560:
			paragraphFormat.SuppressOverlap((bool)value);
			break;
		case 1260:
			paragraphFormat.OutlineMode((bool)value);
			break;
		case 1070:
			paragraphFormat.WordWrap((bool)value);
			break;
		case 1090:
			paragraphFormat.AutoSpaceDE((bool)value);
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Every case except 1430 writes through paragraphFormat.Frame(), so ApplyFrame then finds a
	/// frame. Id 1430 only records height and rule. Ids outside this set return false.
	/// </summary>
	private bool TryApplyFrameProperty(int id, object value)
	{
		switch (id)
		{
		case 1292:
			horizontalPositionIsDefault = false;
			paragraphFormat.Frame().ewnv(UnitConverter.dpqw((int)value));
			break;
		case 1302:
			paragraphFormat.Frame().ewnw(UnitConverter.dpqw((int)value));
			break;
		case 1480:
			paragraphFormat.Frame().ewnv((TextOrientation)value);
			break;
		case 1310:
			// A zero or negative value is replaced by int.MinValue before conversion, e.g. both 0
			// and -5 are stored as the converted int.MinValue.
			if ((int)value <= 0)
			{
				value = int.MinValue;
			}
			paragraphFormat.Frame().ewnx(UnitConverter.dpqw((int)value));
			break;
		case 1430:
		{
			HeightSpec height = (HeightSpec)value;
			// Converted like the default height set in ConvertParagraph.
			frameHeight = UnitConverter.dpqw(height.dgvs());
			frameHeightRule = height.dgvr();
			break;
		}
		case 1500:
		{
			// One converted distance is written to two frame setters; 1490 below does the same
			// with the other pair.
			int distance = UnitConverter.dpqw((int)value);
			paragraphFormat.Frame().ewnz(distance);
			paragraphFormat.Frame().ewob(distance);
			break;
		}
		case 1490:
		{
			int distance = UnitConverter.dpqw((int)value);
			paragraphFormat.Frame().ewoa(distance);
			paragraphFormat.Frame().ewoc(distance);
			break;
		}
		case 1340:
			paragraphFormat.Frame().ewnv((WrapType)value);
			break;
		case 1290:
			horizontalPositionIsDefault = false;
			paragraphFormat.Frame().ewnv((HorizontalAlignment)value);
			break;
		case 1320:
			paragraphFormat.Frame().ewnv((RelativeHorizontalPosition)value);
			break;
		case 1300:
			paragraphFormat.Frame().ewnv((VerticalAlignment)value);
			break;
		case 1330:
			paragraphFormat.Frame().ewnv((RelativeVerticalPosition)value);
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// The auto flags only take effect when the document's DoNotUseHTMLParagraphAutoSpacing option
	/// is off. A true flag then writes int.MinValue into the matching setter; otherwise both flags
	/// are dropped.
	/// </summary>
	private void ApplyAutoSpacing(Node node, bool spaceBeforeAuto, bool spaceAfterAuto)
	{
		if (!node.fgza().CompatibilityOptions.DoNotUseHTMLParagraphAutoSpacing)
		{
			if (spaceBeforeAuto)
			{
				paragraphFormat.LeftIndentChars(int.MinValue);
			}
			if (spaceAfterAuto)
			{
				paragraphFormat.FirstLineIndentChars(int.MinValue);
			}
		}
	}

	/// <summary>
	/// With a non-zero StartAt, it looks up a list by that value and a level by TextIndent, then
	/// copies the level's number style, alignment, trailing character and converted fggr. The
	/// result is passed to Tabs even when StartAt is 0.
	/// </summary>
	private void ApplyListLevel(Node node, ListLevelProperties listProperties)
	{
		if (listProperties.StartAt() != 0)
		{
			ListLevel level = node.Document.Lists.fgdl(listProperties.StartAt()).fgdc(listProperties.TextIndent());
			listProperties.NumberStyle(level.NumberStyle);
			listProperties.Alignment(level.Alignment);
			listProperties.TrailingCharacter(level.TrailingCharacter);
			listProperties.RestartAfterLevel(UnitConverter.dpqw(level.fggr()));
		}
		paragraphFormat.Tabs(ListLevelProperties.abpy(listProperties));
	}

	/// <summary>
	/// There are three outcomes. With no frame built, the default frame is used. With a frame,
	/// frame-format properties and ShouldIgnoreFrame false, the frame is finished. Otherwise the
	/// built frame is discarded for the default frame.
	/// </summary>
	private void ApplyFrame(Node node, ParagraphFormatData2 properties)
	{
		if (paragraphFormat.GetFrame(false) == null)
		{
			paragraphFormat.Frame(ParagraphFormat3.defaultFrame);
		}
		else if (properties.IsFrameFormat() && !ShouldIgnoreFrame(node))
		{
			// Drop-cap handling runs before the height and overlap settings are applied.
			ApplyDropCap(properties.GetDropCap(), paragraphFormat.Frame());
			FootnoteScripts.cuxo(paragraphFormat.Frame(), NodeType.Paragraph);
			paragraphFormat.Frame().ewny(FrameFormat2.ewnv(frameHeight, frameHeightRule));
			paragraphFormat.Frame().ewnv(!properties.GetSuppressOverlap());
			// Only when neither 1292 nor 1290 was seen and the frame is page-relative is the
			// horizontal alignment forced to Left.
			if (horizontalPositionIsDefault && paragraphFormat.Frame().ewoh() == RelativeHorizontalPosition.Page)
			{
				paragraphFormat.Frame().ewnv(HorizontalAlignment.Left);
			}
			ColorConverter2.cbkb(paragraphFormat.Frame(), 21537);
			// Without 1302 or 1300, and when the document setting figy is false, the vertical
			// position becomes paragraph-relative.
			if (!properties.bfwa(1302) && !properties.bfwa(1300) && !node.fgza().fcyf().bydq.figy())
			{
				paragraphFormat.Frame().ewnv(RelativeVerticalPosition.Paragraph);
			}
			// The finished frame is passed through FrameFormat2.ewnv, and the returned frame is
			// stored back.
			paragraphFormat.Frame(FrameFormat2.ewnv(paragraphFormat.Frame()));
		}
		else
		{
			paragraphFormat.Frame(ParagraphFormat3.defaultFrame);
		}
	}

	/// <summary>
	/// Returns false unless the node is a paragraph that ends its section and satisfies fhgd.
	/// Outside a Body it then returns true. Inside a Body it returns false when fgzk holds, or when
	/// the previous node is a paragraph with frame ids, or a table whose first row or last
	/// paragraph has frame ids. Otherwise it returns true.
	/// </summary>
	private static bool ShouldIgnoreFrame(Node node)
	{
		if (node.NodeType != NodeType.Paragraph)
		{
			return false;
		}
		Paragraph paragraph = (Paragraph)node;
		if (!paragraph.IsEndOfSection || !paragraph.fhgd())
		{
			return false;
		}
		if (paragraph.fgyy().NodeType == NodeType.Body)
		{
			if (paragraph.fgzk())
			{
				return false;
			}
			Node previous = paragraph.fgzf();
			if (previous.NodeType == NodeType.Paragraph)
			{
				if (HasFrameProperties(((Paragraph)previous).fheo((ParagraphPropertyId)265)))
				{
					return false;
				}
			}
			else if (previous.NodeType == NodeType.Table)
			{
				Table table = (Table)previous;
				if (HasFrameProperties(table.FirstRow.fiuj()))
				{
					return false;
				}
				if (HasFrameProperties(GetLastParagraphProps(table.LastRow, (ParagraphPropertyId)1)))
				{
					return false;
				}
			}
		}
		return true;
	}

	private static bool HasFrameProperties(ParagraphFormatData2 properties)
	{
		return HasAnyProperty(properties, framePropertyIds);
	}

	private static bool HasFrameProperties(TableProperties properties)
	{
		return HasAnyProperty((ColumnPropertySource)properties, tableFramePropertyIds);
	}

	/// <summary>
	/// Returns true at the first id with a non-null value; an empty id array yields false.
	/// </summary>
	private static bool HasAnyProperty(ColumnPropertySource source, int[] ids)
	{
		foreach (int id in ids)
		{
			if (source.bvuf(id) != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps the six border ids to a BorderType and stores a BorderLine built from the Border value
	/// into borders; other ids return false.
	/// </summary>
	private bool TryApplyBorder(int id, object value)
	{
		BorderType borderType;
		switch (id)
		{
		default:
			return false;
		case 1350:
			borderType = BorderType.Top;
			break;
		case 1360:
			borderType = BorderType.Left;
			break;
		case 1380:
			borderType = BorderType.Right;
			break;
		case 1370:
			borderType = BorderType.Bottom;
			break;
		case 1390:
			borderType = BorderType.Horizontal;
			break;
		case 1400:
			borderType = BorderType.Vertical;
			break;
		}
		Border border = (Border)value;
		borders[borderType] = BorderLine.cado(caches, (float)border.fcjh(), border.LineStyle, border.fcjl(), (float)border.DistanceFromText, border.Shadow, border.fcjm(), border.fckc(), false);
		return true;
	}

	/// <summary>
	/// Makes two passes over the collection, both skipping cleared stops. The first counts the kept
	/// stops and passes to endj the index, among kept stops, of each one where fira holds. The
	/// second fills parallel arrays of converted positions, alignments and leaders in that order.
	/// Example: [A, cleared, B with fira] gives count 2, endj(1), and arrays holding A then B.
	/// </summary>
	private void ApplyTabStops(object value)
	{
		TabStopCollection tabStopCollection = (TabStopCollection)value;
		int count = 0;
		for (int i = 0; i < tabStopCollection.Count; i++)
		{
			TabStop tabStop = tabStopCollection[i];
			if (!tabStop.IsClear)
			{
				if (tabStop.fira())
				{
					tabStops.endj(count);
				}
				count++;
			}
		}
		int[] positions = new int[count];
		TabAlignment[] alignments = new TabAlignment[count];
		TabLeader[] leaders = new TabLeader[count];
		int index = 0;
		for (int j = 0; j < tabStopCollection.Count; j++)
		{
			TabStop tabStop = tabStopCollection[j];
			if (!tabStop.IsClear)
			{
				positions[index] = UnitConverter.dpqw(tabStop.fiqw());
				alignments[index] = tabStop.Alignment;
				leaders[index] = tabStop.Leader;
				index++;
			}
		}
		tabStops.endj(positions);
		tabStops.endj(alignments);
		tabStops.endj(leaders);
	}

	/// <summary>
	/// Does nothing for None. Otherwise the frame is switched on via ewnw(true) and wrap always
	/// ends as Square. The vertical position resets to None, relative to Paragraph, when ewnw() is
	/// 0 and there is no non-paragraph vertical offset.
	/// </summary>
	private static void ApplyDropCap(DropCapPosition position, FrameFormat2 frame)
	{
		if (position == DropCapPosition.None)
		{
			return;
		}
		frame.ewnw(true);
		bool hasVerticalOffset = frame.ewoj() && !(frame.ewok() == RelativeVerticalPosition.Paragraph);
		bool resetVertical = frame.ewnw() == 0 && !hasVerticalOffset;
		if (resetVertical)
		{
			frame.ewnv(VerticalAlignment.None);
			frame.ewnv(RelativeVerticalPosition.Paragraph);
		}
		// A column-relative frame qualifies when ewnv() is 0 and it is paragraph-relative
		// vertically; any other frame qualifies exactly when the vertical position was reset.
		bool alignToColumn = ((frame.ewoh() != RelativeHorizontalPosition.Column) ? resetVertical : (frame.ewnv() == 0 && frame.ewok() == RelativeVerticalPosition.Paragraph));
		bool hasHorizontalPosition = (int)frame.ewog() != 0;
		if (alignToColumn && !hasHorizontalPosition)
		{
			// With no horizontal position set, the alignment becomes the negated integer value of
			// the drop-cap position, relative to Column.
			frame.ewnv((HorizontalAlignment)(-(int)position));
			frame.ewnv(RelativeHorizontalPosition.Column);
		}
		frame.ewnv(WrapType.Square);
	}

	/// <summary>
	/// True for a paragraph inside a cell, with fgzh null, whose parent is a structured document
	/// tag. It is also true when the parent is the cell and pre-order traversal within the
	/// enclosing structured document tag finds only bookmark starts and ends after it.
	/// </summary>
	private static bool IsLastInCellStructuredTag(Node node)
	{
		if (node.NodeType != NodeType.Paragraph)
		{
			return false;
		}
		if (node.fgzh() != null || node.GetAncestor(NodeType.Cell) == null)
		{
			return false;
		}
		if (node.ParentNode.NodeType == NodeType.StructuredDocumentTag)
		{
			return true;
		}
		if (node.ParentNode.NodeType != NodeType.Cell)
		{
			return false;
		}
		Node ancestor = node.GetAncestor(NodeType.StructuredDocumentTag);
		while ((node = node.NextPreOrder(ancestor)) != null)
		{
			if (node.NodeType != NodeType.BookmarkStart && node.NodeType != NodeType.BookmarkEnd)
			{
				break;
			}
		}
		return node == null;
	}

	private static bool IsFieldChar(Node node)
	{
		return node.NodeType == NodeType.FieldStart || node.NodeType == NodeType.FieldSeparator || node.NodeType == NodeType.FieldEnd;
	}

	/// <summary>
	/// True only for IParagraphSource nodes on which property 130 is not toggled on.
	/// </summary>
	private static bool IsVisibleContent(Node node)
	{
		if (node is IParagraphSource && !ParagraphStyleResolver.IsToggleOn((IPropertyStore)node, 130))
		{
			return true;
		}
		return false;
	}
}
