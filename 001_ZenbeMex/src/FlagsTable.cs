/// <summary>
/// Keeps one shared FlagsTable, built in the static constructor. The constructor passes that
/// instance to eekw on a fresh FontMapBase and then sets entry 31010 to a combination of qpe flags.
/// CreateRoot hands that same instance to every object.
/// </summary>
internal sealed class FlagsTable : FontMapBase
{
    private static readonly FlagsTable instance;

    static FlagsTable()
    {
        instance = new FlagsTable();
        FontMapBase defaults = new FontMapBase();
        defaults.eekw(instance, true);
        instance[31010] = qpe.Reserved1 | qpe.Enabled | qpe.BackStyle | qpe.Reserved2 | qpe.WordWrap;
    }

    public FlagsTable() : base()
    {
    }

    protected override AttributeContainer CreateRoot()
    {
        return FlagsTable.instance;
    }
}
