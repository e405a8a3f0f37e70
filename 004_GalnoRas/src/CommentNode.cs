/// <summary>
/// Tree node that stores a comment's text in the inherited name field and reports "#comment" as
/// both its name and its string form.
/// </summary>
internal sealed class CommentNode : NamedItem2 {
    internal CommentNode(TreeNode2<DocumentNode2> parent, string comment) : base(parent) {
        if (comment == null) {
            throw new System.ArgumentNullException("comment");
        }
        name = comment;
    }

    public string Comment() {
        return name;
    }

    /// <summary>
    /// The constructor rejects null, and the setter turns null into an empty string, so name is
    /// never null once the node exists.
    /// </summary>
    public void Comment(string value) {
        name = ((value == null) ? string.Empty : value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool HasContent() {
        return string.IsNullOrEmpty(name);
    }

    public override string ToString() {
        return "#comment";
    }

    public override string GetName() {
        return "#comment";
    }
}
