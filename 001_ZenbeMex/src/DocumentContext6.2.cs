/*
 * Bundles the font factory and glyph shaper given to the constructor behind IChainable. GetFirst
 * yields null and Next returns this same instance, so walking the chain never moves past it.
 */
using ZenbeMex;
internal sealed class DocumentContext6 : IChainable
{

	private readonly IWarningCallback warningCallback;

	private readonly IGlyphShaper shaper;

	private readonly IStyledFontFactory fontFactory;

	public DocumentContext6(IStyledFontFactory currentPart, IGlyphShaper doc)
	{
		this.fontFactory = currentPart;
		this.shaper = doc;
	}

	public IWarningCallback GetWarningCallback()
	{
		return this.warningCallback;
	}

	public IGlyphShaper GetThird()
	{
		return this.shaper;
	}

	public IStyledFontFactory GetSecond()
	{
		return this.fontFactory;
	}

	ILogSink IChainable.GetFirst()
	{
		return null;
	}

	public IChainable Next()
	{
		return this;
	}
}
