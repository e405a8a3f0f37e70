/// <summary>
/// Forwards each parameter change to the writer returned by GetTarget: the style value becomes one
/// bit set when it is above zero, the mode is widened to a short, and the value is written as a raw
/// byte.
/// </summary>
internal class BinaryValueWriter : CadParameterSink
{
    public override void OnStyleChanged(bool flag, byte value)
    {
        CadObjectWriter target = GetTarget();
        target.WriteBit(value > 0);
    }

    public override void OnModeChanged(byte value)
    {
        CadObjectWriter target = GetTarget();
        target.WriteShort((short)value);
    }

    public override void OnValueChanged(byte value)
    {
        CadObjectWriter target = GetTarget();
        target.WriteByte(value);
    }
}
