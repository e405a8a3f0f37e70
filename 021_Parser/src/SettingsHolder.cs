/// <summary>
/// Wraps one EntryDescriptor and renames its fields: Format reads and writes its page, Location its
/// name and Label its value. The default constructor starts from an empty descriptor, the other
/// fills it from a user, name and value. Settings can replace the descriptor outright, after which
/// every accessor works on the new one, and CreateAdapter builds a DocumentEndpoint over an
/// XmlApiClient for the current descriptor.
/// </summary>
internal sealed class SettingsHolder
{
    private EntryDescriptor settings;

    public SettingsHolder()
    {
        Settings(new EntryDescriptor());
    }

    public SettingsHolder(UserInfo user, string name, string value)
    {
        Settings(new EntryDescriptor(user, name, value));
    }

    public UserInfo Format()
    {
        return Settings().GetPage();
    }

    public void Format(UserInfo value)
    {
        Settings().SetPage(value);
    }

    public string Location()
    {
        return Settings().GetName();
    }

    public void Location(string value)
    {
        Settings().SetName(value);
    }

    public string Label()
    {
        return Settings().GetValue();
    }

    public void Label(string value)
    {
        Settings().SetValue(value);
    }

    public EntryDescriptor Settings()
    {
        return settings;
    }

    public void Settings(EntryDescriptor value)
    {
        settings = value;
    }

    public DocumentEndpoint CreateAdapter()
    {
        return new DocumentEndpoint(new XmlApiClient(Settings()));
    }
}
