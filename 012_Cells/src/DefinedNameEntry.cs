/*
 * Holds a defined name whose display text is either generated (a scope prefix, a pooled separator
 * string and a base name) or set explicitly. The constructor picks a base name that does not clash
 * with existing generated names. It scans the display names of the entries listed under the
 * source's brtq.cbmh and keeps those that start with the same lowercase prefix. It then appends
 * one more than the largest numeric suffix found. SetBaseName switches the entry to explicit mode,
 * after which GetDisplayName returns the base name alone.
 */
#nullable disable
internal sealed class DefinedNameEntry
{
  internal ColumnInfo ScopeValue;
  internal Range Bounds;
  internal int FirstIndex;
  internal int LastIndex;
  internal short Flags;
  internal string SavedName;
  internal string BaseName;
  [TrackedAttribute]
  internal ColumnInfo5 Source;
  internal bool IsGenerated;

  internal DefinedNameEntry(ColumnInfo5 source)
  {
    this.Source = source;
    this.IsGenerated = true;
    // The scope is Standard when either brvm() or brvh() is true, and Custom only when both are
    // false.
    this.ScopeValue = !this.Source.brvm() ? (!this.Source.brvh() ? ColumnInfo.Custom : ColumnInfo.Standard) : ColumnInfo.Standard;
    this.BaseName = this.Source.brvr();
    string prefix = (IdGenerator.bgwd(this.ScopeValue) + StringPool.Lookup(-188057511) + this.BaseName).ToLower();
    int length = prefix.Length;
    int maxNumber = 0;
    foreach (ColumnInfo5 entry in this.Source.brtq.cbmh)
    {
      if (entry.brty.GetDisplayName() != null)
      {
        string name = entry.brty.GetDisplayName().ToLower();
        if (name.Length >= length && name.StartsWith(prefix))
        {
          // A name equal to the bare prefix counts as number 1, so the new entry gets suffix 2.
          // For example, if the prefix exists and the prefix plus "3" exists, maxNumber is 3 and
          // the base name gets "4" appended.
          if (name.Length == length)
          {
            if (maxNumber < 1)
              maxNumber = 1;
          }
          else
          {
            bool allDigits = true;
            char[] charArray = name.ToCharArray();
            for (int index = length; index < charArray.Length; ++index)
            {
              if (charArray[index] < '0' || charArray[index] > '9')
              {
                allDigits = false;
                break;
              }
            }
            if (allDigits)
            {
              // Very long digit suffixes overflow int and are skipped.
              int number;
              if (int.TryParse(name.Substring(length), out number) && number > maxNumber)
                maxNumber = number;
            }
          }
        }
      }
    }
    // With no matching names, the base name is used unsuffixed.
    if (maxNumber == 0)
      return;
    this.BaseName += (maxNumber + 1).ToString();
  }

  internal void CopyFrom(DefinedNameEntry other)
  {
    this.ScopeValue = other.ScopeValue;
    this.Bounds = other.Bounds;
    this.FirstIndex = other.FirstIndex;
    this.LastIndex = other.LastIndex;
    this.Flags = other.Flags;
    this.SavedName = other.GetSavedName();
    this.BaseName = other.BaseName;
    this.IsGenerated = other.IsGenerated;
  }

  internal string GetSavedName() => this.SavedName;

  internal void SetSavedName(string name) => this.SavedName = name;

  internal string GetDisplayName()
  {
    return this.IsGenerated ? IdGenerator.bgwd(this.ScopeValue) + StringPool.Lookup(-188057511) + this.BaseName : this.BaseName;
  }

  internal void SetBaseName(string name)
  {
    this.BaseName = name;
    this.IsGenerated = false;
  }
}
