/*
 * Converts TimeSpan values to and from text. Values are written in the invariant 'c' format
 * through a stack buffer, and reads are delegated to YFU.d.
 */
using System;
using System.Buffers;
using System.Buffers.Text;

#nullable disable
internal sealed partial class YFU : xFV<TimeSpan>
{
  public override TimeSpan aFViFu(ref DFI d, Type v, GFN c)
  {
    // A token that is not a string is passed to qFI.R3 before parsing.
    if (d.M3() != BFV.String)
      qFI.R3(d.M3());
    return YFU.d(ref d);
  }

  internal override TimeSpan aFViFe(ref DFI d, Type v, GFN c) => YFU.d(ref d);

  public override void aFViFK(hFI d, TimeSpan v, GFN c)
  {
    // 26 bytes fits the longest 'c' output, "-10675199.02:48:05.4775808".
    Span<byte> destination = stackalloc byte[26];
    Utf8Formatter.TryFormat(v, destination, out int bytesWritten, new StandardFormat('c'));
    d.G3((ReadOnlySpan<byte>) destination.Slice(0, bytesWritten));
  }

  internal override void aFViFV(hFI d, TimeSpan v, GFN c, bool t)
  {
    Span<byte> destination = stackalloc byte[26];
    Utf8Formatter.TryFormat(v, destination, out int bytesWritten, new StandardFormat('c'));
    d.f3((ReadOnlySpan<byte>) destination.Slice(0, bytesWritten));
  }

  internal override sFV QFViFe3(EFU d)
  {
    // The schema uses kind 16 plus two strings looked up by id through YFP.O.
    sFV schema = new sFV();
    schema.l((fFV) 16);
    schema.a(YFP.O(-744928119));
    schema.w(YFP.O(-744928173));
    return schema;
  }
}
