/*
 * Configures a NamedItem2 whose two constructor arguments come from resource strings. The string
 * SetAttribute override intercepts certain attribute names. One name is rejected with
 * NotSupportedException, three are routed to the matching Set...Text method, and any other name
 * falls through to the base. Each of those three names also has a Guid setter that stores a
 * GuidValue under it.
 */
using System;

internal sealed class MetadataSetter : NamedItem2
{
    public MetadataSetter()
        : base(ResourceStrings.GetString(-1405820623), ResourceStrings.GetString(-1405820603))
    {
    }

    public override void SetAttribute(string name, string value)
    {
        // A string value for this name is refused here.
        if (name == ResourceStrings.GetString(-1405820561))
        {
            throw new NotSupportedException(ResourceStrings.GetString(-1405820216));
        }
        if (name == ResourceStrings.GetString(-1405820281))
        {
            // Returning here keeps the routed names from also reaching base.SetAttribute.
            SetFirstText(value);
            return;
        }
        if (name == ResourceStrings.GetString(-1405820258))
        {
            SetSecondText(value);
            return;
        }
        if (name == ResourceStrings.GetString(-1405820247))
        {
            SetThirdText(value);
            return;
        }
        base.SetAttribute(name, value);
    }

    public void SetPayload(SettingsProfile profile)
    {
        SetAttribute(ResourceStrings.GetString(-1405820561), profile);
    }

    public void SetFirstGuid(Guid value)
    {
        SetAttribute(ResourceStrings.GetString(-1405820281), new GuidValue(value));
    }

    public void SetFirstText(string value)
    {
        SetText(ResourceStrings.GetString(-1405820281), value);
    }

    public void SetSecondGuid(Guid value)
    {
        SetAttribute(ResourceStrings.GetString(-1405820258), new GuidValue(value));
    }

    public void SetSecondText(string value)
    {
        SetText(ResourceStrings.GetString(-1405820258), value);
    }

    public void SetThirdGuid(Guid value)
    {
        SetAttribute(ResourceStrings.GetString(-1405820247), new GuidValue(value));
    }

    public void SetThirdText(string value)
    {
        SetText(ResourceStrings.GetString(-1405820247), value);
    }
}
