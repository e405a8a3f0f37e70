/// <summary>
/// Provides the layout for a target model.
/// </summary>
internal abstract partial class LayoutProvider
{
    // The adapter that changes the layout behavior if needed.
    private CurveContext adapter;
    private ContentWrapper target;

    /// <summary>
    /// Retrieves the target layout.
    /// </summary>
    /// <returns>
    /// The metadata for the target layout.
    /// </returns>
    protected abstract ContentWrapper CreateStyle();

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutProvider"/> class.
    /// </summary>
    protected LayoutProvider()
    {
    }

    /// <summary>
    /// Gets the adapter that is needed to override the target's layout behavior.
    /// </summary>
    /// <returns>Shape adapter for target layout.</returns>
    protected virtual CurveContext GetLayout()
    {
        // Derived providers may override this to supply an adapter other than the one the target
        // returns.
        return GetTarget().GetSource();
    }
}
