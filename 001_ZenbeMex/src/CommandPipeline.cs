/*
 * Holds one input and an ordered list of wrapping handlers: Add stores the input, Transform
 * appends a handler, and Use<TCommand> builds a TCommand through its parameterless constructor,
 * wraps it with each handler, then calls Consume with the stored input.
 */
using System.Collections.Generic;
internal sealed class CommandPipeline<
        T0> : IFluentChain<T0>
{
    private readonly List<CommandHandler<T0>> _handlers;
    private T0 _input;
	public CommandPipeline(
	)
	{
        _handlers = new List<CommandHandler<T0>>(
        );
	}
	public IFluentChain<T0> Add(
		T0 l_in
	)
	{
        _input = l_in;
		return this;
	}
	public IFluentChain<T0> Transform(
		CommandHandler<T0> textFilter
	)
	{
        _handlers.Add(textFilter);
		return this;
	}
	public IFluentChain<T0> Use<
                TCommand>(
	)
		where TCommand : IConsumer<T0>
	{
		T0 l_in = _input;
		if (null == l_in)
		{
		    throw new System.ArgumentNullException(
				StringTable.cgza(1246910073), StringTable.cgza(1246910060)
				);
		}
        IConsumer<T0> command = (IConsumer<T0>)System.Activator.CreateInstance(typeof(TCommand));
        command = ApplyHandlers(command);
	    command.Consume(_input);
		return this;
	}
    private IConsumer<T0> ApplyHandlers(IConsumer<T0> command)
    {
        IConsumer<T0> result = command;
        // Each handler gets the previous result, so the last one added is applied last, to the
        // already wrapped consumer.
        _handlers.ForEach(handler => result = handler.Invoke(result));
        return result;
    }
}
