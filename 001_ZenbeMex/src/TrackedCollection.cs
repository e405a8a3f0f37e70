using System.Collections;
using System.Diagnostics;

internal sealed partial class TrackedCollection : TrackedBase
{
	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	internal TrackedCollection(BindingSource3 source, string name)
		: base(source, name)
	{
	}

	/// <summary>
	/// Called by the evaluator to determine the value of the variable.
	/// </summary>
	public override object GetValue()
	{
		// The base value must be IEnumerable or null; any other type makes the cast throw.
		IEnumerable enumerable = (IEnumerable)base.GetValue();
		if (enumerable != null)
		{
			// A null value stays null. Anything else is wrapped so enumeration goes through the
			// owner.
			return new TrackedEnumerable(enumerable, this);
		}
		return null;
	}

	private sealed partial class TrackedEnumerable : IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IEnumerable items;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TrackedCollection owner;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		internal TrackedEnumerable(IEnumerable items, TrackedCollection owner)
		{
			this.items = items;
			this.owner = owner;
		}

		internal sealed partial class TrackedEnumerator : IEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly EnumeratorWrapper enumerator;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly TrackedCollection owner;

			/// <summary>
			/// Initializes a new instance of this class.
			/// </summary>
			internal TrackedEnumerator(IEnumerator enumerator, TrackedCollection owner)
			{
				// The raw enumerator is always wrapped and never used directly.
				this.enumerator = new EnumeratorWrapper(enumerator);
				this.owner = owner;
			}
		}
	}
}
