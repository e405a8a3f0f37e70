/// <summary>
/// Visitor-style contract with three Accept overloads, one each for frq, gxu and cmh.
/// </summary>
internal interface IItemVisitor
{
    void Accept(frq r);

    void Accept(gxu igxu);

    void Accept(cmh o);
}
