/// <summary>
/// An ogl subclass with a private clamp of a value to [min, max].
/// </summary>
internal sealed class mbd : ogl
	{
	public mbd()
		{
		}

	private static double Clamp(double value, double min, double max)
		{
		var result = value < min ? min : value > max ? max : value;
		return result;
		}
	}
