/*
 * Models a DXF entity of type SUN whose eleven settings are typed CAD properties. The constructor
 * creates each property from its group code, registers all of them under one decoded name and sets
 * the entity mode. Each getter parses the stored value's text back to its type, while each setter
 * stores the value directly. WriteContent emits the base fields, a field record, the eleven
 * properties and then the xdata.
 */
using System;

[TagAttribute]
internal sealed partial class RenderSettings : StyledElement {
	public RenderSettings() {
		// Properties are created in group-code order 090, 290, 063, 040, 291, 091, 092, 292, 070,
		// 071, 280, the same order in which WriteContent writes them. Each cast throws
		// InvalidCastException if ColumnFactory returns another property type for that code.
		axxv = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
		axxt = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad290);
		axxl = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad063);
		axxn = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
		axxs = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad291);
		axxo = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad091);
		axxu = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad092);
		axxm = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad292);
		axxr = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
		axxp = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad071);
		axxq = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad280);
		// Registration follows the field names axxl to axxv rather than the group-code order, and
		// every entry shares the same key.
		AddEntry(StringDecoder.DecodeString(312964294), axxl);
		AddEntry(StringDecoder.DecodeString(312964294), axxm);
		AddEntry(StringDecoder.DecodeString(312964294), axxn);
		AddEntry(StringDecoder.DecodeString(312964294), axxo);
		AddEntry(StringDecoder.DecodeString(312964294), axxp);
		AddEntry(StringDecoder.DecodeString(312964294), axxq);
		AddEntry(StringDecoder.DecodeString(312964294), axxr);
		AddEntry(StringDecoder.DecodeString(312964294), axxs);
		AddEntry(StringDecoder.DecodeString(312964294), axxt);
		AddEntry(StringDecoder.DecodeString(312964294), axxu);
		AddEntry(StringDecoder.DecodeString(312964294), axxv);
		SetMode(DxfEntityType.SUN);
	}

	public System.Int16 Level3() {
		// Reading goes through text: Value.ToString() is parsed, so Level(5) reads back as 5. Text
		// outside the Int16 range throws OverflowException, and non-numeric text throws
		// FormatException.
		return System.Int16.Parse(axxl.Value.ToString());
	}

	public void Level(System.Int16 value) {
		axxl.Value = value;
	}

	public bool Enabled() {
		// bool.Parse accepts only True or False, ignoring case and surrounding whitespace, so any
		// other stored text throws FormatException.
		return bool.Parse(axxm.Value.ToString());
	}

	public void Enabled(bool value) {
		axxm.Value = value;
	}

	public System.Double Scale4() {
		// Scale4 reads and Scale3 writes the same Cad040 property, despite their different
		// suffixes.
		return double.Parse(axxn.Value.ToString());
	}

	public void Scale3(System.Double value) {
		axxn.Value = value;
	}

	public System.Int32 Threshold() {
		return System.Int32.Parse(axxo.Value.ToString());
	}

	public void Threshold(System.Int32 value) {
		axxo.Value = value;
	}

	public System.Int16 Offset4() {
		// Offset4 reads and Offset3 writes the one Cad071 property.
		return System.Int16.Parse(axxp.Value.ToString());
	}

	public void Offset3(System.Int16 value) {
		axxp.Value = value;
	}

	public System.Int16 Delay() {
		return System.Int16.Parse(axxq.Value.ToString());
	}

	public void Delay(System.Int16 value) {
		axxq.Value = value;
	}

	public System.Int16 Gain() {
		return System.Int16.Parse(axxr.Value.ToString());
	}

	public void Gain(System.Int16 value) {
		axxr.Value = value;
	}

	public bool Visible() {
		return bool.Parse(axxs.Value.ToString());
	}

	public void Visible(bool value) {
		axxs.Value = value;
	}

	public bool Locked3() {
		// Locked3 reads and Locked2 writes the Cad290 property.
		return bool.Parse(axxt.Value.ToString());
	}

	public void Locked2(bool value) {
		axxt.Value = value;
	}

	public System.Int32 Priority() {
		return System.Int32.Parse(axxu.Value.ToString());
	}

	public void Priority(System.Int32 value) {
		axxu.Value = value;
	}

	public System.Int32 Size() {
		return System.Int32.Parse(axxv.Value.ToString());
	}

	public void Size(System.Int32 value) {
		axxv.Value = value;
	}

	internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer container) {
		// Base fields go first, then this entity's field record, then the properties, with the
		// xdata written last.
		SaveFields(writer, container, string.Empty, false);
		writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964294), AutoCadVersion.NONE, 3, 1);
		// Each value is fetched through its getter, so one property whose text cannot be parsed
		// makes the whole write throw before the xdata is written.
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad090, this.Size(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad290, this.Locked3(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad063, this.Level3(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad040, this.Scale4(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad291, this.Visible(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad091, this.Threshold(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad092, this.Priority(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad292, this.Enabled(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad070, this.Gain(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad071, this.Offset4(), StringDecoder.DecodeString(312964294));
		writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad280, this.Delay(), StringDecoder.DecodeString(312964294));
		writer.WriteXdata(container, this.XdataContainer);
	}
}
