/// <summary>
/// Pairs a key string with font properties; the hash mixes both and counts null as 0.
/// </summary>
internal sealed class StateKey
{
    internal string Key = null;
    internal FontProperties State = new FontProperties();

    public override int GetHashCode()
    {
        return (Key != null ? Key.GetHashCode() : 0) * 397 ^ (State != null ? State.GetHashCode() : 0);
    }
}
