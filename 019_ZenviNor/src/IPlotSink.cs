/// <summary>
/// Sink with Begin and End calls, an enable switch, writes that pair an int with a uint, and draws
/// from a BitWriter9.
/// </summary>
internal interface IPlotSink
{
    void Begin();
    void SetEnabled(bool p0);
    void Write(int p0, uint p1);
    void Draw(BitWriter9 p0);
    void End();
}
