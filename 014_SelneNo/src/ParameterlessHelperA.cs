/// <summary>
/// An empty sealed class that declares no fields, constructors or methods.
/// </summary>
internal sealed class ParameterlessHelperA
{
}
