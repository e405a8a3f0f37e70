namespace Aspose.OMR.BatchProcessings
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Aspose.OMR.Api;
    using Aspose.OMR.Api.Plugins;
    using Aspose.OMR.Generation.Config;

    using StreamReader = System.IO.StreamReader;
    using System.Text.RegularExpressions;
    using Aspose.OMR.Generation;
    using Aspose.OMR.Buffers;

    /// <summary>
    /// Класс для генерации документов-бланков ответов
    /// </summary>
    public class BatchOmrEngine
    {
        private OmrEngine _omr;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="factory">Пулл переиспользуемых графических объектов</param>
        public BatchOmrEngine(PoolFactory factory = null)
        {
            // The factory may be null; it is handed to the engine as given.
            Omr = new OmrEngine(factory);
        }

        private OmrEngine Omr { get => _omr; set => _omr = value; }

        /// <summary>
        /// Метод для подключения плагинов для генерации
        /// </summary>
        /// <param name="plugin">Плагин</param>
        public void AddPlugin(IPlugin plugin)
        {
            // Plugins register with the shared engine, so they must be added before generating or
            // creating processors to take effect.
            plugin.Register(Omr);
        }

        /// <summary>
        /// Метод для создания обработчика шаблонов для params.domr файла
        /// </summary>
        /// <param name="domrPath">Путь к файлу params.domr генератора</param>
        public BatchTemplateProcessor GetTemplateProcessor(string domrPath)
        {
            return new BatchTemplateProcessor(domrPath, Omr.poolFactory, Omr.PluginContent);
        }

        /// <summary>
        /// Метод для создания обработчика шаблонов для params.domr файла в потоке
        /// </summary>
        /// <param name="domrFile">Поток к файлу params.domr генератора</param>
        public BatchTemplateProcessor GetTemplateProcessor(Stream domrFile)
        {
            return new BatchTemplateProcessor(domrFile, Omr.poolFactory, Omr.PluginContent);
        }

        /// <summary>
        /// Создает документы-бланки для переданных данных и layout
        /// </summary>
        /// <param name="dataSet">Данные</param>
        /// <param name="layoutStream">Поток к layout сгенерированному ранее</param>
        /// <param name="settings">Настройки для генерации layout</param>
        /// <param name="collection">Дополнительные ресурсы для использования при генерации бланков</param>
        public BatchGenerationResult Generate(DataSet dataSet, Stream layoutStream, GlobalPageSettings settings = null, ImageCollection collection = null)
        {
            string layout = null;
            // The reader disposes the caller's stream after reading.
            using (StreamReader reader = new StreamReader(layoutStream))
            {
                layout = reader.ReadToEnd();
            }
            var batchResult = new BatchGenerationResult();

            // No form is generated here; the iterator runs when the result is enumerated, so
            // dataset changes before saving are seen.
            var result = GetIterator(dataSet, layout, batchResult, settings, collection);
            

            batchResult.SetGenerations(result);

            return batchResult;
        }

        /// <summary>
        /// Создает документы-бланки для переданных данных и layout
        /// </summary>
        /// <param name="dataSet">Данные</param>
        /// <param name="layoutPath">Путь к layout сгенерированному ранее</param>
        /// <param name="settings">Настройки для генерации layout</param>
        /// <param name="collection">Дополнительные ресурсы для использования при генерации бланков</param>
        public BatchGenerationResult Generate(DataSet dataSet, string layoutPath, GlobalPageSettings settings = null, ImageCollection collection = null)
        {
            if (!File.Exists(layoutPath))
            {
                throw new FileNotFoundException("Layout file not found", layoutPath);
            }

            var batchResult = new BatchGenerationResult();

            string layout = null;
            using (var stream = File.OpenRead(layoutPath))
            using (StreamReader reader = new StreamReader(stream))
            {
                layout = reader.ReadToEnd();
            }

            var result = GetIterator(dataSet, layout, batchResult, settings, collection);
            

            batchResult.SetGenerations(result);

            return batchResult;
        }

        /// <summary>
        /// Создает документы-бланки для переданных данных и layout
        /// </summary>
        /// <param name="dataSet">Данные</param>
        /// <param name="layoutLines">Строки из layout сгенерированного ранее</param>
        /// <param name="settings">Настройки для генерации layout</param>
        /// <param name="collection">Дополнительные ресурсы для использования при генерации бланков</param>
        public BatchGenerationResult Generate(DataSet dataSet, string[] layoutLines, GlobalPageSettings settings = null, ImageCollection collection = null)
        {
            var batchResult = new BatchGenerationResult();

            // Lines are rejoined with the platform newline so the text reader can split them again
            // the same way.
            string layout = string.Join(Environment.NewLine, layoutLines);


            var result = GetIterator(dataSet, layout, batchResult, settings, collection);

            batchResult.SetGenerations(result);

            return batchResult;
        }

        /// <summary>
        /// Итератор для генерации документов
        /// </summary>
        /// <param name="dataSet">Данные</param>
        /// <param name="layout">Строки из layout сгенерированного ранее</param>
        /// <param name="batchResult">Результат работы для использования по ходу выполнения</param>
        /// <param name="settings">Настройки для генерации layout</param>
        /// <param name="collection">Дополнительные ресурсы для использования при генерации бланков</param>
        private IEnumerable<GenerationResult> GetIterator(DataSet dataSet, string layout, BatchGenerationResult batchResult, GlobalPageSettings settings, ImageCollection collection)
        {
            // Placeholders are found once in the raw layout and reused for every record.
            var matches = FindPlaceholders(layout);
            
            // Default page settings are created once and shared by all records.
            if (settings == null) settings = new GlobalPageSettings();

            foreach (var record in dataSet.Records)
            {
                // Record Ids name the output images, so an empty Id stops the run when that record
                // is reached, after earlier forms were yielded.
                if (string.IsNullOrWhiteSpace(record.Id))
                {
                    throw new ArgumentException($"Record can not have empty Id!: {record}");
                }

                GenerationResult batchResult2 = GenerateBatchResultInternal(record, matches, batchResult, layout, settings, collection, record.Id);
                // rawTemplate is overwritten with the record Id, which the save methods use as the
                // file name.
                batchResult2.rawTemplate = record.Id;
                yield return batchResult2;
            }
        }

        private GenerationResult GenerateBatchResultInternal(DataRecord dataRecord, MatchCollection matches, BatchGenerationResult batchResult, string layout, GlobalPageSettings settings, ImageCollection collection, string imageName)
        {
            TemplateConfig cfg;
            
            // Each record works on its own copy of the layout text, since strings are immutable
            // and only the local parameter is reassigned.
            foreach (Match match in matches)
            {
                string value = string.Empty;
                // A placeholder with no field in the record becomes empty text. For "{Name}" with
                // Name = "Ann", "{Name}" becomes "Ann"; without that field it becomes "".
                if (dataRecord.Fields.ContainsKey(match.Groups["Text"].Value))
                    value = dataRecord.Fields[match.Groups["Text"].Value];
                layout = layout.Replace(match.ToString(), value);
            }


            GenerationResult batchResult3 = new GenerationResult();
            // JSON parsing is tried first; only on failure is the layout read as text lines.
            if (Omr.TryParseJsonTemplate(layout, ref batchResult3, out cfg))
            {
                return Omr.GenerateInternal(cfg, settings, batchResult3, collection, imageName);
            }

            GenerationResult result = new GenerationResult();
            TemplateParser breeder = Omr.CreateTxtReaderSet(result);

            string[] lines = Regex.Split(layout, Environment.NewLine);
            cfg = breeder.ParseTemplate(lines);

            return Omr.GenerateInternal(cfg, settings, result, collection, imageName);
        }

        internal static MatchCollection FindPlaceholders(string layout)
        {
            // The lazy match stops at the first closing brace, so "{a}{b}" yields two placeholders
            // and braces cannot be nested.
            return Regex.Matches(layout, @"(?<Parameter>\{(?<Text>.*?)\})", RegexOptions.Multiline);
        }
    }
}
