/// <summary>
/// Adds nothing to RecordBase3; its constructor passes matrix to the base.
/// </summary>
internal sealed class ForwardingRule : RecordBase3
{
    internal ForwardingRule(RecordBase3 matrix) : base(matrix)
    {
    }


}
