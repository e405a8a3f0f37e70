internal sealed partial class RgbColor : TypeDescriptor3
{
	[global::System.Runtime.CompilerServices.SpecialName]
	internal override int GetKind()
	{
		// Kind 7 identifies this descriptor; the factory override below creates an instance only
		// for this kind.
		return 7;
	}

	internal RgbColor(int value)
		: base(value)
	{
		// Every new instance starts with components 0, 255 and 255, whatever value is passed; that
		// value goes only to the base constructor.
		SetComponents(0, byte.MaxValue, byte.MaxValue);
	}

	protected override bool __n205d0db3cee535119fecb853(int kind, int value, out TypeDescriptor3? result)
	{
		result = null;
		// For any other kind it returns false, with result set to null.
		if (kind != GetKind())
		{
			return false;
		}
		result = new RgbColor(value);
		return true;
	}

	internal override TypeDescriptor3? Clone()
	{
		// Unlike the public constructor, the clone keeps the current three components and the
		// weight instead of resetting them.
		return new RgbColor(componentOne, componentTwo, componentThree, weight);
	}
}
