/*
 * Copies settings from one slide line format to another. It stores source and target on a pair
 * object, then hands a series of step methods of that object, one by one, to BoolArrays.RunSafely.
 */
using Aspose.Slides;

internal static partial class LineFormatCopier
{
	internal static void CopyLineFormat(ILineFormat A_0, ILineFormat A_1)
	{
		// A pair object holds both formats, so each step, bound as a delegate to that object, can
		// reach source and target through its fields.
		LineFormatPair pair = new LineFormatPair();
		pair.Source = A_0;
		pair.Target = A_1;
		// Each step gets its own RunSafely call, and the steps run in the order written.
		BoolArrays.SafeAction first = new BoolArrays.SafeAction(pair.bqxz);
		BoolArrays.RunSafely(first);
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqya));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyb));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyc));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyd));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqye));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyf));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyg));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyh));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyi));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyj));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyk));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyl));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqym));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyn));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.bqyo));
	}

	private sealed partial class LineFormatPair
	{
		public ILineFormat Source;

		public ILineFormat Target;
	}
}
