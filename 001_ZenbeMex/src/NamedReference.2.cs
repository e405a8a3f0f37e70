/// <summary>
/// Groups a name, a style definition and a depth fixed at construction with a linked definition.
/// The linked definition stays null until SetLinkedDefinition assigns one, and it can be replaced
/// later.
/// </summary>
internal sealed class NamedReference {
	private readonly string name;
	private readonly StyleDefinition definition;
	private readonly int depth;
	private StyleDefinition linkedDefinition;

	public NamedReference(string name, StyleDefinition definition, int depth) {
		this.depth = depth;
		this.name = name;
		this.definition = definition;
	}

	public string GetName() {
		return name;
	}

	public StyleDefinition GetDefinition() {
		return definition;
	}

	public int GetDepth() {
		return depth;
	}

	public StyleDefinition GetLinkedDefinition() {
		return linkedDefinition;
	}

	public void SetLinkedDefinition(StyleDefinition value) {
		linkedDefinition = value;
	}
}
