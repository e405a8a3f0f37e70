/// <summary>
/// An EmfPlusResetWorldTransform record that sets this type in its constructor and reports a data
/// size of zero.
/// </summary>
internal sealed class ResetWorldTransformRecord : AttributeBase2
{
    internal ResetWorldTransformRecord()
    {
        ajyi(EmfPlusRecordType.EmfPlusResetWorldTransform);
    }

    internal override int GetDataSize()
    {
        return 0;
    }
}
