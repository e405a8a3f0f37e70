/*
 * Holds a vertical-align keyword plus an optional length; HasNoInlineBox is true exactly when that
 * length is null, which GetInlineBox then returns.
 */
using Aspose.Css.Model.Type;

/// <summary>
/// CSS vertical-align value.
/// </summary>
internal sealed partial class InlineVerticalAlignState : StyleValueBase
{
	private readonly VerticalAlign m_Alignment;
	private readonly CssMeasure m_Length;

	internal static InlineVerticalAlignState Create(ValueCodeBase c)
	{
		return new InlineVerticalAlignState(c);
	}

	public bool HasNoInlineBox()
	{
		return m_Length == null;
	}

	public CssMeasure GetInlineBox()
	{
		return m_Length;
	}

	public VerticalAlign GetVerticalAlign()
	{
		return m_Alignment;
	}
}
