	/// <summary>
	/// Holds one ushort value, zero until it is set, within state linked to the parent passed to
	/// the base constructor.
	/// </summary>
	internal sealed class UShortCarrier : StateBase{private ushort value;internal UShortCarrier(StateBase parent):base(parent)            {            }internal ushort GetValue()            {                return value;}internal void SetValue(ushort value){this.value=value;}}
