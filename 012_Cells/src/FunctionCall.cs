/*
 * Wraps an argument list of two or three entries. The first two are converted into typed operands
 * in the constructor, and the third only when it is first requested.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class FunctionCall : Element
{
    #region Fields

    internal ArgumentList Arguments;
    internal CachedNode FirstOperand;
    internal Label SecondOperand;
    internal MetaBlock OptionalArgument;

    #endregion Fields

    #region Constructors

    public FunctionCall(ArgumentList literal)
    {
        // Any count other than 2 or 3 throws, with the count appended to the message.
        if ((literal.agts() < 2) || (literal.agts() > 3))
        {
            int count = literal.agts();
            throw new ArgumentException(StringTable.buhs(-1670114456) + count.ToString());
        }
        this.Arguments = literal;
        this.FirstOperand = CachedNode.rgi(literal[0]);
        this.SecondOperand = Label.ayeg(literal[1]);
    }

    #endregion Constructors

    #region Methods

    public CachedNode GetFirstOperand()
    {
        return this.FirstOperand;
    }

    public Label GetSecondOperand()
    {
        return this.SecondOperand;
    }

    public MetaBlock GetOptionalArgument()
    {
        // The third argument is converted once and then cached. With only two arguments, this
        // returns null.
        if ((this.OptionalArgument == null) && (this.Arguments.agts() == 3))
        {
            this.OptionalArgument = MetaBlock.bdnl(this.Arguments[2]);
        }
        return this.OptionalArgument;
    }

    public override ArgumentListBase GetArguments()
    {
        return this.Arguments;
    }

    #endregion Methods
}
