/// <summary>
/// Outline contract: Clear, plus get and set pairs for four doubles: distance, scale, size and
/// angle.
/// </summary>
internal interface IShapeOutline
{
    void Clear();

    double Distance();

    void SetDistance(double distance);

    double Scale();

    void SetScale(double scale);

    double Size();

    void SetSize(double size);

    double Angle();

    void SetAngle(double angle);
}
