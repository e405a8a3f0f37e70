	/// <summary>
	/// Base for disposable handlers that keep a source reader fixed at construction and leave
	/// TryRead and Execute to subclasses.
	/// </summary>
	internal abstract class ResourceHandler<T0>:DisposableBase{protected readonly SourceReader<T0> source;public abstract bool TryRead();public abstract void Execute();protected ResourceHandler(SourceReader<T0> source)            {                this.source=source;}}
