/// <summary>
/// A toggle-button OLE control that sets its kind and a default size of 36 by 40 at construction.
/// Caption, group id, alignment and style live in PropertyStore, with each getter and setter pair
/// sharing one numeric key; getters cast the stored object, so a stored value of another type
/// throws InvalidCastException. The linked value is kept in Value as text and converted to and from
/// TriState through OleEmbedding.
/// </summary>
internal sealed class ToggleButtonControl : ZenbeMex.Drawing.Ole.MorphDataControl
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IntPairKey2 defaultSize = IntPairKey2.FromDoubles(36.0, 40.0);

	internal ToggleButtonControl(string name)
		: base(name)
	{
		this.ControlData(ControlKind2.Toggle);
		this.febz(defaultSize);
	}

	public override ZenbeMex.Drawing.Ole.Forms2OleControlType Type
	{
		get
		{
			return ZenbeMex.Drawing.Ole.Forms2OleControlType.ToggleButton;
		}
	}

	internal override ControlType GetControlKind()
	{
		return ControlType.ToggleButton;
	}

	internal TriState GetLinkedValue()
	{
		return OleEmbedding.ParseTriState(Value);
	}

	internal void SetLinkedValue(TriState value)
	{
		fecb(OleEmbedding.FormatTriState(value));
	}

	protected override string ClsidVirtual
	{
		get
		{
			return "{8BD21D60-EC42-11CE-9E0D-00AA006002F3}";
		}
	}

	internal string GetCaption()
	{
		return (string)PropertyStore.bvuh(31600);
	}

	internal void SetCaption(string value)
	{
		PropertyStore.bvuf(31600, value);
	}

	internal uint GetGroupId()
	{
		return (uint)PropertyStore.bvuh(31610);
	}

	internal void SetGroupId(uint value)
	{
		PropertyStore.bvuf(31610, value);
	}

	internal Alignment4 GetAlignment()
	{
		return (Alignment4)PropertyStore.bvuh(31605);
	}

	internal void SetAlignment(Alignment4 value)
	{
		PropertyStore.bvuf(31605, value);
	}

	internal TextAlignment GetStyleValue()
	{
		return (TextAlignment)PropertyStore.bvuh(31625);
	}

	internal void SetStyleValue(TextAlignment value)
	{
		PropertyStore.bvuf(31625, value);
	}
}
