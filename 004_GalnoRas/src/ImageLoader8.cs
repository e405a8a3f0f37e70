/*
 * Loads images into drawing pages from a file path, a data URI or a base64 string, and every route
 * ends in LoadFromStream with a name and an image format. LoadFromDataUri checks the prefix, reads
 * the MIME type and passes the base64 part to LoadFromBase64, which decodes it into a memory
 * stream. Input that does not look like a data URI returns null, while blank arguments throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Viewer.Drawing;

internal static partial class ImageLoader8 {
 /// <summary>
 /// Nine formats: common raster types plus icon, SVG, WMF and EMF.
 /// </summary>
 static readonly List<Image2DFormat> SupportedFormats = new List<Image2DFormat>() {Image2DFormat.Gif, Image2DFormat.Tiff, Image2DFormat.Jpeg, Image2DFormat.Png, Image2DFormat.Bmp, Image2DFormat.Icon, Image2DFormat.Svg, Image2DFormat.Wmf, Image2DFormat.Emf};
 internal static IDrawingPage LoadFromFile(string fullFilePath) {
  if (TextDirectionHelper.IsWhiteSpaceOnly(fullFilePath)) {
   throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Full file path"), "fullFilePath");
  }
  if (!File.Exists(fullFilePath)) {
   throw new FileNotFoundException("Specified file is not found", fullFilePath);
  }
  FileInfo fileInfo = new FileInfo(fullFilePath);
  // The stream backs the returned page, so it stays open on success and is disposed here only when
  // loading yields null or throws.
  FileStream stream = fileInfo.OpenRead();
  IDrawingPage page;
  try {
   // The format comes from the file name's extension, and the strict flag is off for file loads.
   page = ImageLoader8.LoadFromStream(stream, fileInfo.Name, Image2DFormat.ParseFromFilenameWithExtension(fileInfo.Name), false);
  } catch {
   stream.Dispose();
   throw;
  }
  if (page == null) {
   stream.Dispose();
  }
  return page;
 }
 internal static IDrawingPage LoadFromDataUri(string dataUri, string name, bool strict) {
  if (TextDirectionHelper.IsWhiteSpaceOnly(dataUri)) {
   throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with base64-encoded content"), "dataUri");
  }
  if (name == null) {
   throw new ArgumentNullException("name");
  }
  if (TextDirectionHelper.IsWhiteSpaceOnly(name)) {
   throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Name"), "name");
  }
  string trimmed = dataUri.Trim();
  // The scheme test ignores case, so "DATA:" is accepted as well.
  if (!SubstringView.Create(trimmed, 0, 5).GetValue().Equals("data:", StringComparison.OrdinalIgnoreCase)) {
   return null;
  }
  // The MIME type is looked up using the "data:" and ";base64," markers. A URI without them gives
  // null, which ends the load with null.
  SubstringView mimeType = TextDirectionHelper.IsWhiteSpaceOnly(trimmed, "data:", ";base64,", 0, 0, false, TextDirectionHelper.Direction.Forward, StringComparison.OrdinalIgnoreCase);
  if (mimeType == (SubstringView)null) {
   return null;
  }
  string content = TextDirectionHelper.IsWhiteSpaceOnly(trimmed, "base64,", false, TextDirectionHelper.Direction.Backward, StringComparison.OrdinalIgnoreCase);
  Image2DFormat format = Image2DFormat.Undefined;
  // A MIME part of one character or fewer leaves the format Undefined, as with a URI that starts
  // "data:;base64,".
  if (mimeType.GetLength() > 1) {
   format = Image2DFormat.ParseFromMime(mimeType.GetValue());
  }
  return ImageLoader8.LoadFromBase64(content, name, format, strict);
 }
 internal static IDrawingPage LoadFromBase64(string base64Content, string name, Image2DFormat format, bool strict) {
  if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content)) {
   throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with base64-encoded content"), "base64Content");
  }
  if (name == null) {
   throw new ArgumentNullException("name");
  }
  if (TextDirectionHelper.IsWhiteSpaceOnly(name)) {
   throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Name"), "name");
  }
  MemoryStream stream = new MemoryStream();
  // The decoded bytes are written into the stream before loading. The stream is released only when
  // no page results.
  Base64DataUri.WriteBase64ToStream(base64Content, stream, true);
  IDrawingPage page = ImageLoader8.LoadFromStream(stream, name, format, strict);
  if (page == null) {
   stream.Dispose();
  }
  return page;
 }
}
