/*
 * Splits a document stream into entries. Both public methods go through Split, which validates the
 * stream and options. Split then picks a loader by the options' document format and calls the Load
 * overload that matches the options type.
 */
using System;
using System.IO;

internal sealed class DocumentSplitter {
 public EntryCollectionHolder SplitDocument(Stream document, PageSplitSettings options) {
  return this.Split(document, options);
 }
 public EntryCollectionHolder SplitDocumentImage(Stream document, TextOptions2 options) {
  return this.Split(document, options);
 }
 EntryCollectionHolder Split(Stream document, HandlerBase options) {
  this.Validate(document, options);
  IImageLoader loader = new SplitHandlerRegistry().GetHandler(options.GetPayload());
  // Any options that are not TextOptions2 go to the PageSplitSettings overload.
  if (options is TextOptions2) {
   return loader.Load(document, (TextOptions2)options);
  }
  return loader.Load(document, options as PageSplitSettings);
 }
 void Validate(Stream document, HandlerBase options) {
  if (document == null) {
   throw new ArgumentNullException("documentToSplit");
  }
  if (document.Length <= 0L) {
   throw new ArgumentException("documentToSplit length is zero");
  }
  if (options == null) {
   throw new ArgumentNullException("options");
  }
  if (options.GetPayload() == DocumentFormat.Undefined) {
   throw new ArgumentException("options.FileFormat is undefined");
  }
  OptionsValidator.ValidateOptions(options);
 }
}
