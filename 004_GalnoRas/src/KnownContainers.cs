/// <summary>
/// Holds three fixed underscore-prefixed identifier strings in a shared read-only array.
/// </summary>
internal static class KnownContainers {
    internal static readonly string[] ContainerGuids = new string[]{"_3CEA27C9-DD7D-4935-9FD9-79B0CE397135", "_700A2E7E-5DFE-4F6E-A019-73FEB95F11F0", "_32FBD34A-2E27-495C-96FE-CC48EC4F120C"};
}
