/// <summary>
/// Dictionary variable object that writes a true flag after its reactors.
/// </summary>
internal class DefaultEnabledEntity : DictionaryVarObject2
{
    protected override void WriteAfterReactors()
    {
        WriteFlag(true);
    }
}
