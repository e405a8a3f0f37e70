/*
 * Abstract element holding a title set once at construction; its name is a looked-up prefix
 * followed by the title, and its version and id are both 10.
 */
#pragma warning disable 1591
internal abstract class NamedDicomElementBase : DicomElementBase, ITitledItem, IIdentity
{
    private string title;

    protected NamedDicomElementBase(string title)
    {
        this.title = title;
    }

    public override int GetVersion()
    {
        return 10;
    }

    public override short GetId()
    {
        return 10;
    }

    public override string GetName()
    {
        return StringTable.GetString(1522931419) + title;
    }

    public string GetTitle()
    {
        return title;
    }
}
#pragma warning restore 1591
