/// <summary>
/// Memberless attribute allowed on any target, more than once on each.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
sealed class MarkerAttribute2 : System.Attribute
{
	public MarkerAttribute2() { }
}
