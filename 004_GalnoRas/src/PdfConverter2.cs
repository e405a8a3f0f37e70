/*
 * Saves project documents to PDF through PribeVik. WriteOutput writes the whole document and
 * WriteOutputPage writes one page. Both set the save view from the loaded document before saving
 * into the output stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PribeVik.Saving;
using GalnoRas.Conversion.FileTypes;
using PdfFileType = GalnoRas.Conversion.FileTypes.PdfFileType;
using SaveOptions = PribeVik.Saving.SaveOptions;

internal sealed class PdfConverter2 : ConversionJob {
 /// <summary>
 /// Pairs every type that ProjectFileConverter can load with PDF as the target.
 /// </summary>
 public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ProjectFileConverter.CanLoad, new FileType[] {PdfFileType.Pdf});
 protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default) {
  ProjectDocumentInfoProvider project = (ProjectDocumentInfoProvider)document;
  // Starts from default PDF options, whose view is then computed from the loaded project before
  // Save reads it.
  PdfSaveOptions options = new PdfSaveOptions();
  ((SaveOptions)options).View = ProjectViewExtensions.ToProjectView(project.GetDocument());
  project.GetDocument().Save(output, (SimpleSaveOptions)options);
 }
 protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int page, CancellationToken cancellationToken = default) {
  ProjectDocumentInfoProvider project = (ProjectDocumentInfoProvider)document;
  PdfSaveOptions options = new PdfSaveOptions();
  // Only the requested page is listed, passed through unchanged, so its numbering base is the one
  // PribeVik expects.
  options.Pages.Add(page);
  // Separate-file saving is switched on together with the single-page list.
  options.SaveToSeparateFiles = true;
  ((SaveOptions)options).View = ProjectViewExtensions.ToProjectView(project.GetDocument());
  project.GetDocument().Save(output, (SimpleSaveOptions)options);
 }
}
