/// <summary>
/// Signs a processed document, with or without GalnoRas.Signature SignOptions.
/// </summary>
internal interface ISigner
{
  void Sign(SignedDocumentProcessor p0);

  void SignWithOptions(SignedDocumentProcessor p0, GalnoRas.Signature.Options.SignOptions p1);
}
