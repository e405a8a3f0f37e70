/*
 * Wraps a string key/value pair together with a settable ChangeType. EqualsOther matches on the
 * key alone, while Equals requires both key and value to match. So an entry whose key is unchanged
 * but whose value differs counts as equal under EqualsOther but not under Equals.
 */
using GalnoRas.Comparison.Options;
using System.Collections.Generic;

internal sealed class ChangeKey : IChangeTypeHolder
{
  private readonly KeyValuePair<string, string> pair;
  private ChangeType changeKind;

  public ChangeKey(KeyValuePair<string, string> pair) => this.pair = pair;

  public string GetKey() => this.pair.Key;

  public string GetValue() => this.pair.Value;

  public ChangeType GetChangeKind() => this.changeKind;

  public void SetChangeKind(ChangeType value) => this.changeKind = value;

  /// <summary>
  /// Only the key is compared; a different value or change kind still matches.
  /// </summary>
  public bool EqualsOther(IChangeTypeHolder other)
  {
    if (!(other is ChangeKey changeKey))
      return false;
    return this.GetKey().Equals(changeKey.GetKey());
  }

  public override bool Equals(object obj)
  {
    if (!(obj is ChangeKey changeKey))
      return false;
    if (this == changeKey)
      return true;
    return this.GetKey().Equals(changeKey.GetKey()) && this.GetValue().Equals(changeKey.GetValue());
  }

  public override int GetHashCode()
  {
    int num;
    // A null key or value hashes as 0.
    if (this.pair.Value == null || this.pair.Key == null)
      num = 0;
    else
      num = this.pair.GetHashCode();
    return num * 397;
  }
}
