internal sealed class TypeNameProvider2 : LabelProvider
{
	/// <summary>
	/// Gets the name of the object.
	/// </summary>
	/// <returns>Returns name of the object.</returns>
	internal override string GetName()
	{
		// The name comes from the resource table.
		return ResourceStrings2.GetString(-923447431);
	}
}
