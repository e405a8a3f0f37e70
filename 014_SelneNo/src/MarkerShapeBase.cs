[Tag]
internal abstract partial class MarkerShapeBase : ItemListOwner {
	/// <summary>
	/// Value descriptors belonging to the shape; the list starts empty and SetElements can replace
	/// it as a whole.
	/// </summary>
	private System.Collections.Generic.List<ValueDescriptorBase> elements;

	public MarkerShapeBase() {
		// Both marker columns are created and registered with this object, under group codes 280
		// and 281, using the same name string.
		this.startMarker = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312961984));
		this.endMarker = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, StringDecoder.DecodeString(312961984));
		this.elements = new System.Collections.Generic.List<ValueDescriptorBase>();
	}

	public ShortProperty GetStartMarker() {
		return this.startMarker;
	}

	/// <summary>
	/// The setters only swap the reference and don't register the new column.
	/// </summary>
	public void SetStartMarker(ShortProperty value) {
		this.startMarker = value;
	}

	public ShortProperty GetEndMarker() {
		return this.endMarker;
	}

	public void SetEndMarker(ShortProperty value) {
		this.endMarker = value;
	}

	public System.Collections.Generic.List<ValueDescriptorBase> GetElements() {
		return this.elements;
	}

	public void SetElements(System.Collections.Generic.List<ValueDescriptorBase> value) {
		this.elements = value;
	}
}
