/*
 * Pops one entry from the parse state and binds it into a fresh HandlerChain. The state's
 * formatter is then replaced with AcceptAllFilter2. TryRead returns false, leaving chain
 * untouched, when there are no entries. IsReady always reports false.
 */
using System;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;
using System.Linq;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class OperandPopper : IReadinessChecker
{
	[System.Runtime.CompilerServices.SpecialName]
    public bool IsReady() => false;

    public bool TryRead(ParseState3 state, ref HandlerChain chain)
    {
        if (state.GetEntries() == null)
            return false;
        if (state.GetEntries().Count <= 0)
            return false;
        chain = new HandlerChain();
        ConfigValueBinder binder = new ConfigValueBinder(state.GetEntries().Pop());
        chain.ApplyHandlers(binder);
        state.SetFormatter(new AcceptAllFilter2());
        return true;
    }
}
