/// <summary>
/// An empty attribute class that is itself marked with MarkerAttribute3.
/// </summary>
[MarkerAttribute3]
internal sealed class MarkerAttribute3 : System.Attribute
{
    public MarkerAttribute3(){}
}
