/*
 * Base for a comparison between two operands, each held as a ValueKind11 state and an object
 * value. GetResult and GetOtherResult turn error values into their formatted code, and IsMatch
 * hands both pairs to a shared comparer. The virtual hooks do nothing or return true unless a
 * subclass overrides them.
 */
using System.Collections;

internal abstract class OperandPair2
{
    internal ValueKind11 State;
    internal object Value;
    internal ValueKind11 OtherState;
    internal object OtherValue;

    protected void ThrowInvalid(string message)
    {
        string text = message;
        // A null message becomes an empty string before the FormulaException with
        // ErrorKind.InvalidFormula is thrown.
        if (text == null)
        {
            text = string.Empty;
        }
        throw new FormulaException(ErrorKind.InvalidFormula, text);
    }

    public object GetResult()
    {
        if (State == ValueKind11.Error)
        {
            // For errors, Value must hold a boxed byte; the unboxing cast throws otherwise.
            return ErrorValue.FormatCode((byte)Value);
        }
        return Value;
    }

    public bool IsMatch()
    {
        fpf comparer = fpf.bakx;
        return comparer.lyi(State, Value, OtherState, OtherValue);
    }

    public object GetOtherResult()
    {
        if (OtherState == ValueKind11.Error)
        {
            return ErrorValue.FormatCode((byte)OtherValue);
        }
        return OtherValue;
    }

    public virtual void OnSegment(int first, int second, int third)
    {
    }

    public virtual void OnBoundary(int first, int second, int third)
    {
    }

    public virtual bool CanContinue(IEnumerator enumerator)
    {
        return true;
    }
}
