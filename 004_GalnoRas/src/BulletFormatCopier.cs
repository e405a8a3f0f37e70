/*
 * Copies one bullet format onto another through nine copy steps run in a fixed order. Each step is
 * a method on a pair object that holds the source and target. Each is passed as a parameterless
 * delegate to BoolArrays.RunSafely.
 */
using Aspose.Slides;
internal static partial class BulletFormatCopier {
	internal static void CopyBulletFormat(IBulletFormat source, IBulletFormat target) {
		// The pair object lets the parameterless step delegates reach both formats.
		BulletFormatCopier.BulletFormatPair pair = new BulletFormatCopier.BulletFormatPair();
		pair.Source = source;
		pair.Target = target;
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgig));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgih));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgii));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgij));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgik));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgil));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgim));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgin));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.cgio));
	}
	private sealed partial class BulletFormatPair {
		public IBulletFormat Source=null;
		public IBulletFormat Target=null;
	}
}
