/// <summary>
/// Declares an empty sealed attribute that carries no data or behaviour.
/// </summary>
internal sealed class MarkerAttribute7 : System.Attribute
{
}
