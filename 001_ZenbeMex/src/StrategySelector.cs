/// <summary>
/// Holds four text cleanup strategies and tracks which one is active, starting with the primary.
/// The primary and secondary share one BoundaryToggler instance. The Use methods only swap the
/// active reference, so switching back reuses the same strategy objects and their state.
/// </summary>
internal sealed class StrategySelector
{
    private readonly TextCleanupBase primary;
    private readonly TextCleanupBase secondary;
    private readonly TextCleanupBase tertiary;
    private readonly TextCleanupBase fallback;
    private TextCleanupBase active;

    public StrategySelector()
    {
        BoundaryToggler toggler = new BoundaryToggler();
        this.primary = new HashStrategy(toggler);
        this.secondary = new CompareStrategy(toggler);
        this.tertiary = new NullStrategy();
        this.fallback = new FinalStateHandler();
        this.SetActive(this.primary);
    }

    internal TextCleanupBase GetActiveStrategy()
    {
        return this.active;
    }

    private void SetActive(TextCleanupBase strategy)
    {
        this.active = strategy;
    }

    internal void UsePrimary()
    {
        this.SetActive(this.primary);
    }

    internal void UseSecondary()
    {
        this.SetActive(this.secondary);
    }

    internal void UseTertiary()
    {
        this.SetActive(this.tertiary);
    }

    internal void UseFallback()
    {
        this.SetActive(this.fallback);
    }
}
