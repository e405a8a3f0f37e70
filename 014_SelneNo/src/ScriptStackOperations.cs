/*
 * Interpreter operations on the shared operand stack: each pops its inputs, if any, and pushes one
 * result, such as an array value, a holder with null text, or the array-packing flag.
 */
using System.Collections.Generic;

internal sealed class ScriptStackOperations : OperationBase
{
    public void PushEmptyObject()
    {
        GetOperands().Push(new TextHolder(null));
    }

    public void CreateArrayFromStack()
    {
        // The objects returned by PopUntilMarker are wrapped in one ArrayValue, which is pushed in
        // their place.
        object[] a = GetOperands().PopUntilMarker();
        GetOperands().Push(new ArrayValue(a));
    }

    public void CreateArrayFromCount()
    {
        int a = GetOperands().amvu();
        GetOperands().Push(new ArrayValue(a));
    }

    public void CreateArrayWithElements()
    {
        int a = GetOperands().amvu();
        object[] b = GetOperands().amwc(a);
        GetOperands().Push(new ifn(b));
    }

    public void PushArrayPackingFlag()
    {
        GetOperands().Push(Context.UseArrayPacking);
    }

    private sealed class ElementBinder
    {
        public ScriptStackOperations owner;
        public ArrayValue array;

        internal void Bind(object a)
        {
            // The value is pushed before bgtk is called with the array and false, so it is already
            // on the stack during that call.
            owner.GetOperands().Push(a);
            owner.GetInterpreter().bgtk((IEnumerable<object>)array, false);
        }
    }
}
