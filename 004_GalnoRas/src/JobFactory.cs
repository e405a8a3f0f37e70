/*
 * Turns option objects for page and document operations into the job objects built below. Nearly
 * every method maps loadOptions.Type through FileTypeMapping.ToTargetFormat and forwards
 * loadOptions.Password along with the operation's own settings, while mode enums go through
 * OptionMapper. CreateImportDocumentJob is the only branching method: it classifies the source
 * format and requires the options to implement the interface matching that category, throwing
 * FileTypeNotSupportedException otherwise.
 */
using System;
using System.Text;
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;
using GalnoRas.Merger.Exceptions;

internal static class JobFactory
{
	/// <summary>
	/// The orientation mode is mapped through OptionMapper and passed before the format, an
	/// argument order that differs from CreateRotateJob.
	/// </summary>
	public static ConversionOptions2 CreateOrientationJob(IOrientationOptions options, ILoadOptions loadOptions)
	{
		return new ConversionOptions2(OptionMapper.MapOrientationMode(options.Mode), FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.Pages);
	}

	public static LoadOptions2 CreateRotateJob(IRotateOptions options, ILoadOptions loadOptions)
	{
		return new LoadOptions2(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, OptionMapper.MapRotateMode(options.Mode), options.Pages);
	}

	/// <summary>
	/// The two page numbers are passed first, ahead of format and password.
	/// </summary>
	public static PageSize2 CreateSwapJob(ISwapOptions options, ILoadOptions loadOptions)
	{
		return new PageSize2(options.FirstPageNumber, options.SecondPageNumber, FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password);
	}

	public static SizedNode CreateMoveJob(IMoveOptions options, ILoadOptions loadOptions)
	{
		return new SizedNode(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.PageNumberToMove, options.NewPageNumber);
	}

	public static ShardLayout CreatePageJob(IPageOptions options, ILoadOptions loadOptions)
	{
		return new ShardLayout(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.Pages);
	}

	/// <summary>
	/// Unlike the other methods, this one takes a FileType directly and passes String.Empty as the
	/// password, since there are no load options to read one from.
	/// </summary>
	public static ShardLayout CreatePageJoinJob(IPageJoinOptions options, FileType fileType)
	{
		return new ShardLayout(FileTypeMapping.ToTargetFormat(fileType), String.Empty, options.Pages);
	}

	/// <summary>
	/// The constructor takes pages, format and password. Width, Height and Resolution then go
	/// through Position, Offset and Limit, and the mapped preview mode goes through Format.
	/// </summary>
	public static RenderOptions3 CreatePreviewJob(IPreviewOptions options, ILoadOptions loadOptions)
	{
		RenderOptions3 previewOptions = new RenderOptions3(options.Pages, FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password);
		previewOptions.Position(options.Width);
		previewOptions.Offset(options.Height);
		previewOptions.Limit(options.Resolution);
		previewOptions.Format(OptionMapper.MapPreviewMode(options.Mode));
		return previewOptions;
	}

	public static MergeInput CreateRemoveJob(IRemoveOptions options, ILoadOptions loadOptions)
	{
		return new MergeInput(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.Pages);
	}

	/// <summary>
	/// Only the new password from options is passed, and any password in loadOptions is not used
	/// here.
	/// </summary>
	public static NamedHub CreateAddPasswordJob(IAddPasswordOptions options, ILoadOptions loadOptions)
	{
		return new NamedHub(FileTypeMapping.ToTargetFormat(loadOptions.Type), options.Password);
	}

	public static LabeledHub CreateUpdatePasswordJob(IUpdatePasswordOptions options, ILoadOptions loadOptions)
	{
		// Both the current password from loadOptions and options.NewPassword are passed.
		return new LabeledHub(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.NewPassword);
	}

	/// <summary>
	/// Carries only format and password, with no operation settings.
	/// </summary>
	public static DecryptRequest CreateLoadJob(ILoadOptions loadOptions)
	{
		return new DecryptRequest(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password);
	}

	public static PageObjectData CreateImportDocumentJob(IImportDocumentOptions options, ILoadOptions loadOptions)
	{
		// The category is looked up on the source-format mapping, while every object constructed
		// below still receives the target-format mapping.
		var fileType = FileTypeMapping.ToSourceFormat(loadOptions.Type);
		FileTypeCategoryMap categoryMap = new FileTypeCategoryMap();
		switch (categoryMap.GetCategory(fileType))
		{
			case 2:
				// Each case builds the same base object with the page number wrapped in a
				// one-element array. For category 2 the type check below only guards and adds no
				// settings.
				PageObjectData exportDocumentOptions = new PageObjectData(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.ObjectData, options.Extension, new int[] { options.PageNumber });

				if (!(options is IPdfAttachmentOptions))
				{
					// The message template is filled with the options' runtime type and the load
					// file format, so the error names the options class that lacks
					// IPdfAttachmentOptions.
					throw new FileTypeNotSupportedException(string.Format(SharedInstanceHolder.GetInstance().EmbededDoesntSupported, options.GetType(), loadOptions.Type.FileFormat));
				}

				return exportDocumentOptions;
			case 3:
				PageObjectData exportDocumentOptions1 = new PageObjectData(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.ObjectData, options.Extension, new int[] { options.PageNumber });

				IOlePresentationOptions olePresentationOptions = options as IOlePresentationOptions;

				if (olePresentationOptions == null)
				{
					throw new FileTypeNotSupportedException(string.Format(SharedInstanceHolder.GetInstance().EmbededPresentationDoesntSupported, options.GetType(), loadOptions.Type.FileFormat));
				}

				// X, Y, Width and Height are stored through SetSequence, SetOffset, SetSize and
				// SetChecksum respectively. The diagram, spreadsheet and word-processing cases
				// reuse the same four setters.
				exportDocumentOptions1.SetSequence(olePresentationOptions.X);
				exportDocumentOptions1.SetOffset(olePresentationOptions.Y);
				exportDocumentOptions1.SetSize(olePresentationOptions.Width);
				exportDocumentOptions1.SetChecksum(olePresentationOptions.Height);
				return exportDocumentOptions1;
			case 7:
				PageObjectData exportDocumentOptions2 = new PageObjectData(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.ObjectData, options.Extension, new int[] { options.PageNumber });

				IOleDiagramOptions oleDiagramOptions = options as IOleDiagramOptions;

				if (oleDiagramOptions == null)
				{
					throw new FileTypeNotSupportedException(string.Format(SharedInstanceHolder.GetInstance().EmbededDiagramDoesntSupported, options.GetType(), loadOptions.Type.FileFormat));
				}

				exportDocumentOptions2.SetSequence(oleDiagramOptions.X);
				exportDocumentOptions2.SetOffset(oleDiagramOptions.Y);
				exportDocumentOptions2.SetSize(oleDiagramOptions.Width);
				exportDocumentOptions2.SetChecksum(oleDiagramOptions.Height);
				// The constructor already received options.ObjectData, and this case also passes
				// the diagram's ImageData through SetObjectData.
				exportDocumentOptions2.SetObjectData(oleDiagramOptions.ImageData);
				return exportDocumentOptions2;
			case 4:
				PageObjectData exportDocumentOptions3 = new PageObjectData(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.ObjectData, options.Extension, new int[] { options.PageNumber });

				IOleSpreadsheetOptions oleSpreadsheetOptions = options as IOleSpreadsheetOptions;

				if (oleSpreadsheetOptions == null)
				{
					throw new FileTypeNotSupportedException(string.Format(SharedInstanceHolder.GetInstance().EmbededSpreadsheetDoesntSupported, options.GetType(), loadOptions.Type.FileFormat));
				}

				// RowIndex and ColumnIndex take the setters that X and Y use in the other cases.
				exportDocumentOptions3.SetSequence(oleSpreadsheetOptions.RowIndex);
				exportDocumentOptions3.SetOffset(oleSpreadsheetOptions.ColumnIndex);
				exportDocumentOptions3.SetSize(oleSpreadsheetOptions.Width);
				exportDocumentOptions3.SetChecksum(oleSpreadsheetOptions.Height);
				exportDocumentOptions3.SetObjectData(oleSpreadsheetOptions.ImageData);
				return exportDocumentOptions3;
			case 1:
				PageObjectData exportDocumentOptions4 = new PageObjectData(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.ObjectData, options.Extension, new int[] { options.PageNumber });

				IOleWordProcessingOptions oleWordProcessingOptions = options as IOleWordProcessingOptions;

				if (oleWordProcessingOptions == null)
				{
					throw new FileTypeNotSupportedException(string.Format(SharedInstanceHolder.GetInstance().EmbededWordProcessingDoesntSupported, options.GetType(), loadOptions.Type.FileFormat));
				}

				// Left and Top take the first two setters here.
				exportDocumentOptions4.SetSequence(oleWordProcessingOptions.Left);
				exportDocumentOptions4.SetOffset(oleWordProcessingOptions.Top);
				exportDocumentOptions4.SetSize(oleWordProcessingOptions.Width);
				exportDocumentOptions4.SetChecksum(oleWordProcessingOptions.Height);
				exportDocumentOptions4.SetObjectData(oleWordProcessingOptions.ImageData);
				return exportDocumentOptions4;
			// Categories 5 and 6, and any value not listed, get the base object with no interface
			// check and no extra settings.
			default:
			case 5:
			case 6:
				return new PageObjectData(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.ObjectData, options.Extension, new int[] { options.PageNumber });
		}
	}

	public static PageSplitSettings CreateSplitJob(ISplitOptions options, ILoadOptions loadOptions)
	{
		// The split mode is mapped through OptionMapper, and pages are forwarded unchanged.
		return new PageSplitSettings(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, OptionMapper.MapSplitMode(options.Mode), options.Pages);
	}

	public static TextOptions2 CreateTextSplitJob(ITextSplitOptions options, ILoadOptions loadOptions)
	{
		TextOptions2 textSplitOptions = new TextOptions2(FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, options.LineNumbers, OptionMapper.MapTextSplitMode(options.Mode));
		// This check compares references, so an encoding equal to Encoding.Default but held in a
		// different instance is still applied. Only the exact Default instance leaves the object's
		// own encoding untouched.
		if (!ReferenceEquals(loadOptions.Encoding, Encoding.Default))
		{
			textSplitOptions.SetEncoding(loadOptions.Encoding);
		}
		return textSplitOptions;
	}
}
