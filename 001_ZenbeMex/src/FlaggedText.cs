/// <summary>
/// Tree node with a fixed boolean flag and replaceable text; Accept wraps the base class traversal
/// between the visitor's ahpv and ahpw calls, each given this node.
/// </summary>
internal sealed class FlaggedText : VisitableNode2 {
    private readonly bool flag;
    private string text;

    public FlaggedText(bool flag, string text) {
        this.flag = flag;
        dghw(text);
    }

    public override void Accept(NodeVisitor2 visitor) {
        visitor.ahpv(this);
        base.Accept(visitor);
        visitor.ahpw(this);
    }

    public bool GetFlag() {
        return flag;
    }

    public string GetText() {
        return text;
    }

    public void SetText(string value) {
        text = value;
    }
}
