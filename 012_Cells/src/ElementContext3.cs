/// <summary>
/// Holds a SelectionTracker, EntryList5, KeyResolver and RenderOptions6 that the constructor
/// creates. Each lookup scans Entries.bbap in order and returns agny of the first ConnectionAddress
/// that matches.
/// </summary>
internal sealed class ElementContext3
{
    public string Label;
    public ElementSource Source;
    public SelectionTracker Tracker;
    public EntryList5 Entries;
    public KeyResolver Resolver;
    public RenderOptions6 Options;

    public ElementContext3()
    {
      this.Tracker = new SelectionTracker();
      this.Entries = new EntryList5();
      this.Resolver = new KeyResolver();
      this.Options = new RenderOptions6();
    }

    public string ResolveCurrentValue()
    {
      Selection selection = this.Tracker.arns();
      if (selection != null)
      {
        foreach (ConnectionAddress entry in this.Entries.bbap)
        {
          if (entry.HostName == selection.Country)
            return entry.agny;
        }
      }
      // This is reached when nothing is selected or when no HostName equals the selection's
      // Country. Null comes back only when bbaq() also gives null.
      ConnectionAddress fallback = this.Entries.bbaq();
      if (fallback != null)
        return fallback.agny;
      return (string) null;
    }

    internal string ApplySelection()
    {
      // The value is read before bbaq receives the country from arnt(), so the caller gets the
      // value from before the update.
      string str = this.ResolveCurrentValue();
      Selection selection = this.Tracker.arnt();
      this.Entries.bbaq(selection != null ? selection.Country : (string) null);
      return str;
    }

    public string FindPrimary()
    {
      foreach (ConnectionAddress entry in this.Entries.bbap)
      {
        // An entry matching this pooled string wins before the resolver is consulted at all.
        if (entry.agoa == StringPool.Lookup(-187815254))
          return entry.agny;
      }
      // anlc() is read again for each entry in the loop below. A null or empty value skips the
      // HostName scan.
      if (!string.IsNullOrEmpty(this.Resolver.anlc()))
      {
        foreach (ConnectionAddress entry in this.Entries.bbap)
        {
          if (entry.HostName == this.Resolver.anlc())
            return entry.agny;
        }
      }
      return (string) null;
    }

    public string FindEntryWithTag()
    {
      foreach (ConnectionAddress entry in this.Entries.bbap)
      {
        // Entries are tested in list order, so the first one whose Headers contain the pooled
        // string is returned.
        if (entry.Headers.Contains(StringPool.Lookup(-187815690)))
          return entry.agny;
      }
      return (string) null;
    }
}
