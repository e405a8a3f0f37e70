/// <summary>
/// True only for image content whose store query on a decoded string returns false; value is
/// ignored.
/// </summary>
internal sealed class ReadOnlyValueValidator : MimeTypeCheckBase
{
  public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string value)
  {
    if (!MimeTypeCheckBase.IsImageContent(store))
      return false;
    return !store.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312677750));
  }
}
