/// <summary>
/// Tracks one ListWriter3 per nesting level: PushNull opens a level with no writer, ReplaceTop
/// fills the top level, and Pop closes it.
/// </summary>
internal sealed class BuilderStateStack
{
    private readonly System.Collections.Generic.Stack<ListWriter3> stack;

    internal BuilderStateStack()
    {
        this.stack = new System.Collections.Generic.Stack<ListWriter3>();
        // The initial null entry lets Current and ReplaceTop work before any explicit push.
        this.PushNull();
    }

    internal void PushNull()
    {
        this.stack.Push(null);
    }

    internal void Pop()
    {
        this.stack.Pop();
    }

    internal void ReplaceTop(ZenbeMex.DocumentBuilder builder, akp context, LinkOptions options, string name, double value, bool enabled)
    {
        // The writer is built before popping, so the stack is unchanged if the constructor throws.
        ListWriter3 writer = new ListWriter3(builder, context, options, name, value, enabled);
        this.stack.Pop();
        this.stack.Push(writer);
    }

    internal ListWriter3 Current()
    {
        return this.stack.Peek();
    }
}
