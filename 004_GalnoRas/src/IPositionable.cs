/// <summary>
/// Chart title style with settable opacity, rotation and X and Y offsets, all as doubles.
/// </summary>
internal interface IPositionable : ChartTitleStyle
{
  void SetOpacity(double p0);

  double Opacity();

  void SetRotation(double p0);

  double Rotation();

  double OffsetX();

  void SetOffsetX(double p0);

  double OffsetY();

  void SetOffsetY(double p0);
}
