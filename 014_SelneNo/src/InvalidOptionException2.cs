internal sealed class InvalidOptionException2 : System.ArgumentException
{
    /// <summary>
    /// Initializes a new instance of the <c>InvalidOptionException2</c> class.
    /// </summary>
    internal InvalidOptionException2() : base(StringTable.GetString(1522892975)) {
    }
}
