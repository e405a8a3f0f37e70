/*
 * Read-only style value holding a unit, a border width and a none flag fixed at construction.
 * GetIsNotNone is the negation of GetIsNone.
 */
using Aspose.Css.Model.Type;

internal sealed partial class LengthValue : StyleValueBase
{
	// Fields
	private readonly CssMeasure unit;

	private readonly BorderWidth width;

	private readonly bool isNone;

	// Methods

	internal static LengthValue Create(ValueCodeBase value)
	{
		return new LengthValue(value);
	}

	public bool GetIsNone()
	{
		return this.isNone;
	}

	public bool GetIsNotNone()
	{
		return !this.isNone;
	}

	public BorderWidth GetWidth()
	{
		return this.width;
	}

	public CssMeasure GetUnit()
	{
		return this.unit;
	}
}
