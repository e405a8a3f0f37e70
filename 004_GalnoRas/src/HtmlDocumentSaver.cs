/*
 * Saves a project document as HTML, either whole or as one page, using a view derived from the
 * project; only the whole-document path then rewrites the saved bytes to repair the doctype line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using PribeVik.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed class HtmlDocumentSaver : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ProjectFileConverter.CanLoad, new FileType[2] { WebFileType.Htm, WebFileType.Html });

	protected override void WriteOutput(IConvertibleDocument document, Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		ProjectDocumentInfoProvider provider = (ProjectDocumentInfoProvider)document;
		HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions();
		htmlSaveOptions.View = ProjectViewExtensions.ToProjectView(provider.GetProject());
		provider.GetProject().Save(output, (SimpleSaveOptions)htmlSaveOptions);
		// The saved output is read back as UTF-8 text so the bracketed doctype can be replaced and
		// outer whitespace trimmed.
		string text = Encoding.UTF8.GetString(StreamExtensions.ToByteArray(output));
		text = text.Replace("<!DOCTYPE html[]>", "<!DOCTYPE html>").Trim();
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		// Truncating first drops the old bytes, which would otherwise stay past the end when the
		// cleaned text is shorter.
		output.SetLength(0L);
		output.Write(bytes, 0, bytes.Length);
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		ProjectDocumentInfoProvider provider = (ProjectDocumentInfoProvider)document;
		HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions();
		htmlSaveOptions.View = ProjectViewExtensions.ToProjectView(provider.GetProject());
		// Only the requested page number is added, and this path leaves the doctype as the save
		// produced it.
		htmlSaveOptions.Pages.Add(pageNumber);
		provider.GetProject().Save(output, (SimpleSaveOptions)htmlSaveOptions);
	}
}
