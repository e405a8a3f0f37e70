/// <summary>
/// Pairs a byte array with a long id and checks both in the constructor through VFt. B writes the
/// data and then the id to a stream. b reads them back in that same order, so the constructor
/// checks run again on stream input. Equality needs the same id and data that xFt.u matches.
/// </summary>
internal sealed class uFj {
 private readonly byte[] data;
 private readonly long id;
 public uFj(byte[] data, long id) {
  if (data == null)
   throw new global::System.ArgumentNullException(YFP.O(-744895451));
  if (data.Length < 1 || !VFt.a(data.Length))
   throw new global::System.ArgumentException(YFP.O(-744895448), YFP.O(-744894991));
  if (!VFt.R(id))
   throw new global::System.ArgumentException(YFP.O(-744895004), YFP.O(-744895011));
  this.data = data;
  this.id = id;
 }
 /// <summary>
 /// Returns 6 plus the data length, so 32 bytes of data gives 38.
 /// </summary>
 public int c() {
  return 2 + 4 + this.data.Length;
 }
 public byte[] t() {
  return this.data;
 }
 public long n() {
  return this.id;
 }
 public void B(global::System.IO.Stream write) {
  VFt.I3(this.t(), write);
  VFt.g3(this.n(), write);
 }
 public static uFj b(global::System.IO.Stream read) {
  byte[] data = VFt.VK(read, 1);
  long id = VFt.OK(read);
  return new uFj(data, id);
 }
 public override bool Equals(object obj) {
  uFj other = obj as uFj;
  if (other == null)
   return false;
  return this.id == other.id && xFt.u(this.data, other.data);
 }
 public override int GetHashCode() {
  return xFt.A(this.data) ^ this.id.GetHashCode();
 }
}
