/// <summary>
/// Stack operations that build values on the stack returned by GetTextStyles. They can push a new
/// TextLabel2, wrap a popped object array in an ObjectArrayList, pop an Int32 size and push an
/// empty ObjectArrayList of that size, or push an empty Document. PushMgwArray pops the count
/// before the values, so the count must sit on top with its values beneath it. The nested
/// ContinuationFrame pushes a value before running its stored items through GetLayers().Execute
/// with false, so that execution sees the value on the stack.
/// </summary>
internal sealed class StackFunctionSet : ElementBase2
{
    public StackFunctionSet() : base(new TagSelector())
    {
    }

    public void PushNewGad()
    {
        this.GetTextStyles().Push(new TextLabel2(null));
    }

    public void PushObjectArray()
    {
        object[] values = this.GetTextStyles().PopObjectArray();
        this.GetTextStyles().Push(new ObjectArrayList(values));
    }

    public void PushSizedArray()
    {
        int size = this.GetTextStyles().PopInt32();
        this.GetTextStyles().Push(new ObjectArrayList(size));
    }

    public void PushMgwArray()
    {
        int count = this.GetTextStyles().PopInt32();
        object[] arguments = this.GetTextStyles().PopMany(count);
        this.GetTextStyles().Push(new ArgumentList(arguments));
    }

    public void PushEmptyValue()
    {
        this.GetTextStyles().Push(Document.CreateEmpty());
    }

    private sealed class ContinuationFrame
    {
        public StackFunctionSet owner;

        public ObjectArrayList items;

        public ContinuationFrame()
        {
        }

        internal void ResumeWith(object value)
        {
            this.owner.GetTextStyles().Push(value);
            this.owner.GetLayers().Execute(this.items, false);
        }
    }
}
