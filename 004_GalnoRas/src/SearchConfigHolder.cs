/// <summary>
/// Holds configuration information
/// </summary>
internal sealed class SearchConfigHolder
{
    /// <summary>
    /// Starts null, so HasConfiguration is false until a non-null value is set; setting null clears
    /// it again.
    /// </summary>
    private GalnoRas.Search.Scaling.Configuring.Configuration _configuration = null;

    public bool HasConfiguration()
    {
        return _configuration != null;
    }

    public GalnoRas.Search.Scaling.Configuring.Configuration GetConfiguration()
    {
        return _configuration;
    }

    public void SetConfiguration(GalnoRas.Search.Scaling.Configuring.Configuration value)
    {
        _configuration = value;
    }
}
