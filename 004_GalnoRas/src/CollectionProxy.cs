/*
 * Wraps the enumerable produced by the base expression in a ProxyEnumerable that keeps a reference
 * back to this proxy; each ProxyEnumerator likewise pairs a ForwardingEnumerator over its source
 * enumerator with that owner.
 */
using System.Collections;
using System.Diagnostics;

internal sealed partial class CollectionProxy : ErrorWrappingExpression
{
	public override object Object()
	{
		// A null result passes through the cast and comes back as null; a non-null value that is
		// not IEnumerable makes the cast throw.
		IEnumerable enumerable = (IEnumerable)base.Object();
		if (enumerable != null)
		{
			return new ProxyEnumerable(enumerable, this);
		}
		return null;
	}

	private sealed partial class ProxyEnumerable : IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IEnumerable source;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly CollectionProxy owner;

		internal ProxyEnumerable(IEnumerable source, CollectionProxy owner)
		{
			this.source = source;
			this.owner = owner;
		}

		internal sealed partial class ProxyEnumerator : IEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly ForwardingEnumerator inner;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly CollectionProxy owner;

			internal ProxyEnumerator(IEnumerator enumerator, CollectionProxy owner)
			{
				inner = new ForwardingEnumerator(enumerator);
				this.owner = owner;
			}
		}
	}
}
