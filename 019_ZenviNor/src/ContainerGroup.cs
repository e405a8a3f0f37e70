/*
 * Groups the resolvers of a palette's entries by type key. The constructor creates three empty
 * lists, then sorts each non-null resolver into the first or second list by comparing the entry's
 * key with two resource strings. The getters return the live lists, so callers share them and can
 * change them.
 */
using System.Collections.Generic;

internal sealed class ContainerGroup : ObjectDescriptor
{
    private List<PluginRegistry> primaryItems;
    private List<NodeGroup2> secondaryItems;
    private List<ElementBase3> tertiaryItems;

    public ContainerGroup(ResourceContext context, string name)
        : base(context, name)
    {
        this.InitializeFormatter(ResourceStrings2.GetString(-923363937));
        this.SetPrimaryItems(new List<PluginRegistry>());
        this.SetSecondaryItems(new List<NodeGroup2>());
        this.SetTertiaryItems(new List<ElementBase3>());
        // Entries with any other key are skipped; the constructor adds nothing to the third list.
        foreach (ResourceContext item in this.GetPalette().eqzd())
        {
            string typeKey = item.GetTypeKey();
            if (typeKey == ResourceStrings2.GetString(-923364375))
            {
                // The resolver is cast to the list's type, so a resolver of another type under
                // this key throws InvalidCastException.
                if (item.GetResolver() != null)
                    this.GetPrimaryItems().Add((PluginRegistry) item.GetResolver());
            }
            else if (typeKey == ResourceStrings2.GetString(-923363542))
            {
                if (item.GetResolver() != null)
                    this.GetSecondaryItems().Add((NodeGroup2) item.GetResolver());
            }
        }
    }

    public List<PluginRegistry> GetPrimaryItems()
    {
        return this.primaryItems;
    }

    private void SetPrimaryItems(List<PluginRegistry> value)
    {
        this.primaryItems = value;
    }

    public List<NodeGroup2> GetSecondaryItems()
    {
        return this.secondaryItems;
    }

    private void SetSecondaryItems(List<NodeGroup2> value)
    {
        this.secondaryItems = value;
    }

    public List<ElementBase3> GetTertiaryItems()
    {
        return this.tertiaryItems;
    }

    private void SetTertiaryItems(List<ElementBase3> value)
    {
        this.tertiaryItems = value;
    }
}
