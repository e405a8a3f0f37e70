/// <summary>
/// Two shared byte arrays; readonly fixes the references after type initialization, not their
/// contents.
/// </summary>
internal static class DataTables{public static readonly byte[]Primary;public static readonly byte[]Secondary;}
