/*
 * Locates a text fragment, annotation or image placement in a PDF document. It stores the
 * document, a page number and a rectangle adjusted to the page. The constructor picks the
 * Initialize overload by the target's runtime type. Any other target marks the locator undefined
 * and stores no document.
 */
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Text;
using TextFragment = DraneZo.Text.TextFragment;

internal sealed class PdfPlacementLocator : PdfLocatorBase {
 Document document;
 int pageNumber;
 public PdfPlacementLocator(object target, Document document) {
  // The types are checked in this order, and the first match wins.
  if (target is TextFragment) {
   this.Initialize(target as TextFragment, document);
   return;
  }
  if (target is Annotation) {
   this.Initialize(target as Annotation, document);
   return;
  }
  if (target is ImagePlacement) {
   this.Initialize(target as ImagePlacement, document);
   return;
  }
  this.SetUndefined();
 }
 Document GetDocument() {
  return this.document;
 }
 void SetDocument(Document document) {
  this.document = document;
 }
 int GetPageNumber() {
  return this.pageNumber;
 }
 void SetPageNumber(int pageNumber) {
  this.pageNumber = pageNumber;
 }
 /// <summary>
 /// DraneZo page numbers start at 1, so page 3 gives index 2.
 /// </summary>
 public override int LastPageIndex() {
  return this.GetPageNumber() - 1;
 }
 public override int PageCount() {
  return this.GetDocument().Pages.Count;
 }
 void Initialize(TextFragment fragment, Document document) {
  this.SetDocument(document);
  this.SetPageNumber(fragment.Page.Number);
  this.SetBounds(fragment.Rectangle, fragment.Page.Rect);
 }
 void Initialize(Annotation annotation, Document document) {
  this.SetDocument(document);
  // An annotation supplies PageIndex, which is stored as the page number and used directly to
  // fetch the page from Pages.
  this.SetPageNumber(annotation.PageIndex);
  Page page = document.Pages[this.GetPageNumber()];
  this.SetBounds(annotation.Rect, page.Rect);
 }
 void Initialize(ImagePlacement placement, Document document) {
  this.SetDocument(document);
  this.SetPageNumber(placement.Page.Number);
  this.SetBounds(placement.Rectangle, placement.Page.Rect);
 }
 void SetBounds(Rectangle rectangle, Rectangle pageRectangle) {
  // PdfRedactor converts the PDF rectangle into an integer rectangle relative to the page's
  // rectangle.
  System.Drawing.Rectangle bounds = PdfRedactor.ToPageAdjustedRectangle(rectangle, pageRectangle);
  this.SetRectangle(bounds);
 }
}
