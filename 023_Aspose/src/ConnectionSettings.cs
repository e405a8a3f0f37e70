/*
 * An element node that routes tag and value pairs by tag. Three tags each take either a GUID value
 * or added text for a name. One tag can be set only through a typed key and rejects plain strings,
 * and every other tag goes to the base node.
 */
using System;

sealed internal class ConnectionSettings : ElementNode
{
    public ConnectionSettings()
      : base(ResourceCache.Lookup(596778843), ResourceCache.Lookup(596778831))
    {
    }

    public override void SetValue(String tag, String value)
    {
      // The string path for the key tag throws; SetSettingKey reaches the same tag through the
      // FormatBase overload instead.
      if (tag == ResourceCache.Lookup(596778665))
        throw new NotSupportedException(ResourceCache.Lookup(596778546));
      else if (tag == ResourceCache.Lookup(596778625))
        SetRootName(value);
      else if (tag == ResourceCache.Lookup(596778744))
        SetOwnerName(value);
      else if (tag == ResourceCache.Lookup(596778707))
        SetGroupName(value);
      else
        base.SetValue(tag, value);
    }

    public void SetSettingKey(SettingKey key)
    {
      SetValue(ResourceCache.Lookup(596778665), (FormatBase)key);
    }
    /// <summary>
    /// Each Id and Name pair shares one tag: the Id setter stores a GuidValue through SetValue, and
    /// the Name setter adds text through AddText, which is also where string values for these tags
    /// from SetValue end up.
    /// </summary>
    public void SetRootId(Guid id)
    {
      SetValue(ResourceCache.Lookup(596778625), (FormatBase)new GuidValue(id));
    }
    public void SetRootName(String name)
    {
      AddText(ResourceCache.Lookup(596778625), name);
    }
    public void SetOwnerId(Guid id)
    {
      SetValue(ResourceCache.Lookup(596778744), (FormatBase)new GuidValue(id));
    }
    public void SetOwnerName(String name)
    {
      AddText(ResourceCache.Lookup(596778744), name);
    }
    public void SetGroupId(Guid id)
    {
      SetValue(ResourceCache.Lookup(596778707), (FormatBase)new GuidValue(id));
    }
    public void SetGroupName(String name)
    {
      AddText(ResourceCache.Lookup(596778707), name);
    }
}
