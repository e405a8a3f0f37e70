/// <summary>
/// Holds the connection settings and creates the service client from them.
/// </summary>
internal sealed class FormatSettingsHolder
{
    private EntryInfo settings;

    public FormatSettingsHolder()
    {
        SetSettings(new EntryInfo());
    }

    public FormatSettingsHolder(ApiEnvironment environment, string title, string description)
    {
        SetSettings(new EntryInfo(environment, title, description));
    }

    /// <summary>
    /// Each accessor forwards to the EntryInfo. The format is its header, GetPassword and
    /// SetFormatName share the title, and GetOwnerPassword and SetPassword share the description.
    /// </summary>
    public ApiEnvironment GetFormat()
    {
        return GetSettings().GetHeader();
    }

    public void SetFormat(ApiEnvironment value)
    {
        GetSettings().SetHeader(value);
    }

    public string GetPassword()
    {
        return GetSettings().GetTitle();
    }

    public void SetFormatName(string value)
    {
        GetSettings().SetTitle(value);
    }

    public string GetOwnerPassword()
    {
        return GetSettings().GetDescription();
    }

    public void SetPassword(string value)
    {
        GetSettings().SetDescription(value);
    }

    public EntryInfo GetSettings()
    {
        return settings;
    }

    /// <summary>
    /// Replacing the EntryInfo changes what later CreateWrapper calls use, because that method
    /// reads it at call time.
    /// </summary>
    public void SetSettings(EntryInfo value)
    {
        settings = value;
    }

    public SubscriptionApiClient CreateWrapper()
    {
        // Each call builds a new ApiClient and wrapper from the current settings object.
        return new SubscriptionApiClient(new ApiClient(GetSettings()));
    }
}
