/// <summary>
/// Base for entries that report an integer id; FindById scans the static registered array and
/// returns the first entry with that id, or null; Apply does nothing unless overridden.
/// </summary>
internal abstract class EntityLookup
{
    private static EntityLookup[] registered = new EntityLookup[0];

    internal static EntityLookup FindById(int id)
    {
        foreach (EntityLookup entry in registered)
        {
            if (id == entry.GetId())
            {
                return entry;
            }
        }
        return null;
    }

    internal abstract int GetId();

    internal virtual void Apply(IDocumentState state, string value)
    {
    }
}
