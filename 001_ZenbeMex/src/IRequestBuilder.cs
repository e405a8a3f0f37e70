/// <summary>
/// Fluent builder whose calls each return the builder, adding a value, a decorator source or a
/// command type constrained to IConsumer.
/// </summary>
internal interface IRequestBuilder<T0>
{
    IRequestBuilder<T0> WithValue(T0 value);

    IRequestBuilder<T0> WithSource(Decorator<T0> source);

    IRequestBuilder<T0> WithCommand<TCommand>() where TCommand : IConsumer<T0>;
}
