    /// <summary>
    /// Holds five static strings, each resolved from StringPool during type initialization. They
    /// are writable, so a reassignment is seen by every reader.
    /// </summary>
    internal sealed class Defaults2
    {
        internal static string NameText = StringPool.Lookup(-187899976);

        internal static string PathText = StringPool.Lookup(-187900350);

        internal static string KeyText = StringPool.Lookup(-187900414);

        internal static string PrefixText = StringPool.Lookup(-187900212);

        internal static string SuffixText = StringPool.Lookup(-187900280);
    }
