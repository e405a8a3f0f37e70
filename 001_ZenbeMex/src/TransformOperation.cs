/*
 * Abstract named operation whose subclasses apply or try a transform on an element; the shared
 * helper builds the combined matrix.
 */
using System.Drawing.Drawing2D;

internal abstract class TransformOperation : INameProvider2
{
	private readonly string name;

	protected readonly ElementContext host;

	public abstract void Apply(IClipboardLoader rg);

	public abstract bool TryApply(FillSource2 element, Transform2 exp);

	public abstract string DisplayName();

	public abstract ClipRegion CreateContext();

	protected TransformOperation(ElementContext aHost, string aName)
	{
		host = aHost;
		name = aName;
	}

	protected static TransformMatrix ComputeTransform(ColoredBase r, Transform2 exp)
	{
		// Starts from the element's own matrix and passes exp's matrix to elfp with
		// MatrixOrder.Append.
		TransformMatrix matrix = r.byjt().elfw();
		matrix.elfp(exp.enfw(), MatrixOrder.Append);
		return matrix;
	}

	public string GetName()
	{
		return name;
	}
}
