/*
 * Holds a batch of recognition results and writes them out as CSV, JSON or XML. The results arrive
 * through SetRecognitions and are read back through GetRecognitions. Each save method walks that
 * sequence once per call. The internal column provider must be assigned before any save method
 * runs, because every stream overload first reads its headers. The path overloads create or
 * overwrite the file and delegate to the stream overloads. Disposing the StreamWriter there also
 * closes the stream that was passed in.
 */
namespace Aspose.OMR.BatchProcessings
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Security;
    using System.Xml;
    using Aspose.OMR.Exceptions;
    using Aspose.OMR.Model;

    using Newtonsoft.Json;

    /// <summary>
    /// Класс, содержащий данные об обработке нескольких документов-тестов
    /// </summary>
    public class BatchRecognitionResult
    {
        /// <summary>
        /// Kept as a plain IEnumerable, so a deferred sequence is re-enumerated by every save call
        /// rather than cached.
        /// </summary>
        private IEnumerable<RecognitionResult> _results;

        #region Internal

        /// <summary>
        /// Supplies the header names that fix the CSV column order; it is left null by this class
        /// and must be set by the caller before saving.
        /// </summary>
        internal ColumnProvider columnProvider;

        internal IEnumerable<RecognitionResult> GetRecognitions()
        {
            return _results;
        }

        internal void SetRecognitions(IEnumerable<RecognitionResult> results)
        {
            _results = results;
        }

        #endregion

        /// <summary>
        /// Сохраняет результаты рапознавания в формат CSV
        /// </summary>
        /// <param name="path">Путь к сохраняемому файлу</param>
        public void SaveAsCsv(string path)
        {
            using (var stream = File.Create(path))
            {
                SaveAsCsv(stream);
            }
        }

        /// <summary>
        /// Сохраняет результаты рапознавания в формат CSV
        /// </summary>
        /// <param name="writeable">Поток для сохраняемых результатов</param>
        public void SaveAsCsv(Stream writeable)
        {
            var header = this.columnProvider.GetHeaders();

            using (StreamWriter stream = new StreamWriter(writeable))
            {
                // The current culture's list separator is used, so the delimiter changes with the
                // machine's locale, for example "," under en-US and ";" under many European
                // cultures.
                var head = string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, header); 
                stream.WriteLine(head);

                foreach (var result in GetRecognitions())
                {
                    // One slot per header; answers are placed by header index, so a question
                    // absent from this result stays null and becomes an empty field, e.g. headers
                    // [Q1,Q2,Q3] with only Q2="B" yields ",B,".
                    var values = new string[header.Length];
                    foreach (var omr in result.OmrElements)
                    {
                        var index = Array.IndexOf(header, omr.QuestionName);
                        // A question name that is not among the headers aborts the whole save with
                        // an exception.
                        if (index < 0)
                        {
                            throw new InvalidConfigurationException($"Layout does not contain specified value {omr.QuestionName}, check params.domr file");
                        }
                        // Values holding the separator, quotes or line breaks are quoted.
                        values[index] = EscapeCsv(omr.GetAnswer(), CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }

                    var line = string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, values);
                    stream.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Null passes through unchanged so that string.Join writes an empty field.
        /// </summary>
        private static string EscapeCsv(string value, string separator)
        {
            if (value == null)
            {
                return null;
            }

            // Quoting doubles inner quotes, e.g. with separator "," the value say "hi", ok becomes
            // "say ""hi"", ok".
            if (value.Contains(separator) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0)
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }

            return value;
        }


        /// <summary>
        /// Сохраняет результаты рапознавания в формат JSON
        /// </summary>
        /// <param name="path">Путь к сохраняемому файлу</param>
        public void SaveAsJson(string path)
        {
            using (var stream = File.Create(path))
            {
                SaveAsJson(stream);
            }
        }

        /// <summary>
        /// Сохраняет результаты рапознавания в формат JSON
        /// </summary>
        /// <param name="writeable">Поток для сохраняемых результатов</param>
        public void SaveAsJson(Stream writeable)
        {
            var header = this.columnProvider.GetHeaders();

            using (StreamWriter stream1 = new StreamWriter(writeable))
            using (JsonTextWriter writer = new JsonTextWriter(stream1))
            {
                writer.WriteStartArray();

                foreach (var result in GetRecognitions())
                {
                    // Properties follow the order of OmrElements, not the header order used by
                    // CSV.
                    writer.WriteStartObject();
                    foreach (var omr in result.OmrElements)
                    {
                        writer.WritePropertyName(omr.QuestionName);
                        writer.WriteValue(omr.GetAnswer());
                    }
                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
                writer.Flush();
            }
        }

        /// <summary>
        /// Сохраняет результаты рапознавания в формат XML
        /// </summary>
        /// <param name="path">Путь к сохраняемому файлу</param>
        public void SaveAsXml(string path)
        {
            using (var stream = File.Create(path))
            {
                SaveAsXml(stream);
            }
        }

        /// <summary>
        /// Сохраняет результаты рапознавания в формат XML
        /// </summary>
        /// <param name="writeable">Поток для сохраняемых результатов</param>
        public void SaveAsXml(Stream writeable)
        {
            var header = this.columnProvider.GetHeaders();

            using (StreamWriter stream = new StreamWriter(writeable))
            {
                // The root element is written by hand with no XML declaration.
                stream.WriteLine("<omrdocument>");

                foreach (var result in GetRecognitions())
                {
                    stream.WriteLine("\t<data>");
                    foreach (var omr in result.OmrElements)
                    {
                        var value = omr.GetAnswer();
                        // EncodeName escapes characters that are not allowed in tag names, e.g.
                        // "Question 1" becomes "Question_x0020_1".
                        var name = XmlConvert.EncodeName(omr.QuestionName);

                        // Whitespace-only answers produce an empty element, so the whitespace
                        // itself is dropped.
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            // Question names are encoded as valid tag names and answers are escaped.
                            stream.WriteLine($"\t\t<{name}></{name}>");
                        }
                        else
                        {
                            // SecurityElement.Escape replaces <, >, &, " and ' with entities so
                            // answer text cannot break the markup.
                            stream.WriteLine($"\t\t<{name}>{SecurityElement.Escape(value)}</{name}>");
                        }

                    }
                    stream.WriteLine("\t</data>");
                }

                stream.WriteLine("</omrdocument>");
            }
        }
    }
}
