/// <summary>
/// Singleton class that holds the shared render session state
/// </summary>
internal sealed class SharedState
{
    private RenderSessionState state;
    private static SharedState instance = new SharedState();
     
    #region ctor

    static SharedState()
    {
       
    }

    /// <summary>
    /// Disallows creating new SharedState via "new SharedState()"
    /// </summary>
    private SharedState()
    {
        this.state = new RenderSessionState();
    }

    /// <summary>
    /// The only way to access this singleton.
    /// </summary>
    public static SharedState GetInstance()
    {
        return SharedState.instance;
    }

    /// <summary>
    /// Returns the shared render session state.
    /// </summary>
    public RenderSessionState GetState()
    {
        return this.state;
    }

    #endregion
}
