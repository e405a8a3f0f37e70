/// <summary>
/// Maps the priority of imageOptions to a new fill: 0 gives solid, 1 gradient, 2 pattern; any other
/// value throws ResourceException2.
/// </summary>
[Tag]
internal sealed class DrawingObjectFactory
{
	public static FillDescriptor CreateHandler(PixelRenderer imageOptions, PatternSet context)
	{
		switch (imageOptions.GetPriority())
		{
			default:
				break;
			case 0:
				return new SolidColorFill();
			case 1:
				return new GradientFill();
			case 2:
				return new PatternFill();
		}

		throw new ResourceException2(StringDecoder.DecodeString(312975237));
	}
}
