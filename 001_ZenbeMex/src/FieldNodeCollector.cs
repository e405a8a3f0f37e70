/*
 * Records the end-direction field markers found between a FieldMarker's begin and end markers,
 * keyed by FieldChar, and also scans the text frames of linked shapes on the way. The constructor
 * runs the scan at once. Later asug(node) calls add to the same dictionary, and a later end marker
 * for the same FieldChar replaces the earlier one.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;

internal sealed class FieldNodeCollector : cmk {
	private readonly Dictionary<FieldChar, FieldMarker> endMarkers;
	private readonly FieldMarker fieldMarker;
	private readonly PageNode page;
	internal FieldNodeCollector(FieldMarker marker, gxe context) : base(context) {
		fieldMarker = marker;
		endMarkers = new Dictionary<FieldChar, FieldMarker>();
		page = marker.egys();
		FieldMarker startMarker = marker.GetBeginMarker();
		FieldMarker endMarker = marker.GetEndMarker();
		CollectFields(startMarker.aqxa(), startMarker, endMarker);
	}
	/// <summary>
	/// Indexes fields between the specified nodes.
	/// </summary>
	private void CollectFields(BlockParent range, LayoutEntity startNode, LayoutEntity endNode) {
		// The walk moves a clone rather than the range's own enumerator.
		TreeEnumerator enumerator = range.aqxg().Clone();
		if (startNode != null) {
			enumerator.SetCurrent(startNode);
		} else {
			enumerator.MoveToFirst();
		}

		LayoutEntity node = (LayoutEntity)enumerator.Current();
		// endNode itself is never examined. When endNode is null, as in the recursive frame scans,
		// the loop runs until MoveNext fails.
		while (enumerator.Current() != endNode) {
			FieldMarker fieldChar = node as FieldMarker;
			if (fieldChar != null && node.GetDirection() == FieldState.End) {
				endMarkers[fieldChar.GetFieldChar()] = fieldChar;
			}

			if (node is LinkedShape) {
				TextboxStory frame = node.GetLineBox(false);
				if (frame != null) {
					// Null bounds make the nested call scan the whole frame from its first node.
					CollectFields(frame, null, null);
				}
			}

			if (!enumerator.MoveNext()) {
				break;
			}

			node = (LayoutEntity)enumerator.Current();
		}
	}
	internal override FootnoteElement2 asud(Footnote footnote) {
		return fieldMarker.aqwz().elbk(footnote);
	}
	protected override PageNode asug() {
		return page;
	}
	/// <summary>
	/// Applies the same end-marker rule as the scan loop to nodes reported after construction.
	/// </summary>
	internal override void asug(LayoutEntity node) {
		FieldMarker fieldChar = node as FieldMarker;
		if (fieldChar != null && node.GetDirection() == FieldState.End) {
			endMarkers[fieldChar.GetFieldChar()] = fieldChar;
		}
	}
	protected override bool asuh() {
		return true;
	}
}
