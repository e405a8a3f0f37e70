/// <summary>
/// Adds get and set pairs for position, direction and thickness on top of the text-style node and
/// DWG object contracts.
/// </summary>
[Tag]
internal interface IDocumentNode3 : ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    Vector3D get_Position();
    void set_Position(Vector3D value);
    Vector3D get_Direction();
    void set_Direction(Vector3D value);
    double get_Thickness();
    void set_Thickness(double value);
}
