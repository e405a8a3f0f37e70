/// <summary>
/// Rotation angle getter with a plain Reset and a Reset taking an angle.
/// </summary>
internal interface IRotationSettings
{
    void Reset();

    double Angle();

    void Reset(double angle);
}
