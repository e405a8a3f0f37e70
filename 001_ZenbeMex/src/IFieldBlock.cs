/*
 * A field's start, separator and end markers, with result, code and lock queries.
 */
using ZenbeMex.Fields;

internal interface IFieldBlock
{
    FieldStart Start { get; }

    FieldSeparator Separator { get; }

    FieldEnd End { get; }

    bool HasResult();

    string GetCode();

    bool IsLocked();
}
