using System.Collections.Generic;

/// <summary>
/// Moves the target along one axis by the first operand.
/// </summary>
internal sealed class ScrollAxisCommand : amp
{
    private readonly bool horizontal;

    private ScrollAxisCommand(bool isHorizontal)
    {
        horizontal = isHorizontal;
    }

    /// <summary>
    /// Moves along the horizontal axis.
    /// </summary>
    public static readonly ScrollAxisCommand Horizontal = new ScrollAxisCommand(true);

    /// <summary>
    /// Moves along the vertical axis.
    /// </summary>
    public static readonly ScrollAxisCommand Vertical = new ScrollAxisCommand(false);

    public override void aclr(GraphicsTarget target, IList<Operand2> operands)
    {
        // Does nothing when ajhl() returns null.
        if (target.ajhl() == null)
            return;

        // Only the first operand is read, so the list must hold at least one.
        double advance = operands[0].dazz();
        if (horizontal)
        {
            // The other axis always moves by zero.
            target.ajhl().crps(advance, 0d);
        }
        else
        {
            target.ajhl().crps(0d, advance);
        }
    }

    protected override int aclr()
    {
        return 1;
    }
}
