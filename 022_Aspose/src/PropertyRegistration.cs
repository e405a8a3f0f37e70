internal sealed partial class PropertyRegistration : ResourceContainer
{
    private string text;
    private TypedValue typedValue;
    public PropertyRegistration() {
        // Registers a string-typed property read through GetText and written through SetText. It
        // is listed in the inherited items collection with two name strings.
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetText), new System.Action<object>(SetText), typeof(System.String), new string[] {
                    "Image\x0020Width,arg_C2_0",
                    "Reference\x0020Widt\x0068" }));
        // Registers a TypedValue property whose getter and setter both come from the
        // AccessTypedValue method group, also listed with two name strings.
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(AccessTypedValue), new System.Action<object>(AccessTypedValue), typeof(TypedValue), new string[] {
                    "Image\x0020Height",
                    "Image\x0020Width" }));
    }
}
