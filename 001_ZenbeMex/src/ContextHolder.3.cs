/*
 * Keeps an ElementSink passed at construction; nothing here reads it.
 */
using ZenbeMex;

internal sealed class ContextHolder {
	private readonly ElementSink sink;

	internal ContextHolder(ElementSink sink) {
		this.sink = sink;
	}
}
