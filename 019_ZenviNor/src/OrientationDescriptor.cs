/// <summary>
/// Describes the image orientation property as a constant whose keyword comes from the resource
/// table and whose default comes from the shared style primitives.
/// </summary>
internal sealed class OrientationDescriptor : EntityValueFactory {

	public override string Keyword() {
		return ResourceStrings2.GetString(-923511580);
	}

	public override CssProperty GetValueType() {
		return CssProperty.ImageOrientation;
	}

	public override bool IsConstant() {
		return true;
	}

	public override CodedValue CreateDefault() {
		return StyleCatalog.Primitives2.ImageOrientation;
	}
}
