/// <summary>
/// Answers count questions about an operand stack.
/// </summary>
internal sealed class CountGate {
private OperandStack stack;

public CountGate(OperandStack stack) {
this.stack = stack;
}

public bool HasPendingItems() {
return stack.Count() > 0;
}

public bool HasItems() {
// Means at least two entries, not merely a nonempty stack.
return HasAtLeast(2);
}

public bool HasAtLeast(int count) {
return stack.Count() >= count;
}
}
