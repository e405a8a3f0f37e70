/// <summary>
/// Empty internal class that declares no fields, methods or constructors.
/// </summary>
internal class BaseRecord2
{
}
