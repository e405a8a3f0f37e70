/// <summary>
/// Builds store keys from names: NormalizeKey prefixes the base name, and ResolveKey joins prefix
/// and key, appending the last key when one is set.
/// </summary>
internal abstract class PrefixedNameBase : KeyedFloatArrayStore
{
  protected PrefixedNameBase(string name)
    : base(name)
  {
  }

  protected override string NormalizeKey(string key)
  {
    return this.GetBaseName() + StringTable.GetString(1247084107) + key;
  }

  protected override void PrepareKey(string key)
  {
  }

  protected override string ResolveKey(string prefix, string key)
  {
    string str1 = string.Empty;
    if (!string.IsNullOrEmpty(this.GetLastKey()))
      str1 = StringTable.GetString(1247084107) + this.GetLastKey();
    return prefix + StringTable.GetString(1247032340) + key + str1;
  }
}
