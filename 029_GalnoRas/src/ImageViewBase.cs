/*
 * Base for single-page image viewers. It reports one page and derives orientation and page
 * dimensions from the payload's Width and Height. Loading is dispatched through
 * ResourceHost.Invoke with the viewer, both option sets, the token and TImage as the generic
 * argument. Subclasses supply CreateImage.
 */
using SelneNo;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System;
using System.Collections.Generic;
using System.Threading;

internal abstract class ImageViewBase<TImage> : DocumentViewerBase<TImage> where TImage : Image
{
  protected override int CountPages() => 1;

  protected ImageViewBase(ILogger logger)
    : base(logger)
  {
  }

  /// <summary>
  /// Compares width against height. For example, 800x600 is landscape and equal sides are square.
  /// </summary>
  public PageOrientation GetOrientation()
  {
    if (((Image) this.Payload()).Width < ((Image) this.Payload()).Height)
      return PageOrientation.Portrait;
    return ((Image) this.Payload()).Width > ((Image) this.Payload()).Height ? PageOrientation.Landscape : PageOrientation.Square;
  }

  protected override void LoadDocument(
    LoadOptions loadOptions,
    BaseViewOptions viewOptions,
    CancellationToken cancellationToken)
  {
    // Argument order is positional for the invoked target: viewer, load options, view options,
    // token.
    object[] arguments = new object[4] { this, loadOptions, viewOptions, cancellationToken };
    Type[] typeArguments = new Type[1] { typeof(TImage) };
    ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "ED]V4<)lu:", arguments, null, typeArguments, null);
  }

  protected abstract TImage CreateImage(BaseViewOptions viewOptions);

  protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
  {
    // Checks cancellation before touching the payload, so a cancelled request throws without
    // building pages.
    CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());
    List<Page> pages = this.BuildPageList();
    return new ViewInfo(this.PageCount(), pages);
  }

  /// <summary>
  /// The single page is always number 1, sized in the image's own width and height units.
  /// </summary>
  private List<Page> BuildPageList() => new List<Page>()
  {
    new Page(1, true, ((Image) this.Payload()).Width, ((Image) this.Payload()).Height)
  };
}
