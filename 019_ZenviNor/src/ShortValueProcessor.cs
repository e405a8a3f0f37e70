/// <summary>
/// Applies a ShortValueHolder2's value to the render state's brush. Any other element raises
/// ArgumentException naming this processor and the element's type.
/// </summary>
internal sealed class ShortValueProcessor : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        ShortValueHolder2 holder = element as ShortValueHolder2;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        state.GetBrush().ApplyValue(holder.GetValue());
    }
}
