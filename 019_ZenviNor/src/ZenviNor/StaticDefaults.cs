namespace ZenviNor
{
    /// <summary>
    /// Holds the default data table.
    /// </summary>
    internal sealed class StaticDefaults
    {
		/// <summary>
		/// The default table.
		/// </summary>
        public static readonly IDataTable Default = new ChainLink(ParseSentinels.anms);
    }
}
