/// <summary>
/// Declares setting a 64-bit position, so values beyond the int range can be passed.
/// </summary>
internal interface IPositionSetter
{
    void SetPosition(long position);
}
