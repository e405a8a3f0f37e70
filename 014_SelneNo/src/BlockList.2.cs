/// <summary>
/// A list of resource keys whose string form joins every key's name with no separator. An empty
/// list gives an empty string.
/// </summary>
internal sealed class BlockList : System.Collections.Generic.List<ResourceKey> {
    public BlockList() {
    }

    public override string ToString() {
        string result = string.Empty;
        foreach (ResourceKey key in this) {
            result += key.GetName();
        }

        return result;
    }
}
