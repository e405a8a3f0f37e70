internal sealed partial class MethodInterpreter
{
    private struct HandlerSlot
    {
        public readonly byte OpCode;

        public readonly ActionHandler Handler;

        /// <summary>
        /// The opcode is read from the source here, so constructing slots consumes one byte each,
        /// in construction order.
        /// </summary>
        public HandlerSlot(ByteSource source, ActionHandler handler)
        {
            OpCode = source.nhj();
            Handler = handler;
        }
    }

    private delegate object InvokeDelegate(object target, object[] parameters);

    private struct StateFlags
    {
        public bool IsActive;
    }

    /// <summary>
    /// Handlers receive the running interpreter and the call context.
    /// </summary>
    private delegate void ActionHandler(MethodInterpreter interpreter, CallContext context);
}
