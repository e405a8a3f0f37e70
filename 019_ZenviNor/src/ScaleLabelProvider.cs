/// <summary>
/// Reports a fixed scale factor of 34 and a label taken from the resource table.
/// </summary>
internal sealed class ScaleLabelProvider : RegisteredEntity
{
	#region Overrides

	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetScaleFactor()
	{
		return 34;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923452532);
	}

	#endregion
}
