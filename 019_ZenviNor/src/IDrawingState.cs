/// <summary>
/// Mutable drawing state with dirty, visible and enabled flags, a layout color, a flag byte,
/// settings, and a Reset method.
/// </summary>
[StringValue]
internal interface IDrawingState
{
	LayerEffect GetSettings();

	void Reset();

	bool GetIsDirty();

	void SetIsDirty(bool value);

	ArgbColor4 GetLayout();

	void SetLayout(ArgbColor4 value);

	byte GetFlags();

	void SetFlags(byte value);

	bool GetIsVisible();

	void SetIsVisible(bool value);

	bool GetIsEnabled();

	void SetIsEnabled(bool value);
}
