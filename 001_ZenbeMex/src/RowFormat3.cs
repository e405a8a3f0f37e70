/// <summary>
/// Holds a row's formatting: height rule, cell spacing, wrapping, auto-fit, left and right indents,
/// alignment, overlap, a width collection and a border collection. It is a structural-hash value
/// tied to a LayoutContext4 owner. Every setter calls ThrowIfHashed before it writes. Equals and
/// AppendHashFields cover the same ten properties, and the two collection getters create an
/// owner-bound collection whenever the field is null. CloneRowFormat rebuilds a format field by
/// field through those setters.
/// </summary>
internal sealed class RowFormat3 : StructuralHashBase {
	private int rightIndent;
	private int cellSpacing;
	private bool allowOverlap;
	[ZenbeMex.XAttr.pelvilia]
	private BorderCollection3 width = DefaultWidth;
	[ZenbeMex.XAttr.pelvilia]
	private BorderCollection2 borders = DefaultBorders;
	private ZenbeMex.Tables.TableAlignment alignment = DefaultAlignment;
	private int leftIndent = DefaultLeftIndent;
	private bool allowAutoFit = DefaultAllowAutoFit;
	private WrapMode2 wrapping = DefaultWrapAround ? WrapMode2.Around : WrapMode2.None;
	private ZenbeMex.HeightRule heightRule = DefaultHeightRule;

	internal RowFormat3(LayoutContext4 owner) : base(owner) {
	}
	/// <summary>
	/// The default width collection has no owner, unlike the collections GetWidth creates on
	/// demand, which are bound to the owner.
	/// </summary>
	private static readonly BorderCollection3 DefaultWidth = new BorderCollection3(null, true);
	private static readonly BorderCollection2 DefaultBorders = BorderCollection2.aeov;
	private static readonly ZenbeMex.Tables.TableAlignment DefaultAlignment = (ZenbeMex.Tables.TableAlignment)RowFormat.bjdl(4010);
	private static readonly int DefaultLeftIndent = UnitConverter4.dort((int)RowFormat.bjdl(4340));
	private static readonly bool DefaultAllowAutoFit = (bool)RowFormat.bjdl(4360);
	private static readonly bool DefaultWrapAround = (bool)RowFormat.bjdl(4040);
	private static readonly ZenbeMex.HeightRule DefaultHeightRule = ZenbeMex.HeightRule.AtLeast;
	public override bool Equals(object other) {
		if (other == (object)this) { return true; }
		if (!IsEqualTo(other)) { return false; }
		// Comparing hashes first rejects most unequal formats cheaply, before the field-by-field
		// checks below.
		if (GetHashCode() != other.GetHashCode()) { return false; }
		RowFormat3 format=(RowFormat3)other;
		// The nested checks form a single conjunction over all ten properties. Width and borders
		// go through object.Equals, so for them equality rests on the collections' own Equals.
		if (GetHeightRule() == format.GetHeightRule()) {
			if (GetCellSpacing().Equals(format.GetCellSpacing()) && GetWrapping() == format.GetWrapping() && GetAllowAutoFit() == format.GetAllowAutoFit()) {
				if (GetLeftIndent().Equals(format.GetLeftIndent())) {
					if (GetRightIndent().Equals(format.GetRightIndent()) && GetAlignment() == format.GetAlignment() && object.Equals((object)GetWidth(), (object)format.GetWidth()) && object.Equals((object)GetBorders(), (object)format.GetBorders())) { return GetAllowOverlap() == format.GetAllowOverlap(); }
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Feeds in the same ten properties that Equals compares, so a property added to one method
	/// needs adding to the other.
	/// </summary>
	protected override void AppendHashFields() {
		AddIntHash((int)GetHeightRule());
		AddIntHash(GetCellSpacing());
		AddIntHash((int)GetWrapping());
		AddBoolHash(GetAllowAutoFit());
		AddIntHash(GetLeftIndent());
		AddIntHash(GetRightIndent());
		AddIntHash((int)GetAlignment());
		AddBoolHash(GetAllowOverlap());
		AddHash<BorderCollection3>(GetWidth());
		AddHash<BorderCollection2>(GetBorders());
	}
	internal ZenbeMex.HeightRule GetHeightRule() { return this.heightRule; }
	internal void SetHeightRule(ZenbeMex.HeightRule value) {
		ThrowIfHashed();
		this.heightRule = value;
	}
	internal int GetCellSpacing() {
		return this.cellSpacing;
	}
	internal void SetCellSpacing(int value) {
		ThrowIfHashed();
		this.cellSpacing = value;
	}
	internal bool HasWrapping() {
		// Around and Floating count as wrapping; None and any other mode do not.
		return GetWrapping() == WrapMode2.Around || GetWrapping() == WrapMode2.Floating;
	}
	internal WrapMode2 GetWrapping() { return this.wrapping; }
	internal void SetWrapping(WrapMode2 value) {
		ThrowIfHashed();
		this.wrapping = value;
	}
	[ZenbeMex.XAttr.xyy]
	internal bool GetAllowAutoFit() {
		return this.allowAutoFit;
	}
	internal void SetAllowAutoFit(bool value) {
		ThrowIfHashed();
		this.allowAutoFit = value;
	}
	internal int GetLeftIndent() {
		return this.leftIndent;
	}
	internal void SetLeftIndent(int value) {
		ThrowIfHashed();
		this.leftIndent = value;
	}
	internal int GetRightIndent() {
		return this.rightIndent;
	}
	internal void SetRightIndent(int value) {
		ThrowIfHashed();
		this.rightIndent = value;
	}
	internal ZenbeMex.Tables.TableAlignment GetAlignment() { return this.alignment; }
	internal void SetAlignment(ZenbeMex.Tables.TableAlignment value) {
		ThrowIfHashed();
		this.alignment = value;
	}
	[ZenbeMex.XAttr.xyy]
	internal BorderCollection3 GetWidth() {
		// When the field was set to null, a collection bound to this format's owner is created on
		// first access, so the getter does not return null.
		if (this.width == null) { this.width=new BorderCollection3(GetOwner(), false); }
		return this.width;
	}
	internal void SetWidth(BorderCollection3 value) {
		ThrowIfHashed();
		this.width = value;
	}
	[ZenbeMex.XAttr.xyy]
	internal BorderCollection2 GetBorders() {
		if (this.borders == null) { this.borders=new BorderCollection2(GetOwner(), false); }
		return this.borders;
	}
	internal void SetBorders(BorderCollection2 value) {
		ThrowIfHashed();
		this.borders = value;
	}
	internal bool GetAllowOverlap() { return this.allowOverlap; }
	internal void SetAllowOverlap(bool value) {
		ThrowIfHashed();
		this.allowOverlap = value;
	}
	internal static RowFormat3 CloneRowFormat(RowFormat3 source) {
		// A null source yields a new format that has no owner and holds all the default values.
		if (source == null) { return new RowFormat3(null);}
		RowFormat3 copy=new RowFormat3(source.GetOwner());
		copy.SetHeightRule(source.GetHeightRule());
		copy.SetCellSpacing(source.GetCellSpacing());
		copy.SetWrapping(source.GetWrapping());
		copy.SetAllowAutoFit(source.GetAllowAutoFit());
		copy.SetLeftIndent(source.GetLeftIndent());
		copy.SetRightIndent(source.GetRightIndent());
		copy.SetAlignment(source.GetAlignment());
		copy.SetAllowOverlap(source.GetAllowOverlap());
		// Width and borders pass through their clone helpers rather than being assigned directly
		// from the source. Reading them through the source's getters also fills any null field on
		// the source first.
		copy.SetWidth(BorderCollection3.Clone(source.GetWidth()));
		copy.SetBorders(BorderCollection2.aepb(source.GetBorders()));
		return copy;
	}
}
