/// <summary>
/// A DataRecord2 variant that passes both constructor values to the base and reports a resource
/// type name.
/// </summary>
internal sealed class TimedRecord : DataRecord2 {
    internal TimedRecord(long d, int v) : base(d, v) {
    }

    internal override string GetTypeName() {
        return ResourceStrings.GetString(-1405642751);
    }
}
