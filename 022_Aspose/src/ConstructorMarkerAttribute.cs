/// <summary>
/// Marks a constructor.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Constructor, AllowMultiple = false)]
internal sealed class ConstructorMarkerAttribute : System.Attribute
{
}
