/// <summary>
/// Carries mutable state for resolving a converter binding, with Mode deciding where GetBinding
/// takes its result: from Source unless Mode is Cached, otherwise from CachedBinding. BindType,
/// SetBinding and GetResult switch Mode to Cached, while the reset methods put it back to
/// FromSource. BindType reuses CachedBinding when its fkhm already equals the requested type. As a
/// mutable struct, changes persist only when the caller works on the stored instance and not on a
/// copy.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct EvaluationState
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public BindingMode Mode;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public System.Collections.IEnumerator Enumerator;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public IAuthorProvider Owner;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool IsDone;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public BindingSource Source;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool IsResolved;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public CallState Binding;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int Position;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool IsCached;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool IsComplete;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public BindingState State;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int Depth;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public string Key;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public BindingContext2 Context;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public CallState CachedBinding;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public SchemaContext? Option;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool IsPending;

	public void ResetMode()
	{
		Mode = BindingMode.FromSource;
	}

	public void ResetState()
	{
		State = BindingState.None;
		Mode = BindingMode.FromSource;
	}

	/// <summary>
	/// Clears Source and Key along with the mode fields; every other field keeps its value.
	/// </summary>
	public void Reset()
	{
		Source = null;
		Key = null;
		State = BindingState.None;
		Mode = BindingMode.FromSource;
	}

	public readonly CallState GetBinding()
	{
		// Any mode other than Cached, including None, reads from Source, so Source must be set in
		// those modes, and Reset clears it.
		if (Mode != BindingMode.Cached)
		{
			return Source.fbtf();
		}
		return CachedBinding;
	}

	public CallState BindType(System.Type type, SerializationContext context)
	{
		// For a non-null type, a null CachedBinding makes this test true, so the first call
		// resolves through context.carr; later calls with the same type skip the lookup.
		if (CachedBinding?.fkhm != type)
		{
			CallState binding = context.carr(type, true, true, false, true);
			// Prefers what drjh returns when it is non-null, otherwise keeps the binding carr
			// produced.
			CachedBinding = binding.drjh() ?? binding;
		}
		Mode = BindingMode.Cached;
		return CachedBinding;
	}

	public JsonConverter SetBinding(CallState binding)
	{
		CachedBinding = binding;
		Mode = BindingMode.Cached;
		return binding.fkhn;
	}

	public JsonConverter GetResult()
	{
		Mode = BindingMode.Cached;
		// Takes no argument, so CachedBinding must already have been set by BindType or
		// SetBinding.
		return CachedBinding.fkhn;
	}

	public void SetModeFromFlag(bool useSource)
	{
		// False maps to None and not Cached, so GetBinding still reads from Source afterwards.
		Mode = (useSource ? BindingMode.FromSource : BindingMode.None);
	}

	private readonly string GetDebugText()
	{
		// Both arguments go through the null-conditional operator, so a null Binding formats them
		// as empty text.
		return string.Format(StringTable2.Lookup(-2077877439), Binding?.fkhn.acyb(), Binding?.fkhm.Name);
	}
}
