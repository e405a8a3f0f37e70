/*
 * Keeps a settings group and a list of profile settings, and publishes them with the sizes and
 * count as named values. The constructor starts with one default profile, sizes [5] and count 1,
 * and stores the group's and list's values. It then subscribes OnChildChanged to changes in both.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds a settings group and a list of profile settings.
/// </summary>
internal sealed partial class ViewModel : OptionsContainer
{
    private SettingsGroup primary;
    private ObjectList<ProfileSettings> secondary;

    public ViewModel()
    {
        Primary = new SettingsGroup();
        Secondary = new ObjectList<ProfileSettings>();
        ProfileSettings settings = new ProfileSettings();
        Secondary.AddItem(settings);
        List<int> sizes = new List<int>();
        sizes.Add(5);
        Sizes = sizes;
        SetCount(1);
        SetValue(StringTable.DecodeString(2109639857), Primary.GetValues());
        SetValue(StringTable.DecodeString(2109650917), Secondary.ToObjectList());
        SubscribeToChanges();
    }

    public SettingsGroup Primary
    {
        get { return primary; }
        private set { primary = value; }
    }

    public ObjectList<ProfileSettings> Secondary
    {
        get { return secondary; }
        internal set { secondary = value; }
    }

    public void SetCount(int count)
    {
        SetValue(StringTable.DecodeString(2109639903), count);
    }

    /// <summary>
    /// Builds a fresh dictionary of the four entries on each call, reading the current Primary,
    /// Secondary, Sizes and count.
    /// </summary>
    internal override Dictionary<string, object> GetValues()
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        values.Add(StringTable.DecodeString(2109639857), Primary.GetValues());
        values.Add(StringTable.DecodeString(2109650917), Secondary.ToObjectList());
        values.Add(StringTable.DecodeString(2109639850), PostScriptSerializer.CopyToObjectList<int>(new List<object>(), Sizes));
        values.Add(StringTable.DecodeString(2109639903), GetCount());
        return values;
    }

    /// <summary>
    /// Handlers are attached only to the objects present when this runs; a list later assigned
    /// through the Secondary setter gets no handler.
    /// </summary>
    private void SubscribeToChanges()
    {
        Primary.AddChangedHandler(new EventHandler(OnChildChanged));
        Secondary.AddChangedHandler(new EventHandler(OnChildChanged));
    }
}
