namespace Aspose.OMR.BatchProcessings
{
    using System.Collections.Generic;
    using System.IO;
    using Aspose.OMR.Generation;
    using Aspose.OMR.Exceptions;

    /// <summary>
    /// Класс, содержащий все документы-бланки ответов
    /// </summary>
    public class BatchGenerationResult
    {
        /// <summary>
        /// Usually a lazy iterator: forms are generated only while a save method enumerates it, and
        /// enumerating twice generates them twice.
        /// </summary>
        private IEnumerable<GenerationResult> _results;
        /// <summary>
        /// Warnings from each saved generation are appended here and never cleared, so repeated
        /// saves add duplicates.
        /// </summary>
        private List<string> _warnings = new List<string>();

        #region Internal methods

        internal IEnumerable<GenerationResult> GetGenerations()
        {
            return this._results;
        }

        internal void SetGenerations(IEnumerable<GenerationResult> results)
        {
            this._results = results;
        }
        #endregion

        /// <summary>
        /// Наследует данные сопутствующих ошибок документов
        /// </summary>
        public List<string> Warnings { get => _warnings; set => _warnings = value; }

        /// <summary>
        /// Сохраняет сгенерированные бланки в формате png, а конфигурации документа вместе с бланком в формат xml
        /// </summary>
        /// <param name="folderPath">Путь к сохраняемой папке</param>
        /// <param name="domrName">Имя domr файла для бланков</param>
        public void Save(string folderPath, string domrName)
        {
            if (!Directory.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("The folder specified does not exist: " + folderPath);
            }

            // The domr file is written once up front and again at the end; if a generation fails,
            // the early empty file remains.
            var savePath = Path.Combine(folderPath, domrName);

            TemplateConfig2 exporter = new TemplateConfig2();
            exporter.SaveToFile(savePath);


            foreach (var batchResult in GetGenerations())
            {
                if(batchResult.Warnings != null && batchResult.Warnings.Count > 0)
                {
                    Warnings.AddRange(batchResult.Warnings);
                }

                // A failed generation stops the whole save; forms saved before it stay on disk and
                // the final domr file is not written.
                if (batchResult.ErrorCode != eGenerationErrorCodes.None) throw new RuntimeExceptionOMR(batchResult.ErrorMessage);
                {
                    // The record Id stored in rawTemplate is used as the image name, so records
                    // with equal Ids overwrite each other's files.
                    batchResult.SaveImages(folderPath, batchResult.rawTemplate);
                    exporter.SetBarcode(batchResult.rawLayout);
                    exporter.AddBackground(batchResult.rawSource);
                    exporter.AddFromGeneration(batchResult);
                }
            }
           

            exporter.SaveToFile(savePath);
        }


        /// <summary>
        /// Сохраняет сгенерированные бланки в формате pdf, а конфигурации документа вместе с бланком в формат xml
        /// </summary>
        /// <param name="folderPath">Путь к сохраняемой папке</param>
        /// <param name="domrName">Имя domr файла для бланков</param>
        public void SavePdf(string folderPath, string domrName)
        {
            if (!Directory.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("The folder specified does not exist: " + folderPath);
            }

            var savePath = Path.Combine(folderPath, domrName);

            TemplateConfig2 exporter = new TemplateConfig2();
            exporter.SaveToFile(savePath);
           

            foreach (var batchResult in GetGenerations())
            {
                if (batchResult.Warnings != null && batchResult.Warnings.Count > 0)
                {
                    Warnings.AddRange(batchResult.Warnings);
                }

                if (batchResult.ErrorCode != eGenerationErrorCodes.None) throw new RuntimeExceptionOMR(batchResult.ErrorMessage);
                {
                    batchResult.WritePdf(folderPath, batchResult.rawTemplate);
                    exporter.SetBarcode(batchResult.rawLayout);
                    exporter.AddBackground(batchResult.rawSource);
                    exporter.AddFromGeneration(batchResult);
                }
            }

            exporter.SaveToFile(savePath);
        }

        /// <summary>
        /// Сохраняет сгенерированные бланки в формате pdf, а конфигурации документа вместе с бланком в формат xml
        /// </summary>
        /// <param name="folderPath">Путь к сохраняемой папке</param>
        /// <param name="domrName">Имя domr файла для бланков</param>
        public void SaveAsInteractivePdf(string folderPath, string domrName)
        {
            if (!Directory.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("The folder specified does not exist: " + folderPath);
            }

            var savePath = Path.Combine(folderPath, domrName);

            TemplateConfig2 exporter = new TemplateConfig2();
            exporter.SaveToFile(savePath);
            

            foreach (var batchResult in GetGenerations())
            {
                if (batchResult.Warnings != null && batchResult.Warnings.Count > 0)
                {
                    Warnings.AddRange(batchResult.Warnings);
                }

                if (batchResult.ErrorCode != eGenerationErrorCodes.None) throw new RuntimeExceptionOMR(batchResult.ErrorMessage);
                {
                    batchResult.WriteInteractivePdf(folderPath, batchResult.rawTemplate);
                    exporter.SetBarcode(batchResult.rawLayout);
                    exporter.AddBackground(batchResult.rawSource);
                    exporter.AddFromGeneration(batchResult);
                }
            }

            exporter.SaveToFile(savePath);
        }

        /// <summary>
        /// Метод для создания и сохранения layout в файл на диск
        /// </summary>
        public TemplateExporter GetExporter()
        {
            // The exporter gets this result and its lazy generations, so exporting triggers
            // generation again.
            return new TemplateExporter(this, new TemplateConfig2());
        }
    }
}
