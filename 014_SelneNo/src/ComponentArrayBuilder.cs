/// <summary>
/// Creates one binding per component item, at the same index as the item. Each item must report
/// mode 2 and must be a FontTableSection. The first item that fails either check throws and stops
/// the loop.
/// </summary>
internal sealed class ComponentArrayBuilder : DirtyMarkingFilter
{
    protected override void InitializeBindings()
    {
        // The array is sized to the item count up front so that each binding can be stored at its
        // item's index.
        bindings = new Binding[component.GetItems().Count];
        for (int index = 0; index < component.GetItems().Count; index++)
        {
            if (component.GetItems()[index].GetMode() == 2)
            {
                FontTableSection section = component.GetItems()[index] as FontTableSection;
                if (section == null)
                {
                    throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), (object)component.GetName()));
                }

                bindings[index] = new ComponentBinding(section, component);
            }
            else
            {
                // A mode other than 2 raises a different exception type than a mode-2 item of the
                // wrong class, and its message also carries the offending mode.
                throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312504356), (object)component.GetName(), (object)component.GetItems()[index].GetMode()));
            }
        }
    }
}
