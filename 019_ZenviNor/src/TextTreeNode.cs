/*
 * Tree node that renders its Value as text. An identity shows its name, or a none marker when its
 * id equals the none sentinel; any other value uses its own ToString. CollectText joins the text
 * of identity nodes found by descending through children.
 */
using System.Text;

internal sealed class TextTreeNode : TreeNodeBase {
    public object Value;
    private int level;
    public TextTreeNode(object value) {
        Value = value;
    }
    public override int GetKind() {
        return 0;
    }
    public override string DisplayText() {
        return ToString();
    }
    public override int Weight() {
        return 0;
    }
    public override void SetWeight(int value) {
        level = value;
    }
    public override int Level() {
        return 0;
    }
    public override void SetLevel(int value) {
        level = value;
    }
    public override IDataTable Owner() {
        return null;
    }
    public override string ToString() {
        if (Value is IIdentityProperties) {
            IIdentityProperties identity = (IIdentityProperties)Value;
            if (identity.GetId() == ParseSentinels.NoneValue) {
                return ResourceKeys5.NoneText;
            }
            return identity.GetName();
        }
        // Throws NullReferenceException when Value is null.
        return Value.ToString();
    }
    public string BuildText() {
        StringBuilder builder = new StringBuilder();
        string text = ToString();
        if (text != ResourceKeys5.NoneText) {
            builder.Append(text);
        }
        return builder.ToString();
    }
    public string CollectText() {
        StringBuilder builder = new StringBuilder();
        AppendTo(builder);
        return builder.ToString();
    }
    /// <summary>
    /// Stops at an identity node without visiting its children. Any other node adds nothing of its
    /// own and only recurses. Every child must be a TextTreeNode, or the cast throws.
    /// </summary>
    public void AppendTo(StringBuilder builder) {
        if (Value is IIdentityProperties) {
            builder.Append(BuildText());
            return;
        }
        for (int index = 0; Children != null && index < Children.Count; index++) {
            ((TextTreeNode)Children[index]).AppendTo(builder);
        }
    }
}
