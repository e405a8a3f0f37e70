/// <summary>
/// Holds one shared registry instance that creates each of its five service objects on first
/// request and returns the same object on later calls.
/// </summary>
internal sealed class ComponentRegistry
{
    private ecq primaryService;
    private CodePointTable secondaryService;
    private aij tertiaryService;
    private ncw quaternaryService;
    private mqk quinaryService;
    public ComponentRegistry()
    {
    }

    /// <summary>
    /// This instance is created when the class is initialised, so GetInstance never returns null.
    /// </summary>
    private static ComponentRegistry instance = new ComponentRegistry();

    public static ComponentRegistry GetInstance()
    {
        return instance;
    }

    public ecq GetPrimaryService()
    {
        // Every getter follows this check-then-create pattern; a service stays null until its
        // getter is called for the first time.
        if (primaryService == null)
        {
            primaryService = new ecq();
        }

        return primaryService;
    }

    public CodePointTable GetSecondaryService()
    {
        if (secondaryService == null)
        {
            secondaryService = new CodePointTable();
        }

        return secondaryService;
    }

    public aij GetTertiaryService()
    {
        if (tertiaryService == null)
        {
            tertiaryService = new aij();
        }

        return tertiaryService;
    }

    public ncw GetQuaternaryService()
    {
        if (quaternaryService == null)
        {
            quaternaryService = new ncw();
        }

        return quaternaryService;
    }

    public mqk GetQuinaryService()
    {
        if (quinaryService == null)
        {
            quinaryService = new mqk();
        }

        return quinaryService;
    }
}
