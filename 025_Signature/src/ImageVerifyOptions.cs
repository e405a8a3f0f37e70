/*
 * Verification options for image signatures. They add an all-pages switch, which
 * PageNumberResolver combines with the page setup, the document page number and the page count to
 * choose pages.
 */
using GalnoRas.Signature.Options;
using System.Collections.Generic;

internal abstract class ImageVerifyOptions : VerifyOptions
{
  private bool applyToAllPages;

  protected ImageVerifyOptions()
    : base(GalnoRas.Signature.Domain.VerificationType.Image)
  {
  }

  public bool ApplyToAllPages()
  {
    return this.applyToAllPages;
  }

  public void ApplyToAllPages(bool a)
  {
    this.applyToAllPages = a;
  }

  internal override List<int> GetPageNumbers(int a)
  {
    return PageNumberResolver.ResolvePages(this.ApplyToAllPages(), this.PagesSetup, this.DocumentPageNumber, a);
  }
}
