namespace Aspose.OMR.Api
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Aspose.OMR.Buffers;

    using Aspose.OMR.Api.Plugins;
    using Aspose.OMR.Exceptions;
    using Aspose.OMR.Model;
	using Aspose.OMR.Recognition.Enums;

	/// <summary>
	/// Class for templates processor
	/// </summary>
	public class TemplateProcessor
	{
        #region Fields
        /// <summary>
        /// Read at each recognition, so changing it between calls affects only later calls.
        /// </summary>
        public bool ApplyLightShadeProcessing;

        private readonly TemplateDocument configLoaderEngine;
        private List<PluginContent> pluginContents;
        private OmrRecognizer recognitionProcessor;
	    private FormValidationLogic formValidationLogic;
        private readonly PoolFactory factory;
        #endregion Fields

        internal TemplateProcessor(string layout, PoolFactory factory, List<PluginContent> pluginContents, FormValidationLogic formValidationLogic)
        {
            // A missing factory is replaced so every recognizer always receives a non-null pool.
            if (factory is null)
            {
                factory = new PoolFactory();
            }

            // The layout is parsed once here; every later recognition reuses this parsed document.
            this.configLoaderEngine = RecognitionMapper.LoadContent(layout, pluginContents);

            this.pluginContents = pluginContents;
            this.formValidationLogic = formValidationLogic;
            this.factory = factory;
        }

        internal static string[] FilePatterns = { "*.jpg", "*.jpeg", "*.png", "*.gif", "*.tif", "*.tiff", "*.bmp" };

        /// <summary>
        /// Recognized graphic file per specified layout
        /// </summary>
        /// <param name="filePath">filePath to file for recognition</param>
        /// <param name="recognitionThreshold">Threshold for recognizing questions (0-100)</param>
        /// <returns>Values of responses in object Output with Results of type ResultObject</returns>
        /// <exception cref="FileNotFoundException">Throws when file does not exist</exception>
        public RecognitionResult Recognize(
            string filePath,
            int recognitionThreshold = -100)
		{
            // Open file
		    using var s = File.OpenRead(filePath);

            // The file name, not the full path, is passed as the image name.
            var imageName = this.GetFileName(filePath);

            return this.RecognizeInternal(s, recognitionThreshold, imageName);
        }

        /// <summary>
        /// Recognized graphic file per specified layout
        /// </summary>
        /// <param name="filePaths">filePaths to files for recognition</param>
        /// <param name="recognitionThreshold">Threshold for recognizing questions (0-100)</param>
        /// <returns>Values of responses in object Output with Results of type ResultObject</returns>
        /// <exception cref="ArgumentNullException">Throws when specified files are null</exception>
        /// <exception cref="FileNotFoundException">Throws when file does not exist</exception>
        public RecognitionResult Recognize(
            string[] filePaths,
            int recognitionThreshold = -100)
        {
            // An empty array returns null, since no result is ever assigned.
            RecognitionResult recognitionResult = null;

            if (filePaths == null)
            {
                throw new ArgumentNullException(nameof(filePaths));
            }

            foreach (var filePath in filePaths)
            {
                var result = Recognize(filePath, recognitionThreshold);
                // The first result becomes the accumulator and later ones are merged into it, so
                // the returned object is the first file's result, changed in place.
                if (recognitionResult == null)
                {
                    recognitionResult = result;
                }
                else
                {
                    recognitionResult.MergeFrom(result);
                }
            }

            return recognitionResult;
        }

        /// <summary>
        /// Recognized graphic file per specified layout
        /// </summary>
        /// <param name="stream">stream containing data of image</param>
        /// <param name="recognitionThreshold">Threshold for recognizing questions (0-100)</param>
        /// <returns>Values of responses in object Output with Results of type ResultObject</returns>
        public RecognitionResult Recognize(
            Stream stream,
            int recognitionThreshold = -100)  
        {
            return this.RecognizeInternal(stream, recognitionThreshold, "image");
        }

        /// <summary>
        /// Recognized graphic file per specified layout
        /// </summary>
        /// <param name="streams">streams containing data of image</param>
        /// <param name="recognitionThreshold">Threshold for recognizing questions (0-100)</param>
        /// <returns>Values of responses in object Output with Results of type ResultObject</returns>
        public RecognitionResult Recognize(
            Stream[] streams,
            int recognitionThreshold = -100)
        {
            // A null array throws NullReferenceException here rather than ArgumentNullException.
            var recognizedResults = new RecognitionResult[streams.Length];
            for (int i = 0; i < streams.Length; i++)
            {
                recognizedResults[i] = this.Recognize(streams[i], recognitionThreshold);
            }

            // Unlike the path overload, results are merged into a fresh object, so an empty array
            // yields an empty result instead of null.
            var recognitionResult = new RecognitionResult();
            recognitionResult.MergeFrom(recognizedResults);

            return recognitionResult;
        }

        /// <summary>
        /// Recognized graphic files from the specified folder per specified layout
        /// </summary>
        /// <param name="folderPath">Path to the folder with images</param>
        /// <param name="recognitionThreshold">Threshold for recognizing questions (0-100)</param>
        /// <returns>Values of responses in object Output with Results of type ResultObject</returns>
        /// <exception cref="ArgumentNullException">Throws when specified folder path is null</exception>
        /// <exception cref="FileNotFoundException">Throws when folder does not exist or there are no files in folder</exception>
        public RecognitionResult[] RecognizeFolder(
            string folderPath,
            int recognitionThreshold = -100) 
        {
            if (folderPath == null)
            {
                throw new ArgumentNullException(nameof(folderPath));
            }

            if (!Directory.Exists(folderPath))
            {
                throw new FileNotFoundException("Folder not found", folderPath);
            }

            // Patterns are searched one by one, so files are grouped by extension in pattern
            // order, not by name. On Windows "*.jpg" can also match longer extensions and "*.tif"
            // also matches ".tiff", so one file may appear twice.
            var files = FilePatterns.SelectMany(_ => Directory.GetFiles(folderPath, _)).ToArray();

            if (files.Length == 0)
            {
                throw new FileNotFoundException("Folder does not contain any any valid image formats", folderPath);
            }

            var results = new RecognitionResult[files.Length];
            for (var i = 0; i < files.Length; i++)
            {
                results[i] = this.Recognize(files[i], recognitionThreshold);
                // The full path is recorded on each result, after recognition, so it overrides
                // nothing set inside.
                results[i].ImagePath = files[i];
            }

            return results;
        }

        /// <summary>
        /// Recalculate answers per specified threshold
        /// </summary>
        /// <param name="result">Object with values of responses which is need to recalculate</param>
        /// <param name="recognitionThreshold">Threshold for recognizing questions (0-100)</param>
        /// <exception cref="ArgumentException">Throws when nothing was recognized before</exception>
        public void Recalculate(
            RecognitionResult result,
            int recognitionThreshold = -100)
		{
		    // Recalculation reuses the recognizer from the most recent Recognize call, so it
		    // applies only to the last image processed.
		    if (this.recognitionProcessor == null)
		    {
		        throw new ArgumentException($"Test not recognized by {nameof(TemplateProcessor)}");
            }

			this.recognitionProcessor.PostProcess(ref result, recognitionThreshold);
		}

        private RecognitionResult RecognizeInternal(Stream stream, int recognitionThreshold, string imageName)
        {
            // A new recognizer is made for every image; the field keeps only the latest so
            // Recalculate can use it.
            this.recognitionProcessor = new OmrRecognizer();
            this.recognitionProcessor.SetPoolFactory(this.factory);
            this.recognitionProcessor.SetBufferMode(this.ApplyLightShadeProcessing);
            // The document is loaded before configuration; configuration is applied to the loaded
            // image.
            this.recognitionProcessor.LoadDocument(stream, imageName);
            this.recognitionProcessor.Configure(this.configLoaderEngine);
            this.recognitionProcessor.SetPluginContents(this.pluginContents);
            this.recognitionProcessor.SetValidationLogic(this.formValidationLogic);

            return this.recognitionProcessor.Recognize(recognitionThreshold);
        }

        private string GetFileName(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            // Dots are replaced with underscores, so "scan.01.png" becomes "scan_01_png".
            return fileName.Replace('.', '_');
        }
    }
}
