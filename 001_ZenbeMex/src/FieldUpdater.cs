/*
 * Holds the state of one field update and exposes it as a disposable scope. The private
 * constructor takes the field, an update flag, a state value and an initial font flag. It resets
 * options, cursor and font flag to their empty values and chooses immediate or deferred handling
 * from the state's formatter. Disposing the updater calls Complete, so a using block finishes the
 * update. Disposing an UpdateExitScope calls ExitScope on its owning updater.
 */
using System;
using System.Diagnostics;
using ZenbeMex.Fields;

internal sealed partial class FieldUpdater : ScopedContext<FieldUpdater>, IDisposable
{
	/// <summary>
	/// Wraps a Field as a FieldBase by keeping a reference to it.
	/// </summary>
	private sealed class FieldWrapper : FieldBase
	{
		private readonly Field field;

		internal FieldWrapper(Field field)
		{
			this.field = field;
		}
	}

	/// <summary>
	/// Lets a using block pair a scope with its exit: disposal calls ExitScope on the owner, so the
	/// exit also runs when the block throws.
	/// </summary>
	private sealed class UpdateExitScope : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FieldUpdater owner;

		public UpdateExitScope(FieldUpdater owner)
		{
			this.owner = owner;
		}

		public void Dispose()
		{
			owner.ExitScope();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Field field;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool isDeferred;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool shouldUpdate;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool isLocked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private UpdateScope updateScope;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isStarted;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Cursor cursor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldOptions2 fieldOptions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Writer writer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Options options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasResult;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasChanges;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isCompleted;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FontFlagValue fontFlag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isSuspended;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isCancelled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChangeNotifier changeNotifier;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldUpdater parent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object syncRoot;

	/// <summary>
	/// Font flag passed to the constructor, kept apart from fontFlag, which the constructor sets to
	/// NotSet.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FontFlagValue initialFontFlag;

	/// <summary>
	/// Static, so every FieldUpdater shares this one lock object, unlike the per-instance syncRoot.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly object staticLock = new object();

	private FieldUpdater(Field field, bool shouldUpdate, FieldState2 state, FontFlagValue initialFontFlag)
	{
		SetFieldOptions(FieldOptions2.None);
		SetCursor(Cursor.None);
		this.field = field;
		this.shouldUpdate = shouldUpdate;
		isLocked = state.GetIsLocked();
		this.initialFontFlag = initialFontFlag;
		SetFontFlag(FontFlagValue.NotSet);
		// Immediate sets the update scope to MainLoop and leaves isDeferred false; Deferred only
		// sets isDeferred and does not set the update scope; any other formatter throws.
		switch (state.GetFormatter())
		{
		default:
			throw new ArgumentOutOfRangeException();
		case FieldFormatter.Immediate:
			SetUpdateScope(UpdateScope.MainLoop);
			break;
		case FieldFormatter.Deferred:
			isDeferred = true;
			break;
		}
	}

	public void Dispose()
	{
		Complete();
	}
}
