/// <summary>
/// Fills the dimension style's properties by reading them one after another from the record body.
/// Every read advances the position, so the order of these statements must match the stored layout
/// exactly.
/// </summary>
internal sealed class DimensionStyleWriter : DimensionStyleRecord {
public override void ReadBody() {
// Must run first, because it supplies dafq, which becomes the style name.
dagb();
GetDimensionStyle().StyleName = dafq;
GetDimensionStyle().Dimscale = fflw();
GetDimensionStyle().Dimasz = fflw();
GetDimensionStyle().Dimexo = fflw();
GetDimensionStyle().Dimdli = fflw();
GetDimensionStyle().Dimexe = fflw();
GetDimensionStyle().Dimrnd = fflw();
GetDimensionStyle().Dimdle = fflw();
GetDimensionStyle().Dimtp = fflw();
GetDimensionStyle().Dimtm = fflw();
GetDimensionStyle().Dimtxt = fflw();
GetDimensionStyle().Dimcen = fflw();
GetDimensionStyle().Dimtsz = fflw();
GetDimensionStyle().Dimaltf = fflw();
GetDimensionStyle().Dimlfac = fflw();
GetDimensionStyle().Dimtvp = fflw();
// From here on the flags and modes use fflu instead of fflw.
GetDimensionStyle().Dimtol = fflu();
GetDimensionStyle().Dimlim = fflu();
// These two are narrowed to short and stored as nullable values.
GetDimensionStyle().Dimtih = new System.Nullable<short>((short)fflu());
GetDimensionStyle().Dimtoh = new System.Nullable<short>((short)fflu());
GetDimensionStyle().Dimse1 = fflu();
GetDimensionStyle().Dimse2 = fflu();
GetDimensionStyle().Dimtad = fflu();
GetDimensionStyle().Dimzin = fflu();
GetDimensionStyle().Dimalt = fflu();
GetDimensionStyle().Dimaltd = fflu();
GetDimensionStyle().Dimtofl = fflu();
GetDimensionStyle().Dimsah = fflu();
GetDimensionStyle().Dimtix = fflu();
GetDimensionStyle().Dimsoxd = fflu();
// Both text suffixes use a limit of 16.
GetDimensionStyle().Dimpost = ffma(ffld(), 16);
GetDimensionStyle().Dimapost = ffma(ffld(), 16);
// The three block names use a limit of 32 instead.
GetDimensionStyle().Dimblk = ffma(ffld(), 32);
GetDimensionStyle().Dimblk1 = ffma(ffld(), 32);
GetDimensionStyle().Dimblk2 = ffma(ffld(), 32);
// The result is discarded, but the read still moves past one field, so removing it would shift
// every later property.
__n0bd62a0c3a9979d7f0a1f779();
GetDimensionStyle().Dimupt = fflu();
// The three colors use the same read as the discarded value above.
GetDimensionStyle().Dimclrd = __n0bd62a0c3a9979d7f0a1f779();
GetDimensionStyle().Dimclre = __n0bd62a0c3a9979d7f0a1f779();
GetDimensionStyle().Dimclrt = __n0bd62a0c3a9979d7f0a1f779();
// The last two are read like the first group of properties.
GetDimensionStyle().Dimtfac = fflw();
GetDimensionStyle().Dimgap = fflw();
}
}
