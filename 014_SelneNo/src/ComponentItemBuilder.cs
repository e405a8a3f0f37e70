/// <summary>
/// Builds the bindings for the items of the source
/// </summary>
internal sealed class ComponentItemBuilder : DirtyMarkingFilter
{
    protected override void BuildItems()
    {
        // One binding is made per source item, so the array length equals the source item count.
        this.Items = new Binding[this.Source.GetItems().Count];
        for (int i = 0; i < this.Source.GetItems().Count; i++)
        {
            var state = this.Source.GetItems()[i] as ColorProfileState;
            if (state == null)
            {
                // The first item that isn't a ColorProfileState stops the build with an error
                // naming the source, leaving the later slots of Items null.
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), this.Source.GetName()));
            }
            this.Items[i] = new BranchOffsetFixer(state, this.Source);
        }
    }
}
