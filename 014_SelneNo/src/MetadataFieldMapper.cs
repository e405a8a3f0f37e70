/*
 * Maps OutlineAnchor scene nodes to and from two stored fields. WriteElement writes the anchor's
 * Name and Origin under two keys, and CreateElement reads the same two keys back.
 */
#nullable disable
using System.Drawing;

internal sealed class MetadataFieldMapper : ElementWriter2
{
  protected override string __n0f27a22bbffcad1f005223ae() => StringDecoder.DecodeString(312808380);

  public override bool IsApplicable(SceneNode a) => a is OutlineAnchor;

  protected override void WriteElement(SceneNode a, LazyPackageReader b)
  {
    OutlineAnchor anchor = a as OutlineAnchor;
    b.GetLazyReader().cnto(StringDecoder.DecodeString(312649430), anchor.Name);
    b.GetLazyReader().cntm(StringDecoder.DecodeString(312898894), anchor.Origin);
  }

  protected override SceneNode CreateElement(ConfigReader a)
  {
    string result;
    // The origin is read only after the name succeeds. If either field is missing, the method
    // returns null instead of building a partial anchor.
    if (!a.TryGetString(StringDecoder.DecodeString(312649430), out result) || !a.cptk(StringDecoder.DecodeString(312898894), out PointF origin))
      return (SceneNode) null;
    PointF point = origin;
    return (SceneNode) new OutlineAnchor(point, result);
  }
}
