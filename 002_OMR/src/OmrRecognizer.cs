/*
 * Picks a reader for the input by checking its first bytes, pairs it with a template page source
 * set by one of the Configure overloads, and recognizes every page the reader yields, merging each
 * page's result into the first one. The pool factory and buffer flag must be set before
 * LoadDocument and Configure, because the readers, resolver and engines receive them when they are
 * constructed. The filler built for the last recognized page stays in _imageProcessor, and
 * PostProcess uses it, so PostProcess works only after Recognize has handled at least one page.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Buffers;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Enums;

internal sealed class OmrRecognizer
{
	private ImageSourceBase _fileRecognizer;

	private List<PluginContent> plugins;

	private IFormFiller _imageProcessor;

	private PageSourceBase _formProcessor;

	private string _formName;

	private FormValidationLogic _formValidationLogic;

	private PoolFactory _pools;

	private bool _poolsAllocated;

	public OmrRecognizer()
	{
	}

	internal void SetBufferMode(bool enabled)
	{
		_poolsAllocated = enabled;
	}

	internal void SetPoolFactory(PoolFactory poolFactory)
	{
		_pools = poolFactory;
	}

	internal void LoadDocument(Stream input, string name)
	{
		Stream stream = null;
		// A non-seekable input is copied into memory because the header is read first and the
		// stream is then rewound for the reader.
		if (input.CanSeek)
		{
			stream = input;
		}
		else
		{
			stream = new MemoryStream();
			input.CopyTo(stream);
		}
		byte[] array = new byte[10];
		stream.Seek(0L, SeekOrigin.Begin);
		// If fewer than ten bytes arrive, the unread tail of the array stays zero for the
		// comparisons below.
		stream.Read(array, 0, array.Length);
		stream.Seek(0L, SeekOrigin.Begin);
		ImageSourceBase fileRecognizerBase = null;
		// The checks are separate ifs, so a later matching signature replaces an earlier choice,
		// and input that matches none falls back to StreamBubbleSource.
		if (array[0] == 37 && array[1] == 80 && array[2] == 68 && array[3] == 70)
		{
			fileRecognizerBase = new PdfFormReader(_pools, _poolsAllocated);
		}
		if (array[0] == 66 && array[1] == 77)
		{
			fileRecognizerBase = new StreamBubbleSource(_pools, _poolsAllocated);
		}
		if (array[0] == byte.MaxValue && array[1] == 216)
		{
			fileRecognizerBase = new StreamBubbleSource(_pools, _poolsAllocated);
		}
		if (array[0] == 137 && array[1] == 80 && array[2] == 78 && array[3] == 71 && array[4] == 13 && array[5] == 10 && array[6] == 26 && array[7] == 10)
		{
			fileRecognizerBase = new StreamBubbleSource(_pools, _poolsAllocated);
		}
		if (array[0] == 73 && array[1] == 73 && array[2] == 42 && array[3] == 0)
		{
			fileRecognizerBase = new MultiFrameImageReader(_pools, _poolsAllocated);
		}
		if (array[0] == 77 && array[1] == 77 && array[2] == 0 && array[3] == 42)
		{
			fileRecognizerBase = new MultiFrameImageReader(_pools, _poolsAllocated);
		}
		if ((array[0] == 71 && array[1] == 73 && array[2] == 70 && array[3] == 56 && array[4] == 55 && array[5] == 97) || (array[0] == 71 && array[1] == 73 && array[2] == 70 && array[3] == 56 && array[4] == 57 && array[5] == 97))
		{
			fileRecognizerBase = new StreamBubbleSource(_pools, _poolsAllocated);
		}
		if (fileRecognizerBase == null)
		{
			fileRecognizerBase = new StreamBubbleSource(_pools, _poolsAllocated);
		}
		// The reader is stored only after its LoadDocument returns, so a load that throws leaves
		// the previous reader in place.
		fileRecognizerBase.LoadDocument(stream, name);
		_fileRecognizer = fileRecognizerBase;
	}

	internal void SetPluginContents(List<PluginContent> pluginContents)
	{
		plugins = pluginContents;
	}

	internal void Configure(TemplateDocument template)
	{
		if (template.Pages == null || template.Pages.Count == 0)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098470745));
		}
		_formName = template.Name;
		if (template.Pages.Count == 1)
		{
			_formProcessor = new PageSource(template);
		}
		else
		{
			_formProcessor = new PageResolver(template, _pools, _poolsAllocated);
		}
	}

	internal void Configure(OmrPage page)
	{
		if (page == null)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098470745));
		}
		_formProcessor = new PageSource(page);
		_formName = StringResolver.Lookup(-1098470722);
	}

	internal void Configure(ColumnProvider provider, List<PluginContent> additionalPlugins)
	{
		// Extra plugins are appended to a non-empty list set earlier; otherwise they become the
		// plugin list.
		if (plugins != null && plugins.Count > 0)
		{
			// AddRange changes the list passed to SetPluginContents, so the caller's list grows as
			// well.
			plugins.AddRange(additionalPlugins);
		}
		else if (additionalPlugins != null && additionalPlugins.Count > 0)
		{
			plugins = new List<PluginContent>(additionalPlugins);
		}
		_formName = StringResolver.Lookup(-1098470769);
		_formProcessor = new TemplatePageProvider(provider, plugins);
	}

	internal void SetValidationLogic(FormValidationLogic validationLogic)
	{
		_formValidationLogic = validationLogic;
	}

	internal RecognitionResult Recognize(int threshold)
	{
		RecognitionResult recognitionResult = null;
		foreach (PageRequest item in _fileRecognizer.EnumerateFieldPages())
		{
			// The template page is resolved separately for each request, so pages of one input can
			// map to different template pages.
			_imageProcessor = CreateFormFiller(item, _formProcessor.Resolve(item));
			RecognitionResult recognitionResult2 = _imageProcessor.Recognize(threshold);
			if (recognitionResult == null)
			{
				recognitionResult = recognitionResult2;
			}
			else
			{
				recognitionResult.MergeFrom(recognitionResult2);
			}
			// Each page reports a count of one, and its GetTimestamp value as an amount, to the
			// shared UsageTracker instance.
			UsageTracker.GetInstance().ReportCount(1L);
			UsageTracker.GetInstance().ReportAmount((decimal)item.GetTimestamp());
		}
		// If the reader yields no pages, this returns null and _imageProcessor keeps its previous
		// value.
		return recognitionResult;
	}

	internal void PostProcess(ref RecognitionResult result, int threshold)
	{
		if (_imageProcessor == null)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098470757));
		}
		_imageProcessor.PostProcess(ref result, threshold);
	}

	private IFormFiller CreateFormFiller(PageRequest request, OmrPage page)
	{
		// The engine is built first and returned unless the source is a PdfFormReader with form
		// fields and the request is a PdfFormHolder; only then is a PdfFormFiller returned
		// instead.
		RecognitionEngine recognitionEngine = new RecognitionEngine(page, request as PageResources, _formName, _fileRecognizer.GetSourceName(), plugins, _pools, _formValidationLogic, _poolsAllocated);
		PdfFormReader pdfFormReader = _fileRecognizer as PdfFormReader;
		if (pdfFormReader == null || !pdfFormReader.HasFormFields())
		{
			return recognitionEngine;
		}
		PdfFormHolder pdfFormHolder = request as PdfFormHolder;
		if (pdfFormHolder == null)
		{
			return recognitionEngine;
		}
		return new PdfFormFiller(pdfFormHolder, page, request as PageResources, _formName, _fileRecognizer.GetSourceName(), _pools, plugins, _formValidationLogic, _poolsAllocated);
	}
}
