/*
 * A named settings item whose setters each store one option on the item via XPiFd, under a key
 * taken from ResourceStrings. SetOption parses one recognised key's string into a BoolSetting and
 * passes every other name to the base class.
 */
using System;

internal sealed class ProfileSettings : NamedItem2
{
    public ProfileSettings()
        : base(ResourceStrings.GetString(-1405820166), ResourceStrings.GetString(-1405820406))
    {
    }

    public override void SetOption(string parameterName, string extendedParameterValue)
    {
        // A null or empty name is rejected before any lookup.
        if (string.IsNullOrEmpty(parameterName))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405820368), ResourceStrings.GetString(-1405820345));
        }

        // The lowercased copy is used only for the comparison, so the match ignores case. The
        // entry is still stored under parameterName as given.
        string key = parameterName.ToLower();
        if (key == ResourceStrings.GetString(-1405820028))
        {
            this.XPiFd(parameterName, (IOption)new BoolSetting(extendedParameterValue));
            return;
        }

        base.SetOption(parameterName, extendedParameterValue);
    }

    public void SetName(string value)
    {
        // The string is wrapped in an ImageException, which is stored as the IOption for this key.
        this.XPiFd(ResourceStrings.GetString(-1405819982), (IOption)new ImageException(value));
    }

    public void SetEnabled(bool enabled)
    {
        // Uses the same resource key that SetOption compares against, with an already-typed bool.
        this.XPiFd(ResourceStrings.GetString(-1405820028), (IOption)new BoolSetting(enabled));
    }

    public void SetValues(string[] values)
    {
        // The list is created with default(ListKind) and stored as an INamed rather than an
        // IOption.
        ListOption value = new ListOption(default(ListKind), values);
        this.XPiFd(ResourceStrings.GetString(-1405819946), (INamed)value);
    }

    public void SetCallback(Callback callback)
    {
        // A null callback throws, so nothing is stored.
        if (callback == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405819936));
        }

        this.XPiFd(ResourceStrings.GetString(-1405820001), (ICallback)callback);
    }

    public void SetDescription(string value)
    {
        this.XPiFd(ResourceStrings.GetString(-1405819913), (IOption)new ImageException(value));
    }
}
