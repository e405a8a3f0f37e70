/// <summary>
/// Holds shared static values: a transform that scales both axes by 0.001 with no translation, an
/// all-zero quad, and zero-length double and int arrays that callers can reuse instead of
/// allocating.
/// </summary>
internal static class TableConstants
{
	public static AffineTransform MilliScaleTransform = new AffineTransform(new double[6] { 0.001, 0.0, 0.0, 0.001, 0.0, 0.0 });

	public static Quad EmptyQuad = new Quad(0.0, 0.0, 0.0, 0.0);

	public static double[] EmptyDoubles = new double[0];

	public static int[] EmptyInts1 = new int[0];

	public static int[] EmptyInts2 = new int[0];

	public static int[] EmptyInts3 = new int[0];

	public static int[] EmptyInts4 = new int[0];

	public static int[] EmptyInts5 = new int[0];

	public static int[] EmptyInts6 = new int[0];

	public static int[] EmptyInts7 = new int[0];
}
