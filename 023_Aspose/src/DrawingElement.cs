/// <summary>
/// Abstract base for drawing elements: subclasses supply the result, Apply and the measurements,
/// Execute just calls Apply and Finish does nothing. Build fills a new jUn from the style and layer
/// values in a fixed order, with constants 1.0 and 0 placed between.
/// </summary>
internal abstract class DrawingElement
{
	public abstract WUB CreateResult();

	public abstract void Apply(ZUB element);

	public abstract int Measure(int value);

	public abstract int Measure(KUj value);

	public abstract float MeasureSpacing(int value, int index);

	protected DrawingElement()
	{
	}

	public static jUn Build(LayoutStyle style, LayerState layer)
	{
		jUn transDataWriter = new jUn();
		transDataWriter.d(style.c());
		transDataWriter.v(1.0f);
		transDataWriter.c(0f);
		transDataWriter.d(layer.izf(), layer.n(), layer.B(), layer.t());
		transDataWriter.d(style.mgn());
		transDataWriter.v(style.v());
		return transDataWriter;
	}

	public void Execute(ZUB element)
	{
		Apply(element);
	}

	public void Finish(ZUB element)
	{

	}
}
