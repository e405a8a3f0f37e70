namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// A value interpreter whose interpreted values are taken from a fixed set of texts.
    /// </summary>
    internal interface IEnumValueInterpreter
    {
        /// <summary>
        /// Gets property value interpretation possibilities.
        /// </summary>
        IReadOnlyList<string> OutputValueRange { get; }
    }
}
