namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Marks a value interpreter whose interpreted values are taken from a fixed set of texts
    /// (most implementations list them in an OutputValueRange property; nothing reads it through
    /// this interface).
    /// </summary>
    internal interface IEnumValueInterpreter
    {
    }
}
