/*
 * Writes a project document to a stream in the format chosen in the job's options. It maps that
 * choice to a PribeVik SaveFileFormat and calls Save on the object returned by brsy(), writing the
 * whole file at once. Page-by-page output is refused.
 */
using PribeVik.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ProjectManagementWriter : ConversionJob
{
	/// <summary>
	/// Built once at type initialization by PairFileTypes from the formats ProjectFileConverter can
	/// load and the ProjectManagementFileType values outside ExcludedTargetTypes.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ProjectFileConverter.CanLoad, FileType.CreateExcludingEnumerable<ProjectManagementFileType>(ProjectManagementFileType.ExcludedTargetTypes));

	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken token = default(CancellationToken))
	{
		// The cast throws if the options are not ProjectManagementQuavaLioptions.
		ProjectManagementFileType key = ((ProjectManagementQuavaLioptions)GetQuavaLioptions()).Format;
		// The map is rebuilt on every call.
		Dictionary<ProjectManagementFileType, SaveFileFormat> dictionary = new Dictionary<ProjectManagementFileType, SaveFileFormat>();
		dictionary.Add(ProjectManagementFileType.Mpp, SaveFileFormat.Mpp);
		dictionary.Add(ProjectManagementFileType.Mpx, SaveFileFormat.Mpx);
		dictionary.Add(ProjectManagementFileType.Xer, SaveFileFormat.Xer);
		// Only MPP, MPX and XER have an PribeVik save format here. Any other target fails
		// before anything is written to output.
		if (!dictionary.ContainsKey(key))
		{
			throw new NotSupportedException("Saving project management document to " + key.FileFormat + " is not supported");
		}
		((ProjectDocumentInfoProvider)document).brsy().Save(output, dictionary[key]);
	}

	/// <summary>
	/// Throws for every page number.
	/// </summary>
	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int page, CancellationToken token = default(CancellationToken))
	{
		throw new NotSupportedException("Saving project management document to project management by page is not supported");
	}
}
