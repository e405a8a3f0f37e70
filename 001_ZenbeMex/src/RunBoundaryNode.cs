/// <summary>
/// Childless node of the ColumnBreak kind, with checks on paired neighbours. IsPairedStart and
/// IsPairedEnd need a non-empty next sibling of PageBreak or SectionBreak kind that is paired and
/// whose pair index is one above this index, e.g. 6 for index 5. IsWithinGroup needs the sibling
/// two back to be a paired ColumnBreak at this index minus two.
/// </summary>
internal sealed class RunBoundaryNode : CompositeNodeBase {
	internal RunBoundaryNode(Context context, int index) : base(context, index) {
	}

	internal override bool AcceptsChild(Block3 child) {
		return false;
	}

	internal override NodeType2 NodeKind() {
		return NodeType2.ColumnBreak;
	}

	internal bool IsPairedStart() {
		if (GetNextSibling() == null || GetNextSibling().IsEmpty()) {
			return false;
		}
		Block3 next = (Block3)(object)GetNextSibling();
		if (next.NodeKind() != NodeType2.PageBreak || !next.IsPaired()) {
			return false;
		}
		return next.GetPairIndex() - 1 == GetIndex();
	}

	internal bool IsPairedEnd() {
		if (GetNextSibling() == null || GetNextSibling().IsEmpty()) {
			return false;
		}
		Block3 next = (Block3)(object)GetNextSibling();
		if (next.NodeKind() != NodeType2.SectionBreak || !next.IsPaired()) {
			return false;
		}
		return next.GetPairIndex() - 1 == GetIndex();
	}

	internal bool IsWithinGroup() {
		if (GetPreviousSibling() == null || GetPreviousSibling().IsEmpty() || GetPreviousSibling().GetPreviousSibling() == null) {
			return false;
		}
		Block3 previous = (Block3)(object)GetPreviousSibling().GetPreviousSibling();
		if (previous.NodeKind() != NodeType2.ColumnBreak || !previous.IsPaired()) {
			return false;
		}
		return previous.GetIndex() + 2 == GetIndex();
	}

	protected override bool HasContent() {
		return !IsEmpty();
	}
}
