/// <summary>
/// Stores a story's type and its first and last nodes, and answers StoryBase's hooks from these
/// fields. avki always returns false, and bmuy delegates to cxit.
/// </summary>
internal sealed class StorySection : StoryBase {
	private readonly ZenbeMex.StoryType storyType;
	[ZenbeMex.XAttr.xzi]
	private DocumentNode2 firstNode;
	private DocumentNode2 lastNode;

	internal StorySection(StoryContext context, ZenbeMex.StoryType storyType) : base(context) {
		this.storyType = storyType;
	}

	internal override ZenbeMex.StoryType ydm() {
		return storyType;
	}

	internal override bool avki() {
		return false;
	}

	internal override DocumentNode2 ydn() {
		return firstNode;
	}

	internal override void ydo(DocumentNode2 node) {
		firstNode = node;
	}

	internal override DocumentNode2 ydp() {
		return lastNode;
	}

	internal override void ydq(DocumentNode2 node) {
		lastNode = node;
	}

	internal override FillData bmuy(StoryOwner owner) {
		return cxit(owner);
	}

	internal NodeContainer GetContainerNode() {
		// Creates a NodeContainer only when there is no first node. The result is whatever ydn()
		// returns afterwards, cast to NodeContainer, so a first node of another type makes the
		// cast throw.
		if (ydn() == null) {
			NodeContainer container = new NodeContainer();
			ydo(null, null, container, false);
		}
		return (NodeContainer)ydn();
	}
}
