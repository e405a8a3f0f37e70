using Aspose.OMR.Api;
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Buffers;
using Aspose.OMR.Model;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.OMR.BatchProcessings;

/// <summary>
/// Процессор для пакетной обработки шаблонов.
/// </summary>
public class BatchTemplateProcessor
{
	/// <summary>
	/// Every result gets this same provider, so recognitions are read against the template columns
	/// loaded here.
	/// </summary>
	internal ColumnProvider Template;
	private readonly List<PluginContent> _plugins;
	private readonly PoolFactory _poolFactory;

	/// <summary>
	/// Включает дополнительную обработку светлых затенений на сканированном изображении при распознавании.
	/// </summary>
	public bool ApplyLightShadeProcessing;

	/// <summary>
	/// Collects a note for each missing file skipped during a batch, so a missing path does not
	/// stop the batch.
	/// </summary>
	private readonly List<string> _warnings = new(1);

	/// <summary>
	/// Loads the template once from a file; every recognition run by this instance reuses it
	/// together with the shared pool factory.
	/// </summary>
	internal BatchTemplateProcessor(string formFile, PoolFactory poolFactory, List<PluginContent> plugins)
	{
		_poolFactory = poolFactory;

		var templateConfig = new TemplateConfig2();
		templateConfig.LoadFromFile(formFile);
		Template = templateConfig;

		_plugins = plugins;
	}

	/// <summary>
	/// Same as the file constructor, but the template is read from a stream.
	/// </summary>
	internal BatchTemplateProcessor(Stream formStream, PoolFactory poolFactory, List<PluginContent> plugins)
	{
		_warnings = new List<string>(1);
		_poolFactory = poolFactory;

		Template = new TemplateConfig2();
		Template.Load(formStream);

		_plugins = plugins;
	}

	/// <summary>
	/// Осуществляет распознавание файла или группы файлов по пути.
	/// </summary>
	/// <param name="path">Путь к файлу или папке.</param>
	/// <param name="recognitionThreshold">Порог распознавания.</param>
	/// <returns>Результат распознавания.</returns>
	/// <exception cref="FileNotFoundException">Отсутствует файл сканирования.</exception>
	public BatchRecognitionResult Recognize(string path, int recognitionThreshold = -100)
	{
		// A folder path goes to the folder scan; only a non-folder path is treated as a single
		// file.
		if (Directory.Exists(path))
		{
			return ProcessFolder(path, recognitionThreshold);
		}

		var fileInfo = new FileInfo(path);
		if (!fileInfo.Exists)
		{
			throw new FileNotFoundException(path);
		}

		// The file name, without its folder, becomes the name of the loaded document.
		using var fileStream = File.OpenRead(path);
		var result = new[] { DetectPageResult(fileStream, recognitionThreshold, fileInfo.Name) };
		var recognitionResult = new BatchRecognitionResult();
		recognitionResult.columnProvider = Template;
		recognitionResult.SetRecognitions(result);
		return recognitionResult;
	}

	/// <summary>
	/// Осуществляет распознавание отсканированного документа из входного потока данных.
	/// </summary>
	/// <param name="stream">Входной поток данных.</param>
	/// <param name="recognitionThreshold">Порог распознавания.</param>
	/// <returns>Результат распознавания.</returns>
	public BatchRecognitionResult Recognize(Stream stream, int recognitionThreshold = -100)
	{
		// A stream has no name, so the single result is labelled "image-1", the same label the
		// first item of a stream batch gets.
		var result = new[] { DetectPageResult(stream, recognitionThreshold, "image-1") };
		var recognitionResult = new BatchRecognitionResult();
		recognitionResult.columnProvider = Template;
		recognitionResult.SetRecognitions(result);
		return recognitionResult;
	}

	/// <summary>
	/// Осуществляет распознавание набора файлов по указанным путям.
	/// </summary>
	/// <param name="files">Набор файлов.</param>
	/// <param name="recognitionThreshold">Порог распознавания.</param>
	/// <returns>Результат распознавания.</returns>
	public BatchRecognitionResult Recognize(IEnumerable<string> files, int recognitionThreshold = -100)
	{
		var recognitionResult = new BatchRecognitionResult();
		recognitionResult.columnProvider = Template;
		// DetectPageResultBatch is lazy: files are opened and recognized only when SetRecognitions
		// enumerates the sequence, and missing-file warnings are added at that point.
		recognitionResult.SetRecognitions(DetectPageResultBatch(files, recognitionThreshold));
		return recognitionResult;
	}

	private BatchRecognitionResult ProcessFolder(string folder, int recognitionThreshold)
	{
		var folderfinal = folder;
		// Each pattern from TemplateProcessor.FilePatterns is matched on its own, so a file that
		// matches two patterns is listed twice.
		var files = TemplateProcessor.FilePatterns
			.SelectMany(pattern => Directory.EnumerateFiles(folderfinal, pattern));

		// An empty folder raises FileNotFoundException with the folder as the file name instead of
		// returning an empty result.
		if (!files.Any())
		{
			throw new FileNotFoundException("В папке отсутствуют файлы для распознавания.", folder);
		}

		return Recognize(files, recognitionThreshold);
	}

	/// <summary>
	/// Missing paths are skipped with a warning instead of throwing, unlike the single-file
	/// overload.
	/// </summary>
	private IEnumerable<RecognitionResult> DetectPageResultBatch(IEnumerable<string> paths, int recognitionThreshold)
	{
		foreach (var path in paths)
		{
			var fileInfo = new FileInfo(path);
			if (!fileInfo.Exists)
			{
				_warnings.Add("Отсутствует файл '" + path + "'");
				continue;
			}

			using var fileStream = File.OpenRead(path);
			yield return DetectPageResult(fileStream, recognitionThreshold, fileInfo.Name);
		}
	}

	private IEnumerable<RecognitionResult> DetectPageResultBatch(IEnumerable<Stream> streams, int recognitionThreshold)
	{
		// Labels are numbered from 1 in enumeration order: image-1, image-2, and so on.
		var counter = 0;
		foreach (var stream in streams)
		{
			var tempFileName = $"image-{++counter}";
			yield return DetectPageResult(stream, recognitionThreshold, tempFileName);
		}
	}

	/// <summary>
	/// Each page gets its own recognizer, so engine state does not carry over between pages;
	/// ApplyLightShadeProcessing is read at the moment of the call.
	/// </summary>
	private RecognitionResult DetectPageResult(Stream inputStream, int recognitionThreshold, string fileName)
	{
		Stream newCopy = null;

		// Движок OMR-распознавания предполагает, что для него предоставлен поток, позволяющий
		// отмерять его на нужное ему количество байт для успешного получения скана,
		// поэтому, если поток не поддерживает перемещение, мы из него копируем в MemoryStream
		if (!inputStream.CanSeek)
		{
			newCopy = new MemoryStream();
			inputStream.CopyTo(newCopy);
			// Rewinds the copy so the engine reads it from the first byte.
			newCopy.Seek(0, SeekOrigin.Begin);
		}
		else
		{
			// A seekable stream is passed as is; its current position is not reset here.
			newCopy = inputStream;
		}

		var activeEngine = new OmrRecognizer();
		activeEngine.SetPoolFactory(_poolFactory);
		activeEngine.SetBufferMode(ApplyLightShadeProcessing);
		activeEngine.LoadDocument(newCopy, fileName);
		activeEngine.Configure(Template, _plugins);
		activeEngine.SetPluginContents(_plugins);

		return activeEngine.Recognize(recognitionThreshold);
	}
}
