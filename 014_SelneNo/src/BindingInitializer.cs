/// <summary>
/// Fills Bindings with one GroupExpander per item of Definition, in item order. Every item must be
/// an ElementList2; otherwise an ArgumentError naming the definition is thrown.
/// </summary>
internal sealed class BindingInitializer : BaseHandler
{
    protected override void InitializeBindings()
    {
        Bindings = new Binding[Definition.GetItems().Count];
        for (int i = 0; i < Definition.GetItems().Count; i++)
        {
            ElementList2 elements = Definition.GetItems()[i] as ElementList2;
            if (elements == null)
            {
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), Definition.GetName()));
            }
            Bindings[i] = new GroupExpander(elements, Definition);
        }
    }
}
