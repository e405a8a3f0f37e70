/// <summary>
/// Pops an index n, clamped to at least 0, then pushes again the item n places below the new top,
/// keeping the order: index 1 on a, b, c gives a, b, c, b. When n reaches the remaining count, only
/// the index is consumed.
/// </summary>
internal sealed class SiblingDuplicator : NodeVisitorBase {
    public SiblingDuplicator() { }

    public static readonly SiblingDuplicator Instance = new SiblingDuplicator();

    public override void ProcessNode(EvalStack stack) {
        int index = stack.Pop().GetIntegerPart();
        if (index < 0) {
            index = 0;
        }
        if (index >= stack.GetCount()) {
            return;
        }
        CoordinateValue[] items = new CoordinateValue[index + 1];
        for (int i = 0; i < index + 1; i++) {
            items[i] = stack.Pop();
        }
        for (int i = index; i >= 0; i--) {
            stack.Push(items[i]);
        }
        stack.Push(items[index]);
    }
}
