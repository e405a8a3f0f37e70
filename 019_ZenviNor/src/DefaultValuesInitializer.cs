/// <summary>
/// Fills the leader writer's extra field and its hooked field group with fixed zero and false
/// values, in a set order.
/// </summary>
internal sealed class DefaultValuesInitializer : LeaderWriter
{
    protected override void WriteExtra()
    {
        WriteDouble(0.0);
    }

    protected override void __n8fd08d1a3c86f068bbea4e1f()
    {
        WriteSmallInt(0);
        WriteDouble(0.0);
        WriteFlag(false);
        WriteFlag(false);
        WriteSmallInt(0);
        WriteSmallInt(0);
        WriteFlag(false);
        WriteFlag(false);
    }
}
