/// <summary>
/// Rectangle described as four doubles: X, Y, width and height.
/// </summary>
internal interface IRectangle2
{
    double X();

    double Y();

    double Width();

    double Height();
}
