/*
 * Presents a gzip archive as a single file entry. Only the name comes from the archive, and
 * OpenStream extracts the whole content into a new memory stream.
 */
using System;
using System.IO;
using Aspose.Zip.Gzip;

internal sealed class GzipEntryInfo : IFileInfo {
 private readonly string fileName;
 private readonly string filePath;
 private readonly DateTime modified;
 private readonly long size;
 private readonly long compressedSize;
 private readonly GzipArchive archive;
 public GzipEntryInfo(GzipArchive archive) {
  this.archive = archive;
  fileName = archive.Name;
 }
 public string FileName() {
  return this.fileName;
 }
 public string FilePath() {
  return this.filePath;
 }
 public DateTime Modified() {
  return this.modified;
 }
 public long Size() {
  return this.size;
 }
 public long CompressedSize() {
  return this.compressedSize;
 }
 public Stream OpenStream() {
  MemoryStream stream = new MemoryStream();
  this.archive.Extract(stream);
  // Rewound so the caller starts reading at the first extracted byte.
  stream.Position = 0L;
  return stream;
 }
 public void Delete() {
 }
}
