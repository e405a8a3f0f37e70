/*
 * Removes comments from a document during conversion when its load options ask for it. Process
 * maps the document's file extension to a category number. Categories 1, 3 and 4 have handlers for
 * word-processing, presentation and spreadsheet documents, and any other category passes through
 * untouched. Each handler casts the document to its concrete type, so the category must match that
 * type.
 */
using System.Collections.Generic;
using System.Threading;
using Aspose.Cells;
using Aspose.Slides;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class CommentStripper : IConvertProcessor {
 /// <summary>
 /// Keyed by the category numbers that FileTypeCategoryMap returns for an extension.
 /// </summary>
 readonly IDictionary<int, CommentStripper.CommentHandler> handlers = new Dictionary<int, CommentStripper.CommentHandler>();
 public CommentStripper() {
  this.handlers.Add(4, new CommentStripper.CommentHandler(this.HideSpreadsheetComments));
  this.handlers.Add(3, new CommentStripper.CommentHandler(this.HidePresentationComments));
  this.handlers.Add(1, new CommentStripper.CommentHandler(this.HideWordProcessingComments));
 }
 void HideSpreadsheetComments(IConvertibleDocument document) {
  // Load options of another type fall back to default spreadsheet options, so the default
  // HideComments value decides.
  if (!(document.LoadOptions() is SpreadsheetLoadOptions ? (SpreadsheetLoadOptions)document.LoadOptions() : LoadOptionsFactory2.CreateSpreadsheetLoadOptions()).HideComments) {
   return;
  }
  foreach (Worksheet sheet in ((SpreadsheetDocument)document).GetDocument().Worksheets) {
   sheet.Comments.Clear();
  }
 }
 void HidePresentationComments(IConvertibleDocument document) {
  if (!(document.LoadOptions() is PresentationLoadOptions ? (PresentationLoadOptions)document.LoadOptions() : new PresentationLoadOptions()).HideComments) {
   return;
  }
  Presentation presentation = ((PresentationConverter6)document).GetDocument();
  for (int authorIndex = 0; authorIndex < presentation.CommentAuthors.Count; authorIndex++) {
   CommentAuthor author = (CommentAuthor)presentation.CommentAuthors[authorIndex];
   for (int commentIndex = 0; commentIndex < author.Comments.Count; commentIndex++) {
    author.Comments.Clear();
   }
  }
 }
 void HideWordProcessingComments(IConvertibleDocument document) {
  // Missing options, or options of another type, fall back to new default word-processing options.
  WordProcessingLoadOptions loadOptions = document.LoadOptions() is WordProcessingLoadOptions ? (WordProcessingLoadOptions)document.LoadOptions() : new WordProcessingLoadOptions();
  if (!loadOptions.HideComments) {
   return;
  }
  ((ConvertingDocument)document).RemoveComments();
 }
 /// <summary>
 /// The same document instance is returned, whether or not it was changed in place.
 /// </summary>
 public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default) {
  FileTypeCategoryMap categories = new FileTypeCategoryMap();
  int category = categories.GetCategoryByExtension(document.FileType().Extension);
  if (this.handlers.ContainsKey(category)) {
   this.handlers[category](document);
  }
  return document;
 }
 private delegate void CommentHandler(IConvertibleDocument document);
}
