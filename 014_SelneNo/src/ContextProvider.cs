/// <summary>Provides the diagnostic logger.</summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Done")]
internal sealed class ContextProvider : IProvider
{
    private DiagnosticLogger logger;

    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="ContextProvider"/> class.</summary>
    public ContextProvider()
    {
        this.logger = new DiagnosticLogger();
    }

    #endregion

    #region Methods

    /// <summary>Gets the logger.</summary>
    /// <returns>The logger.</returns>
    public ILogger GetProvider()
    {
        return this.logger;
    }

    #endregion
}
