/*
 * Generates a paragraph's list label as generated layout items (picture bullet or label text runs,
 * then a tab or space trailer) and splices them into the owning line during the layout pass.
 * ApplyLayout picks which paragraph supplies the numbering under the current revision view, builds
 * the items once, then sets their depth and links them after the node before the first content
 * node. A node flag bit records that the label was applied, and OnSourceChanged drops the items
 * and clears the bit so the next pass rebuilds them.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Saving;

internal sealed class ListParagraphBuilder : NoteLayoutBase
{
	/// <summary>
	/// Generated label items in line order; null means none are built yet, which HasItems tests,
	/// and the list can end up empty when every part is skipped.
	/// </summary>
	private List<LayoutNode11> items;

	private readonly Paragraph ownParagraph;

	/// <summary>
	/// Set at the start of a labelling pass and nulled at its end; BuildItems and its helpers read
	/// it, so they rely on running inside ApplyLayout.
	/// </summary>
	private ListLabelSource labelSource;

	internal ListParagraphBuilder(Node node)
		: base(0)
	{
		ownParagraph = (Paragraph)node;
	}

	internal override bool IsListItem()
	{
		return true;
	}

	internal override CommentMarkerKind GetNodeType()
	{
		return CommentMarkerKind.ListLabel;
	}

	internal override void ApplyLayout(NumberingEvent numberingEvent)
	{
		// Only the layout pass builds labels; every other numbering event is ignored.
		if (numberingEvent != NumberingEvent.LayoutPass)
		{
			return;
		}
		// The applied bit makes repeated layout passes do nothing until OnSourceChanged clears it.
		if (IsLabelApplied())
		{
			return;
		}
		// When IsInOrder holds for the first content node and this node, the items are released
		// and discarded and the applied bit stays clear, so a later pass tries again.
		if (NodeTreeEditor.IsInOrder(FindFirstContentNode(), this))
		{
			ReleaseItems(true);
			return;
		}
		// The line's paragraph is the default; ownParagraph replaces it unless it is a deleted
		// revision in the final view or an inserted revision in the original view. E.g. final view
		// with ownParagraph deleted keeps the line's paragraph.
		Paragraph paragraph = ((ParagraphFormatter)GetOwnerLine().GetFormatter()).GetParagraph();
		if (paragraph != ownParagraph)
		{
			bool flag = !GetMetrics().GetRevisionView().ShowsOriginal();
			if (!flag || !ownParagraph.IsDeleteRevision)
			{
				if (flag || !ownParagraph.IsInsertRevision)
				{
					paragraph = ownParagraph;
				}
			}
		}
		// The two flags pass whether the final view is shown and whether markup is hidden.
		labelSource = new ListLabelSource(paragraph, !GetMetrics().GetRevisionView().ShowsOriginal(), !GetMetrics().GetRevisionView().ShowsMarkup());
		LayoutNode11 firstNode = FindFirstContentNode();
		// Laid-out items no longer followed by the first content node have their links returned to
		// the link manager, while the list itself is kept for reuse.
		if (HasItems() && AreItemsLaidOut() && firstNode != GetNodeAfterItems())
		{
			ReleaseItems(false);
		}
		// A zero kind means that part of the label is absent, so items are built only when the
		// original, revised or trailing part exists.
		if (labelSource.OriginalKind() != 0 || labelSource.RevisedKind() != 0 || labelSource.TrailingKind() != 0)
		{
			if (!HasItems())
			{
				BuildItems(paragraph);
			}
			if (!AreItemsLaidOut())
			{
				// Items take the first content node's depth and are chained in after the node that
				// precedes it.
				SetItemDepth(firstNode.GetDepth());
				LinkItems(firstNode.GetPreviousNode());
			}
		}
		SetLabelApplied(true);
		labelSource = null;
	}

	internal override void OnSourceChanged(CompositeNode5 source)
	{
		// Dropping the items and the applied bit makes the next layout pass rebuild the label from
		// the new source.
		ReleaseItems(true);
		SetLabelApplied(false);
		base.OnSourceChanged(source);
	}

	internal bool ContainsItem(LayoutNode11 node)
	{
		if (items != null)
		{
			return items.Contains(node);
		}
		return false;
	}

	internal override LayoutNode11 Clone()
	{
		// Only the paragraph is passed on; the items list is private to this class, so the copy
		// starts without items.
		LayoutNode11 clone = new ListParagraphBuilder(ownParagraph);
		CopyStateTo(clone);
		return clone;
	}

	private bool HasItems()
	{
		return items != null;
	}

	private void BuildItems(Paragraph paragraph)
	{
		// Building is one-shot: an existing list is kept. Items go in as original label, revised
		// label, then trailer, the order in which LinkItems chains them.
		if (items != null)
		{
			return;
		}
		items = new List<LayoutNode11>();
		if (labelSource.OriginalKind() != 0)
		{
			AddLabelItems(false, paragraph);
		}
		if (labelSource.RevisedKind() != 0)
		{
			AddLabelItems(true, paragraph);
		}
		if (labelSource.TrailingKind() != 0)
		{
			AddTrailingItem(paragraph);
		}
	}

	private void AddLabelItems(bool revised, Paragraph paragraph)
	{
		// A picture bullet replaces text: its shape is cloned into a generated textbox item and
		// the method returns without adding any text parts.
		Shape shape = labelSource.GetPictureBullet(revised);
		if (shape != null)
		{
			Shape bulletCopy = (Shape)shape.Clone(true);
			TextboxNode textbox = new TextboxNode(bulletCopy);
			textbox.SetGenerated(true);
			textbox.SetContentKind(ContentKind2.ListLabel);
			textbox.SetProperties(LayoutConverter.FillParagraphRun(paragraph, GetRunProperties().GetOwner(), true, revised, GetMetrics(), revised ? labelSource.RevisedKind() : labelSource.OriginalKind(), ScriptClass.Ascii, false, true, null, null));
			SizeF sizeInPoints = bulletCopy.SizeInPoints;
			// Height comes from the run's font size and width keeps the picture's aspect ratio;
			// e.g. a 20×10 pt picture with a computed height of 12 gets width 20*12/10 = 24.
			bulletCopy.Height = MarginCalculator.ComputeInnerSize(textbox.GetRunProperties().GetFontInfo().GetSize());
			bulletCopy.Width = sizeInPoints.Width * bulletCopy.Height / sizeInPoints.Height;
			// Any non-inline wrap is forced to inline with no anchor, so the bullet flows inside
			// the line.
			ShapeFrameInfo frame = new ShapeFrameInfo(GetLayoutDocument().GetShapeContext());
			if (frame.GetLayout().WrapType() != WrapType.Inline)
			{
				frame.SetAnchorLayout(null);
				frame.GetLayout().WrapType(WrapType.Inline);
			}
			textbox.SetProperties(ShapeFrameInfo.ToProperties(frame));
			items.Add(textbox);
			return;
		}
		// Each non-null text part becomes one item after digit shaping, and its first character
		// picks the type: soft hyphen gives a special character run, tab a measurable sized by the
		// text length, anything else a text extent.
		string[] parts = labelSource.GetLabelParts(revised);
		ParagraphFormat3 format = ElementFactory2.GetParagraphFormat(paragraph, GetLayoutDocument().GetMetrics());
		PropertyBag4 labelProps = LayoutConverter.GetParagraphLabelProps(paragraph, true, revised);
		bool flag = format.IsBidi();
		int width = labelProps.Width();
		NumeralFormat numeralFormat = GetMetrics().GetNumeralFormat();
		foreach (string text in parts)
		{
			if (text == null)
			{
				continue;
			}
			string labelText = text;
			// Context digits apply only to bidi paragraphs when the document does not disable
			// bidi.
			bool useContextDigits = flag && !GetLayoutDocument().GetMetrics().IsBidiDisabled();
			LabelTextShaper shaper = new LabelTextShaper(labelText, useContextDigits, flag, width, numeralFormat);
			RunReader.Shape(shaper);
			labelText = shaper.GetText();
			LayoutNode11 item;
			switch (labelText[0])
			{
			case '\u00ad':
				item = new SpecialCharRun(9250);
				break;
			case '\t':
				item = new IMeasurable(labelText.Length);
				break;
			default:
				item = new ExtentItem(labelText);
				break;
			}
			item.SetGenerated(true);
			item.SetContentKind(ContentKind2.ListLabel);
			bool isCharacterLatin = CharacterProperties.IsLeftToRight(labelText[0]);
			ScriptClass formatId = GetLabelScript(labelText[0], flag, isCharacterLatin, revised, paragraph);
			bool needsRefresh = false;
			// Right-to-left font handling is asked for only when the paragraph format is bidi and
			// the owner line's paragraph properties are bidi too.
			bool flag2 = flag && GetOwnerLine().GetParagraphProperties().GetBidi() != 0;
			LabelFormatKind labelKind = (revised ? labelSource.RevisedKind() : labelSource.OriginalKind());
			string fallbackFont = null;
			item.SetProperties(LayoutConverter.FillParagraphRun(paragraph, GetRunProperties().GetOwner(), true, revised, GetMetrics(), labelKind, formatId, isCharacterLatin, flag2, null, text));
			// Properties are refilled only when needed: bidi handling is dropped if the bidi font
			// lacks glyphs, and a fallback font name is sought if the regular font lacks them.
			if (flag2 && CharacterMatcher.HasMissingGlyphs(labelText, item.GetRunProperties().GetBidiFontInfo().GetFont()))
			{
				flag2 = false;
				needsRefresh = true;
			}
			if (CharacterMatcher.HasMissingGlyphs(labelText, item.GetRunProperties().GetFontInfo().GetFont()))
			{
				fallbackFont = FindFallbackFontName(labelText, item.GetRunProperties().GetFontInfo().GetFont());
				needsRefresh |= fallbackFont != null;
			}
			if (needsRefresh)
			{
				item.SetProperties(LayoutConverter.FillParagraphRun(paragraph, GetRunProperties().GetOwner(), true, revised, GetMetrics(), labelKind, formatId, isCharacterLatin, flag2, fallbackFont, text));
			}
			items.Add(item);
		}
	}

	private string FindFallbackFontName(string text, TextRunProperties font)
	{
		// The fallback is chosen by the first code point only, so the leading character decides
		// the font; null when the cache finds none.
		TextRunProperties fallback = GetLayoutDocument().GetFontCache().FindFallbackFont(font, CharAppender.GetCodePoint(text, 0), true);
		if (fallback == null)
		{
			return null;
		}
		return fallback.GetTitle();
	}

	private void AddTrailingItem(Paragraph paragraph)
	{
		// Comment stories get no trailer; a tab makes an InlineFactory item, a space a measurable
		// of 1, and any other trailing character adds nothing.
		if (GetLayoutSource().GetStoryType() == StoryType.Comments)
		{
			return;
		}
		LayoutNode11 item;
		if (labelSource.TrailingCharacter() == ListTrailingCharacter.Tab)
		{
			item = new InlineFactory();
		}
		else
		{
			if (labelSource.TrailingCharacter() != ListTrailingCharacter.Space)
			{
				return;
			}
			item = new IMeasurable(1);
		}
		item.SetGenerated(true);
		item.SetContentKind(ContentKind2.ListLabel);
		// Trailer properties are filled with the third flag false, then colour comes from the
		// label properties and borders from the neighbouring content.
		item.SetProperties(LayoutConverter.FillParagraphRun(paragraph, GetRunProperties().GetOwner(), false, IsFinalView(), GetMetrics(), labelSource.TrailingKind(), ScriptClass.Other, false, true, null, null));
		ApplyLabelColor(paragraph, item);
		ApplyParagraphBorders(item);
		items.Add(item);
	}

	private void ApplyLabelColor(Paragraph paragraph, LayoutNode11 item)
	{
		// Label properties are built with the third flag true to get the label colour; the
		// trailer's properties are copied and interned only when its colour differs.
		LayoutInfo3 props = LayoutConverter.FillParagraphRun(paragraph, GetRunProperties().GetOwner(), true, IsFinalView(), GetMetrics(), labelSource.TrailingKind(), ScriptClass.Other, false, true, null, null);
		ColorValue color = props.GetColor();
		if (item.GetRunProperties().GetColor() != color)
		{
			props = LayoutInfo3.Copy(item.GetRunProperties());
			props.SetColor(color);
			item.SetProperties(LayoutInfo3.Intern(props));
		}
	}

	private void ApplyParagraphBorders(LayoutNode11 trailingItem)
	{
		if (ownParagraph == null || ownParagraph.HasNoLabelBorders())
		{
			return;
		}
		// Leading style is the first label item, or the first content node when there are no
		// items; following style is the content node, or the first item when there is none.
		LayoutNode11 firstItem = ((items.Count > 0) ? items[0] : null);
		LayoutNode11 firstNode = FindFirstContentNode();
		if (firstItem == null && firstNode == null)
		{
			return;
		}
		LayoutInfo3 props = LayoutInfo3.Copy(trailingItem.GetRunProperties());
		LayoutInfo3 leading = ((firstItem == null) ? firstNode.GetRunProperties() : firstItem.GetRunProperties());
		LayoutInfo3 following = ((firstNode == null) ? firstItem.GetRunProperties() : firstNode.GetRunProperties());
		bool flag;
		// A border is copied only if both sides have one; shading also needs the document to shade
		// list labels and takes the leading colour unless it is empty.
		if (leading.GetBorder() != 0)
		{
			flag = following.GetBorder() != 0;
			if (flag)
			{
				props.Assign(leading.GetBorder());
			}
		}
		else
		{
			flag = false;
		}
		bool flag2 = leading.GetShading() != 0 && following.GetShading() != 0 && GetDocumentNode().ShadesListLabels();
		if (flag2)
		{
			props.Assign(leading.GetShading());
			props.SetShadingColor((leading.GetShadingColor() != ColorValue.Empty) ? leading.GetShadingColor() : following.GetShadingColor());
		}
		if (flag || flag2)
		{
			trailingItem.SetProperties(LayoutInfo3.Intern(props));
		}
	}

	private LayoutNode11 FindFirstContentNode()
	{
		// Walks from the line's first node past nodes that are not content: two node codes,
		// bookmarks, content controls, field chars before this node, other list builders after it,
		// this node, its own items and synthetic nodes; flag2 turns true once this node is passed.
		LayoutNode11 node = GetOwnerLine().GetFirstNode();
		bool flag = true;
		bool flag2 = false;
		while (node.NodeCode == 21779 || node.NodeCode == 21788 || node is BookmarkElement2 || node is SdtWrapper || (flag && !flag2 && node is FieldCharElement) || (flag2 && node is ListParagraphBuilder) || (object)node == this || ContainsItem(node) || node.IsSynthetic())
		{
			flag2 |= (object)node == this;
			node = node.GetNextNode();
		}
		return node;
	}

	private void ReleaseItems(bool clear)
	{
		if (HasItems())
		{
			// Linked items are handed back to the link manager; clear false keeps the list so it
			// can be relinked.
			ShapeLinkManager linkManager = GetLayoutDocument().GetShapeLinkManager();
			foreach (LayoutNode11 item in items)
			{
				if (item.IsLinked())
				{
					linkManager.AddNode(item);
				}
			}
		}
		if (clear)
		{
			items = null;
		}
	}

	private void LinkItems(LayoutNode11 previous)
	{
		// Each item is linked after the one before it, starting from the given node, and
		// FinishLinking runs once after the chain; nothing happens when this node is not linked.
		if (IsLinked())
		{
			ShapeLinkManager linkManager = GetLayoutDocument().GetShapeLinkManager();
			foreach (LayoutNode11 item in items)
			{
				linkManager.LinkStories(previous, item, GetLayoutSource());
				previous = item;
			}
			linkManager.FinishLinking();
		}
	}

	private bool IsFinalView()
	{
		return !GetMetrics().GetRevisionView().ShowsOriginal();
	}

	private static ScriptClass GetLabelScript(char character, bool isBidi, bool isLatin, bool revised, Paragraph paragraph)
	{
		// No list level gives Ascii and a FarEast level wins; non-Latin bidi characters give
		// ComplexScript when the level is complex or the character is not neutral; labels that are
		// not script sensitive give Ascii, the rest the character's own class.
		ListLevel listLevel = paragraph.GetListLevel(revised);
		if (listLevel == null)
		{
			return ScriptClass.Ascii;
		}
		ScriptClass result = listLevel.GetScriptClass();
		if (result == ScriptClass.FarEast)
		{
			return result;
		}
		if (isBidi && !isLatin && (result == ScriptClass.ComplexScript || !CharClassifier2.IsNeutral(character)))
		{
			return ScriptClass.ComplexScript;
		}
		if (!paragraph.ListLabel.IsScriptSensitive())
		{
			return ScriptClass.Ascii;
		}
		return CharacterScripts.GetScriptClass((int)character);
	}

	private bool AreItemsLaidOut()
	{
		if (!HasItems())
		{
			return false;
		}
		foreach (LayoutNode11 item in items)
		{
			if (!item.IsLaidOut())
			{
				return false;
			}
		}
		return true;
	}

	private LayoutNode11 GetNodeAfterItems()
	{
		// Without laid-out items this builder's next node is used, otherwise the node after the
		// last item.
		if (!HasItems() || !AreItemsLaidOut())
		{
			return GetNextNode();
		}
		return items[items.Count - 1].GetNextNode();
	}

	private void SetItemDepth(int depth)
	{
		foreach (LayoutNode11 item in items)
		{
			item.SetDepth(depth);
		}
	}

	private bool IsLabelApplied()
	{
		// Bit 512 of the node flags stores whether the label was applied.
		return HasFlag((ushort)512);
	}

	private void SetLabelApplied(bool value)
	{
		SetFlag((ushort)512, value);
	}
}
