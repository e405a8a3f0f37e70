/// <summary>
/// Yes-or-no checks made for path figures, curve events and quad point shapes.
/// </summary>
internal interface IAccessChecker
{
    bool BeginPath(PathFigure figure);

    bool CanEdit(PathFigure figure);

    bool AddCurve(CurveEvent curve);

    bool MarkBreak(QuadPointShape shape);
}
