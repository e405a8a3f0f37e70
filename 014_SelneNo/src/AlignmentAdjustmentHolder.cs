/*
 * Holds a style value that is either an alignment or a length. Each private setter overwrites one
 * field and sets the flag that says which field is current; the other field keeps its earlier
 * value.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed partial class AlignmentAdjustmentHolder : StyleValueBase
{
    private AlignmentAdjust m_value;
    private CssLength m_longValue;
    /// <summary>
    /// Stays false until SetSource runs, so a new holder reports its alignment.
    /// </summary>
    private bool m_isLongValue = false;

    internal static AlignmentAdjustmentHolder Create(ValueCodeBase node)
    {
        return new AlignmentAdjustmentHolder(node);
    }

    public CssLength GetSource()
    {
        return this.m_longValue;
    }

    private void SetSource(CssLength value)
    {
        this.m_isLongValue = true;
        this.m_longValue = value;
    }

    public Aspose.Css.Model.Type.AlignmentAdjust GetAlignment()
    {
        return this.m_value;
    }

    private void SetAlignment(Aspose.Css.Model.Type.AlignmentAdjust value)
    {
        this.m_isLongValue = false;
        this.m_value = value;
    }

    public bool IsSourceSet()
    {
        return this.m_isLongValue;
    }
}
