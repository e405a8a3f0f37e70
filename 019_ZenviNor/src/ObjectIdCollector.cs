/*
 * Gathers distinct integer ids from settings elements in first-seen order, ignoring every other
 * element type.
 */
using System.Collections.Generic;

internal sealed class ObjectIdCollector : IEntityWriter2
{
    private List<int> ids;

    internal List<int> GetIds()
    {
        return ids;
    }

    private void SetIds(List<int> value)
    {
        ids = value;
    }

    public void Collect(XmlSettingsElement element)
    {
        // The list is created on the first settings element even if that element is skipped, so
        // GetIds returns null only until then.
        if (GetIds() == null)
        {
            SetIds(new List<int>());
        }
        // Labelled elements, and hints that do not parse as integers, are skipped.
        if (element.GetLabel() != null)
        {
            return;
        }
        if (!int.TryParse(element.GetHint(), out var id))
        {
            return;
        }
        if (GetIds().Contains(id))
        {
            return;
        }
        GetIds().Add(id);
    }

    public void Collect(ReferenceElement element)
    {
    }

    public void Collect(DwfMetadataElement element)
    {
    }

    public void Collect(ListElementItem element)
    {
    }
}
