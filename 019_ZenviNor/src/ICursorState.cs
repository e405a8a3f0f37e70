/// <summary>
/// Tracks current and previous positions, a capture flag and a Reset operation.
/// </summary>
interface ICursorState
{
    ZenviNor.PointF GetPosition();

    ZenviNor.PointF GetPreviousPosition();

    bool IsCaptured();

    void SetCaptured(bool captured);

    void Reset();
}
