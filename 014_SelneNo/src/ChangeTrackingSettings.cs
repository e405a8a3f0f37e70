using System.Collections.Generic;

[Tag]
internal sealed class ChangeTrackingSettings : ParameterBag
{
    private DefaultPresets pageSettings;
    private SessionState stateSettings;

    /// <summary>
    /// Both nested settings keys must be present and hold Dictionary&lt;string, object&gt;.
    /// Otherwise the indexer or the cast throws.
    /// </summary>
    public ChangeTrackingSettings(Dictionary<string, object> serializationData) : base(serializationData)
    {
        // State settings are built before page settings. SubscribeToChanges needs both set, or it
        // dereferences null.
        SetStateSettings(new SessionState((Dictionary<string, object>)serializationData[StringDecoder.DecodeString(312896769)]));
        SetPageSettings(new DefaultPresets((Dictionary<string, object>)serializationData[StringDecoder.DecodeString(312896810)]));
        SubscribeToChanges();
    }

    public ChangeTrackingSettings()
    {
        SetStateSettings(new SessionState(false));
        SetPageSettings(new DefaultPresets());
        // Stores the fresh defaults under the same keys the deserializing constructor reads, so a
        // new instance serializes in the same shape.
        SetValue(StringDecoder.DecodeString(312896769), GetStateSettings().GetValues());
        SetValue(StringDecoder.DecodeString(312896810), GetPageSettings().GetValues());
        SubscribeToChanges();
    }

    public DefaultPresets GetPageSettings()
    {
        return pageSettings;
    }

    private void SetPageSettings(DefaultPresets value)
    {
        pageSettings = value;
    }

    public SessionState GetStateSettings()
    {
        return stateSettings;
    }

    private void SetStateSettings(SessionState value)
    {
        stateSettings = value;
    }

    private void SubscribeToChanges()
    {
        GetStateSettings().AddHandler(OnSourceChanged);
        GetPageSettings().AddHandler(OnSourceChanged);
    }
}
