/*
 * Holds one list level's numbering settings: start value, tab position, alignment, trailing
 * character, restart level and number style. Start, tab position and alignment default to values
 * taken once in the static constructor. Every setter calls aucn before it writes, and
 * GetHashComponents and Equals cover the same six fields, so hashing and equality stay in step.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListLevelFormat : CellFormatBase
{
    private static readonly int defaultStart;
    private static readonly ListLevelAlignment defaultAlignment;
    private static readonly int defaultTabPosition;
    internal int GetStart()
    {
        return start;
    }

    internal void SetStart(int value)
    {
        // aucn runs before the write on every setter; keep this order in any new setter.
        aucn();
        start = value;
    }

    internal int GetTabPosition()
    {
        return tabPosition;
    }

    internal void SetTabPosition(int value)
    {
        aucn();
        tabPosition = value;
    }

    internal NumberStyle GetNumberStyle()
    {
        return numberStyle;
    }

    internal void SetNumberStyle(NumberStyle value)
    {
        aucn();
        numberStyle = value;
    }

    internal ListLevelAlignment GetAlignment()
    {
        return alignment;
    }

    internal void SetAlignment(ListLevelAlignment value)
    {
        aucn();
        alignment = value;
    }

    internal ListTrailingCharacter GetTrailingCharacter()
    {
        return trailingCharacter;
    }

    internal void SetTrailingCharacter(ListTrailingCharacter value)
    {
        aucn();
        trailingCharacter = value;
    }

    internal int GetRestartAfter()
    {
        return restartAfter;
    }

    internal void SetRestartAfter(int value)
    {
        aucn();
        restartAfter = value;
    }

    /// <summary>
    /// These initializers read the static defaults. The static constructor is guaranteed to finish
    /// before any instance is built, so the defaults are set in time.
    /// </summary>
    private int start = defaultStart;
    private int tabPosition = defaultTabPosition;
    private ListLevelAlignment alignment = defaultAlignment;
    private ListTrailingCharacter trailingCharacter;
    private int restartAfter;
    private NumberStyle numberStyle;

    public ListLevelFormat(FormatSource node, bool copyFormatting) : base(node)
    {
        // When copyFormatting is false, the parameterless auci call is skipped.
        if (copyFormatting)
        {
            this.auci();
        }
    }

    static ListLevelFormat()
    {
        defaultStart = (int)ParagraphFormat2.cgiv(1120);
        defaultAlignment = ListLevelAlignment.Left;
        defaultTabPosition = (int)ParagraphFormat2.cgiv(1110);
    }

    protected override void GetHashComponents()
    {
        // Each field is fed in a fixed order, and numberStyle goes in through its own GetHashCode
        // via aucj. A new field must be added both here and in Equals.
        this.auci(start);
        this.auci(tabPosition);
        this.auci((int)alignment);
        this.auci((int)trailingCharacter);
        this.auci(restartAfter);
        aucj(numberStyle.GetHashCode());
    }

    public override bool Equals(object rhs)
    {
        if (object.ReferenceEquals(rhs, this))
        {
            return true;
        }

        // The base check must reject objects of other types, since the cast below follows it
        // directly.
        if (!this.auci(rhs))
        {
            return false;
        }

        ListLevelFormat other = (ListLevelFormat)rhs;
        return this.start == other.start && this.tabPosition == other.tabPosition && this.alignment == other.alignment && this.trailingCharacter == other.trailingCharacter
               && this.restartAfter == other.restartAfter && this.numberStyle == other.GetNumberStyle();
    }
}
