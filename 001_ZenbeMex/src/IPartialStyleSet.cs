/// <summary>
/// Brush, pen and font getters with Assign setters, matching IStyleSet's members of the same names.
/// </summary>
internal interface IPartialStyleSet
{
    FillStyle3 Brush();

    void Assign(FillStyle3 value);

    LineFormat Pen();

    void Assign(LineFormat value);

    ServiceContainer Font();

    void Assign(ServiceContainer value);
}
