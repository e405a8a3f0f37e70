/// <summary>
/// Dispatch is overloaded for a LengthOption and for a StrokeWidthSetting.
/// </summary>
internal interface IMessageSink
{
    void Dispatch(LengthOption option);

    void Dispatch(StrokeWidthSetting setting);
}
