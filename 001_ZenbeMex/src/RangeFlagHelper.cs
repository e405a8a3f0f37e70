using ZenbeMex.Fields;

// Provides helper methods for visibility settings of fields.
internal sealed class RangeFlagHelper
{
	// Performs the visibility update when Show/Hide Result option is changed.
	internal static bool CanEditRange(LayoutNode11 start, LayoutNode11 end)
	{
		var showFieldCodes = start.GetDocument().ShowFieldCodes();

		// UpdateVisibility returns true when it finds no field marker with a hidden result. It
		// also returns true when the range is a single range-end node. In both cases the range is
		// reported as not editable.
		if (UpdateVisibility(start, end, showFieldCodes, out var hiddenNode))
			return false;

		while (start != null)
		{
			if (start.IsHidden() && !showFieldCodes || NodeTypes.IsRangeEnd(start.NodeType))
				return true;

			if (start.IsFieldMarker() && start.GetFieldChar() != null && start.GetFieldChar().GetField().IsResultHidden())
			{
				// outer is the last consecutive marker of the same field, and the search never
				// goes past hiddenNode.
				var outer = FindOuterFieldNode(start, hiddenNode);

				// In a reversed paragraph context the start and end flags are swapped, so the
				// first and outer nodes still hide opposite sides.
				if (start.GetParagraphContext().IsReversed())
				{
					start.SetStartHidden(false);
					outer.SetEndHidden(false);
					start.SetEndHidden(true);
					outer.SetStartHidden(true);
				}
				else
				{
					start.SetEndHidden(false);
					outer.SetStartHidden(false);
					start.SetStartHidden(true);
					outer.SetEndHidden(true);
				}

				while (start != outer)
				{
					start = start.NextNode();

					// The first and the outer nodes keep their opposite visibility state.
					if (start != outer)
					{
						start.SetStartHidden(false);
						start.SetEndHidden(false);
					}
				}
			}

			if (start == end || start == hiddenNode)
				return true;

			start = start.NextNode();
		}

		return true;
	}

	// Performs the visibility update when Field Codes option is changed then visibility needs to updated.
	internal static void ApplyRangeFlags(LayoutNode11 start, LayoutNode11 end)
	{
		// A trailing range-end node is skipped, so the backward walk starts at the last content
		// node.
		if (end != start && NodeTypes.IsRangeEnd(end.NodeType))
			end = end.PreviousNode();

		var showFieldCodes = start.GetDocument().ShowFieldCodes();

		while (true)
		{
			// The walk runs backward and stops at the first untracked character. It stops at once
			// when field codes are shown.
			if (showFieldCodes || !IsTrackedCharacter(end))
			{
				if (end.GetFieldChar() != null && end.GetFieldChar().GetField().IsResultHidden())
					end.SetEndHidden(true);
				return;
			}

			if (end.GetFieldChar() != null && end.GetFieldChar().GetField().IsResultHidden())
			{
				if (end != start && end.PreviousNode().GetFieldChar() != null && end.PreviousNode().GetFieldChar().GetField() == end.GetFieldChar().GetField())
					end.PreviousNode().SetEndHidden(true);

				end.SetEndHidden(false);
				end.SetStartHidden(false);
			}

			end.SetVisible(true);

			if (end == start)
				return;

			end = end.PreviousNode();
		}
	}

	// Finds a parent field node for the specified node or null if there is no parent.
	private static LayoutNode11 FindOuterFieldNode(LayoutNode11 node, LayoutNode11 last)
	{
		var outer = node;

		for (; node != null; node = node.NextNode())
		{
			if (node.IsFieldMarker())
			{
				if (node.GetFieldChar().GetField() != outer.GetFieldChar().GetField())
					break;

				outer = node;
			}

			if (node == last)
				break;
		}

		return outer;
	}

	// Update field's representation to be the same as its visibility state.
	private static bool UpdateVisibility(LayoutNode11 start, LayoutNode11 end, bool showFieldCodes, out LayoutNode11 hiddenNode)
	{
		var context = start.GetParagraphContext();
		context.SetActive(true);
		hiddenNode = null;

		if (NodeTypes.IsRangeEnd(end.NodeType))
		{
			if (start == end)
				return true;

			end = end.PreviousNode();
		}

		// First every node from end back to start is hidden. The second pass then re-shows tracked
		// characters until the first untracked one deactivates the context.
		for (var node = end; node != null; node = node.PreviousNode())
		{
			node.SetVisible(false);

			if (node == start)
				break;
		}

		for (; end != null; end = end.PreviousNode())
		{
			if (context.IsActive())
			{
				if (IsTrackedCharacter(end))
				{
					end.SetVisible(true);
				}
				else
				{
					context.SetActive(false);
				}
			}

			if (!context.IsActive() | showFieldCodes)
			{
				// hiddenNode is the hidden-result field marker nearest to end. The loop stops once
				// it is found and the context is inactive.
				if (hiddenNode == null && end.GetFieldChar() != null && end.IsFieldMarker() && end.GetFieldChar().GetField().IsResultHidden())
					hiddenNode = end;

				if (hiddenNode != null && !context.IsActive())
					break;
			}

			if (end == start)
				break;
		}

		return hiddenNode == null;
	}

	// Returns whether or not the field character should be taken into account while changing visibility state of the fields.
	private static bool IsTrackedCharacter(LayoutNode11 node)
	{
		// Form text input field characters are never tracked, even though they are field
		// characters.
		if (node is FieldCharElement fieldChar &&
			fieldChar.GetFieldType() == FieldType.FieldFormTextInput)
		{
			return false;
		}

		return node.GetContentKind() == ContentKind2.FieldCode || node.NodeType == 0 || NodeTypes.IsRangeEnd(node.NodeType) || node.IsFieldEnd();
	}
}
