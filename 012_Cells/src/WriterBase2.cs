/// <summary>
/// Single parameterless Finish step.
/// </summary>
internal interface WriterBase2
{
    void Finish();
}
