/// <summary>
/// Fill contract: Clear, plus get and set pairs for a Color, a double opacity and a double weight.
/// </summary>
internal interface IShapeFill
{
    void Clear();

    System.Drawing.Color GetColor();

    void SetColor(System.Drawing.Color color);

    double Opacity();

    void SetOpacity(double opacity);

    double Weight();

    void SetWeight(double weight);
}
