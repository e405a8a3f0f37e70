/// <summary>
/// Writes a fixed, untagged sequence of dimension style values read from DimStyleTable(): on/off
/// settings as flags, mode and suppression settings as bytes, unit and precision settings as small
/// ints, sizes and factors as doubles, five strings, and three closing small ints. DimStyleTable()
/// is called again for every value. Nothing in the output marks where one value ends, so each value
/// is known only by its position, and reordering or adding a write shifts the layout of everything
/// after it.
/// </summary>
internal sealed class DimensionStyleApplier2 : DimStyleRecord
{
  protected override void ReadHeader()
  {
    // A flag is true only for a value above zero, so zero and negative values both write false.
    this.WriteFlag(this.DimStyleTable().Dimtol > 0);
    this.WriteFlag(this.DimStyleTable().Dimlim > 0);
    // Dimtih and Dimtoh are nullable, and a missing value writes false, the same as zero.
    short? dimtih = this.DimStyleTable().Dimtih;
    this.WriteFlag(dimtih.HasValue && dimtih.GetValueOrDefault() > 0);
    short? dimtoh = this.DimStyleTable().Dimtoh;
    this.WriteFlag(dimtoh.HasValue && dimtoh.GetValueOrDefault() > 0);
    this.WriteFlag(this.DimStyleTable().Dimse1 > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimse2 > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimalt > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimtofl > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimsah > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimtix > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimsoxd > (short) 0);
    // The byte cast keeps only the low 8 bits in an unchecked context, so a stored 300 would write
    // 44.
    this.WriteByte((byte) this.DimStyleTable().Dimaltd);
    this.WriteByte((byte) this.DimStyleTable().Dimzin);
    this.WriteFlag(this.DimStyleTable().Dimsd1 > (short) 0);
    this.WriteFlag(this.DimStyleTable().Dimsd2 > (short) 0);
    this.WriteByte((byte) this.DimStyleTable().Dimtolj);
    this.WriteByte((byte) this.DimStyleTable().Dimjust);
    this.WriteByte((byte) this.DimStyleTable().Dimfit);
    this.WriteFlag(this.DimStyleTable().Dimupt > (short) 0);
    this.WriteByte((byte) this.DimStyleTable().Dimtzin);
    this.WriteByte((byte) this.DimStyleTable().Dimaltz);
    this.WriteByte((byte) this.DimStyleTable().Dimalttz);
    this.WriteByte((byte) this.DimStyleTable().Dimtad);
    this.WriteSmallInt(this.DimStyleTable().Dimunit);
    this.WriteSmallInt(this.DimStyleTable().Dimaunit);
    this.WriteSmallInt(this.DimStyleTable().Dimdec);
    this.WriteSmallInt(this.DimStyleTable().Dimtdec);
    this.WriteSmallInt(this.DimStyleTable().Dimaltu);
    this.WriteSmallInt(this.DimStyleTable().Dimalttd);
    this.WriteDouble(this.DimStyleTable().Dimscale);
    this.WriteDouble(this.DimStyleTable().Dimasz);
    this.WriteDouble(this.DimStyleTable().Dimexo);
    this.WriteDouble(this.DimStyleTable().Dimdli);
    this.WriteDouble(this.DimStyleTable().Dimexe);
    this.WriteDouble(this.DimStyleTable().Dimrnd);
    this.WriteDouble(this.DimStyleTable().Dimdle);
    this.WriteDouble(this.DimStyleTable().Dimtp);
    this.WriteDouble(this.DimStyleTable().Dimtm);
    this.WriteDouble(this.DimStyleTable().Dimtxt);
    this.WriteDouble(this.DimStyleTable().Dimcen);
    this.WriteDouble(this.DimStyleTable().Dimtsz);
    this.WriteDouble(this.DimStyleTable().Dimaltf);
    this.WriteDouble(this.DimStyleTable().Dimlfac);
    this.WriteDouble(this.DimStyleTable().Dimtvp);
    this.WriteDouble(this.DimStyleTable().Dimtfac);
    this.WriteDouble(this.DimStyleTable().Dimgap);
    this.WriteString(this.DimStyleTable().Dimpost);
    this.WriteString(this.DimStyleTable().Dimapost);
    // The three handle values go out through the same string writer as the two strings before
    // them.
    this.WriteString(this.DimStyleTable().DimblkHandle);
    this.WriteString(this.DimStyleTable().Dimblk1Handle);
    this.WriteString(this.DimStyleTable().Dimblk2Handle);
    this.WriteSmallInt(this.DimStyleTable().Dimclrd);
    this.WriteSmallInt(this.DimStyleTable().Dimclre);
    this.WriteSmallInt(this.DimStyleTable().Dimclrt);
  }
}
