/*
 * Wraps one IConsumer<T> and returns another, so consumers can be layered.
 */
#nullable disable
internal delegate IConsumer<T> ConsumerDecorator<T>(IConsumer<T> inner);
