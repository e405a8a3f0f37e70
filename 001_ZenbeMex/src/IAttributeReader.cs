/// <summary>
/// Contract for a boolean IsSet check and an int Value that carries the xyy attribute.
/// </summary>
internal interface IAttributeReader
{
    bool IsSet();

    [ZenbeMex.XAttr.xyy] int Value();
}
