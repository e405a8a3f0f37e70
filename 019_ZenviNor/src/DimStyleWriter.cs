/// <summary>
/// Close writes a fixed-layout dimension style record: common fields, fifteen reals, then toggles
/// and small ints each cast to one byte. Next come post strings padded to 16, block names padded to
/// 32, a zero flagged short, Dimupt, three color shorts, and finally Dimtfac and Dimgap. Byte casts
/// keep only the low eight bits of values outside 0 to 255. Reading Dimtih.Value or Dimtoh.Value
/// throws InvalidOperationException when the nullable has no value.
/// </summary>
internal sealed class DimStyleWriter : DimStyleRecord
{
	public override void Close()
	{
		WriteCommonFields();
		WriteReal(DimStyleTable().Dimscale);
		WriteReal(DimStyleTable().Dimasz);
		WriteReal(DimStyleTable().Dimexo);
		WriteReal(DimStyleTable().Dimdli);
		WriteReal(DimStyleTable().Dimexe);
		WriteReal(DimStyleTable().Dimrnd);
		WriteReal(DimStyleTable().Dimdle);
		WriteReal(DimStyleTable().Dimtp);
		WriteReal(DimStyleTable().Dimtm);
		WriteReal(DimStyleTable().Dimtxt);
		WriteReal(DimStyleTable().Dimcen);
		WriteReal(DimStyleTable().Dimtsz);
		WriteReal(DimStyleTable().Dimaltf);
		WriteReal(DimStyleTable().Dimlfac);
		WriteReal(DimStyleTable().Dimtvp);
		WriteByte((byte)DimStyleTable().Dimtol);
		WriteByte((byte)DimStyleTable().Dimlim);
		WriteByte((byte)DimStyleTable().Dimtih.Value);
		WriteByte((byte)DimStyleTable().Dimtoh.Value);
		WriteByte((byte)DimStyleTable().Dimse1);
		WriteByte((byte)DimStyleTable().Dimse2);
		WriteByte((byte)DimStyleTable().Dimtad);
		WriteByte((byte)DimStyleTable().Dimzin);
		WriteByte((byte)DimStyleTable().Dimalt);
		WriteByte((byte)DimStyleTable().Dimaltd);
		WriteByte((byte)DimStyleTable().Dimtofl);
		WriteByte((byte)DimStyleTable().Dimsah);
		WriteByte((byte)DimStyleTable().Dimtix);
		WriteByte((byte)DimStyleTable().Dimsoxd);
		WritePaddedString(DimStyleTable().Dimpost, 16);
		WritePaddedString(DimStyleTable().Dimapost, 16);
		WritePaddedString(DimStyleTable().Dimblk, 32);
		WritePaddedString(DimStyleTable().Dimblk1, 32);
		WritePaddedString(DimStyleTable().Dimblk2, 32);
		WriteShortFlagged(0);
		WriteByte((byte)DimStyleTable().Dimupt);
		WriteShortFlagged(DimStyleTable().Dimclrd);
		WriteShortFlagged(DimStyleTable().Dimclre);
		WriteShortFlagged(DimStyleTable().Dimclrt);
		WriteReal(DimStyleTable().Dimtfac);
		WriteReal(DimStyleTable().Dimgap);
	}
}
