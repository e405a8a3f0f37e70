/*
 * Maps public merge and load options onto the merge engine's internal input objects.
 * CreateJoinInput builds a SourceItem from the stream, the internal format mapped from the load
 * type and the password. When the options are page-join options, that item also gets a copied page
 * list. It then replaces the item's settings with a Word section binding or a PDF bookmark switch,
 * chosen by the options' concrete type. The other methods build page and document info from
 * metadata, or stream, load and image-join inputs.
 */
using GalnoRas.Merger.Domain.Options;
using GalnoRas.Merger.Domain.Result;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class MergeFactory
{
	public static IPageInfo CreatePageInfo(ColorComponents page)
	{
		// The constructor receives the blue component first, then true, then red and green, so the
		// argument order here is not RGB.
		return new PageInfo(page.GetBlue(), true, page.GetRed(), page.GetGreen());
	}

	public static IPageInfo[] CreatePageInfos(ColorComponents[] pages)
	{
		List<IPageInfo> list = new List<IPageInfo>();
		foreach (ColorComponents page in pages)
		{
			list.Add(CreatePageInfo(page));
		}
		return list.ToArray();
	}

	public static IDocumentInfo CreateDocumentInfo(ILoadOptions loadOptions, DocumentMetadata metadata)
	{
		IPageInfo[] array = CreatePageInfos(metadata.Entries().ToArray());
		return new DocumentInfo(loadOptions.Type, array, metadata.Length());
	}

	public static ConversionContext3 CreateStreamSource(Stream stream)
	{
		return new ConversionContext3(stream);
	}

	public static GroupIndex ConvertImageJoinMode(IImageJoinOptions options)
	{
		// Every mode other than Vertical maps to Horizontal.
		return (options.Mode != ImageJoinMode.Vertical) ? GroupIndex.Horizontal : GroupIndex.Vertical;
	}

	public static ConversionContext3 CreateImageJoinInput(Stream stream, ILoadOptions loadOptions, IImageJoinOptions joinOptions)
	{
		return new ConversionContext3(stream, FileTypeMapping.ToTargetFormat(loadOptions.Type), 0, 0, 0, ConvertImageJoinMode(joinOptions));
	}

	public static SourceItem CreateLoadInput(Stream stream, ILoadOptions loadOptions)
	{
		return new SourceItem(stream, FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password);
	}

	public static PageBinding ApplyWordJoinOptions(IntListSource source, WordJoinOptions options)
	{
		PageBinding pageBinding = new PageBinding(source.GetFormat(), source.GetPassword(), source.GetPages());
		// Any Word join mode other than Continuous starts each joined document on a new page.
		if (options.Mode == WordJoinMode.Continuous)
		{
			pageBinding.SetPage(SectionStartType.Continuous);
		}
		else
		{
			pageBinding.SetPage(SectionStartType.NewPage);
		}
		pageBinding.SetLayout(OptionMapper.ToInternalCompliance(options.Compliance));
		return pageBinding;
	}

	public static SwitchOption CreatePdfJoinInput(IntListSource source, PdfJoinOptions options)
	{
		SwitchOption switchOption = new SwitchOption(source.GetFormat(), source.GetPassword(), source.GetPages());
		switchOption.SetEnabled(options.UseBookmarks);
		return switchOption;
	}

	public static SourceItem CreateJoinInput(Stream stream, ILoadOptions loadOptions, IJoinOptions joinOptions)
	{
		// The pages are copied into a new List<int>, so later changes to the options' page
		// collection do not reach the item.
		SourceItem item = ((!(joinOptions is IPageJoinOptions pageJoinOptions)) ? new SourceItem(stream, FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password) : new SourceItem(stream, FileTypeMapping.ToTargetFormat(loadOptions.Type), loadOptions.Password, new List<int>(pageJoinOptions.Pages)));
		// Each wrapper is built from the item's current settings, so the format, password and
		// pages carry over into the new settings.
		if (joinOptions is WordJoinOptions wordJoinOptions)
		{
			item.SetSettings(ApplyWordJoinOptions(item.GetSettings(), wordJoinOptions));
		}
		if (joinOptions is PdfJoinOptions pdfJoinOptions)
		{
			item.SetSettings(CreatePdfJoinInput(item.GetSettings(), pdfJoinOptions));
		}
		return item;
	}
}
