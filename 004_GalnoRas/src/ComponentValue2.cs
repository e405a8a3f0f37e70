/*
 * Holds one parsed component value, which is a token, a block or a function, tagged by
 * contentType. ToString prints whichever of the three the tag selects.
 */
using System;

internal sealed class ComponentValue2 : IContentProvider3
{
    /// <summary>
    /// Tells which one of token, block or function holds the content; the other two fields keep
    /// whatever the constructor was given.
    /// </summary>
    private readonly ComponentValue2.ContentType2 contentType = default(ComponentValue2.ContentType2);
    private readonly ITokenProvider token = default(ITokenProvider);
    private readonly TokenGroup block = default(TokenGroup);
    private readonly FunctionExpression function = default(FunctionExpression);
    private ComponentValue2(ITokenProvider token, TokenGroup block, FunctionExpression function, ComponentValue2.ContentType2 contentType)
    {
        this.token = token;
        this.block = block;
        this.function = function;
        this.contentType = contentType;
    }

    /// <summary>
    /// Only the field that matches contentType is dereferenced, so the other two may be null.
    /// </summary>
    public override string ToString()
    {
        switch (this.contentType)
        {
            case ComponentValue2.ContentType2.FunctionBlock:
                return this.function.ToString();
            case ComponentValue2.ContentType2.PreservedToken:
                return this.token.ToString();
            case ComponentValue2.ContentType2.SimpleBlock:
                return this.block.ToString();
        }
        // Thrown for any contentType value outside the three declared members.
        throw new InvalidOperationException("Internal error - Unexpected value of the ComponentValue.ContentType enumeration");
    }

    internal enum ContentType2 : int
    {
        PreservedToken = 0,
        SimpleBlock = 1,
        FunctionBlock = 2
    }
}
