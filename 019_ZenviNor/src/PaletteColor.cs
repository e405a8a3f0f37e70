internal sealed partial class PaletteColor : TypeDescriptor3
{
	/// <summary>
	/// New instances start with the components 255, 0, 255.
	/// </summary>
	internal PaletteColor(int index) : base(index)
	{
		SetComponents(255, 0, 255);
	}

	internal override int GetKind()
	{
		return 6;
	}

	/// <summary>
	/// Acts as a factory: only kind 6, this type's kind, yields a new PaletteColor; any other kind
	/// gives null and false.
	/// </summary>
	protected override bool TryCreate(int kind, int index, out TypeDescriptor3 result)
	{
		result = null;
		if (kind == this.GetKind())
		{
			result = new PaletteColor(index);
			return true;
		}

		return false;
	}

	internal override TypeDescriptor3 Clone()
	{
		return new PaletteColor(this.componentOne, this.componentTwo, this.componentThree, weight);
	}
}
