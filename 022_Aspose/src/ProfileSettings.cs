/*
 * Keeps an ImageCompressionSettings and a DefaultCurveSettings whose values are stored in the
 * OptionsContainer under the keys "Width" and "Height". One constructor rebuilds both objects from
 * nested dictionaries already in values. The other creates default objects and writes their values
 * back under those keys. Both constructors then register aewi with each child through aewg.
 */
using System;
using System.Collections.Generic;

internal sealed class ProfileSettings : OptionsContainer
{
    private DefaultCurveSettings preferences;
    private ImageCompressionSettings options;

    public ProfileSettings(Dictionary<string, object> values)
        : base(values)
    {
        // Throws KeyNotFoundException if either key is missing, or InvalidCastException if its
        // value isn't a Dictionary<string, object>.
        SetOptions(new ImageCompressionSettings((Dictionary<string, object>)values["Width"]));
        SetPreferences(new DefaultCurveSettings((Dictionary<string, object>)values["Height"]));
        SubscribeToChanges();
    }

    public ProfileSettings()
    {
        SetOptions(new ImageCompressionSettings(false));
        SetPreferences(new DefaultCurveSettings());
        SetValue("Width", GetOptions().GetValues());
        SetValue("Height", GetPreferences().GetValues());
        SubscribeToChanges();
    }

    public DefaultCurveSettings GetPreferences()
    {
        return preferences;
    }
    void SetPreferences(DefaultCurveSettings value)
    {
        preferences = value;
    }

    public ImageCompressionSettings GetOptions()
    {
        return options;
    }
    void SetOptions(ImageCompressionSettings value)
    {
        options = value;
    }

    /// <summary>
    /// Both children must exist before this runs, which is why it comes last in each constructor.
    /// </summary>
    void SubscribeToChanges()
    {
        GetOptions().aewg(new EventHandler(aewi));
        GetPreferences().aewg(new EventHandler(aewi));
    }
}
