/*
 * Decides whether a stream is delimiter-separated text by checking that one delimiter character
 * appears the same number of times, outside quotes, on every scanned line. DetectDelimiter reads
 * lines and feeds each one to ReadBuffer, which routes characters to SetCsvInfoWhenQuote or
 * SetCsvInfoWhenDelimiter. CleanUp then compares that line's count with the previous one. All scan
 * state lives in a CsvInfo created per call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class CsvMediaTypeDetector : MediaTypeDetector
    {
        private static readonly string[] supportedMediaTypes = new string[]
        {
            MediaTypeNames.Text.Csv,
            MediaTypeNames.Text.TabSeparatedValues
        };

        /// <summary>
        /// Character codes for space, comma, semicolon and tab, the only characters that can become
        /// the delimiter.
        /// </summary>
        private static readonly IList<int> delimiters = new[] { 32, 44, 59, 9 };

        /// <summary>
        /// Null means no limit: maxLinesCount caps how many lines are scanned, and maxLineLength
        /// rejects the stream when a scanned line is longer.
        /// </summary>
        private readonly int? maxLinesCount;
        private readonly int? maxLineLength;

        public CsvMediaTypeDetector(int? maxLinesCount, int? maxLineLength)
        {
            this.maxLinesCount = maxLinesCount;
            this.maxLineLength = maxLineLength;
        }

        protected override string DetectByExt(string ext)
        {
            return ext == ".CSV" ? MediaTypeNames.Text.Csv : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return Array.IndexOf(supportedMediaTypes, mediaType) > -1;
        }

        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            stream.Seek(0, SeekOrigin.Begin);
            int? delimiter = this.DetectDelimiter(stream);
            if (delimiter == null || !delimiters.Contains(delimiter.Value))
            {
                return null;
            }
            // Tab gives GARVIRA. Comma, semicolon and space all give CSV.
            return (delimiter.Value == '\t') ? MediaTypeNames.Text.TabSeparatedValues : MediaTypeNames.Text.Csv;
        }

        /// <summary>
        /// Going by use, Quotes counts lines already scanned, ExpectedCount holds the chosen
        /// delimiter's character code, Ch1 counts it on the current line, Ch2 keeps the count
        /// agreed by earlier lines, and Count tracks the current field's text.
        /// </summary>
        private class CsvInfo
        {
            public CsvInfo()
            {
                IsInsideString = false;
                IsFirstLine = false;
                Count = 0;
                Ch1 = 0;
                Quotes = 0;
            }

            public int Quotes { get; set; }

            public bool IsFirstLine { get; set; }

            public bool IsInsideString { get; set; }

            public int Ch1 { get; set; }

            public int Ch2 { get; set; }

            public int? ExpectedCount { get; set; }

            public int Count { get; set; }

            public void Init()
            {
                Count = 0;
                Ch1 = 0;
            }
        }

        private int? DetectDelimiter(Stream inputStream)
        {
            using (StreamReader reader = new NonFlushingStreamReader(inputStream, true))
            {
                string l = reader.ReadLine();
                CsvInfo ci = new CsvInfo();
                while (l != null)
                {
                    // Quote state is reset per line, so a quoted field spanning a line break is
                    // not followed across it.
                    ci.IsInsideString = false;
                    ci.IsFirstLine = false;
                    // Limits are checked before the line is scanned. A too-long line gives null,
                    // while reaching maxLinesCount returns the delimiter found so far; with a
                    // limit of 10, ten lines are checked and the eleventh ends the scan.
                    if (this.IsTooLongLine(l, ci))
                    {
                        return ci.ExpectedCount;
                    }
                    using (StringReader stringReader = new StringReader(l))
                    {
                        ci.Init();
                        ReadBuffer(stringReader, ci);
                        // For "a,b,c" then "1,2,3", the first comma sets ExpectedCount to 44 and
                        // Ch1 is 2 on both lines, so 44 is returned. Were the second line "1,2",
                        // Ch1 would be 1, CleanUp would clear ExpectedCount and the result would
                        // be null.
                        if (CleanUp(ci))
                        {
                            return ci.ExpectedCount;
                        }
                    }

                    l = reader.ReadLine();
                    ci.Quotes++;
                }
                return ci.ExpectedCount;
            }
        }

        private static void ReadBuffer(StringReader reader, CsvInfo ci)
        {
            int ch;
            while ((ch = reader.Read()) != -1)
            {
                if (ch == '"')
                {
                    SetCsvInfoWhenQuote(reader, ci);
                }
                else
                {
                    SetCsvInfoWhenDelimiter(ch, ci);
                }
            }
        }

        /// <summary>
        /// Characters inside quotes only increase Count. Outside quotes, non-delimiter characters and
        /// other delimiter characters increase Count, except a space at the start of a field.
        /// </summary>
        private static void SetCsvInfoWhenDelimiter(int ch, CsvInfo ci)
        {
            if (ci.IsInsideString || !delimiters.Contains(ch))
            {
                ci.Count++;
                return;
            }
            // The first delimiter outside quotes fixes the delimiter for the whole scan; for "a
            // b,c" it is the space, and the comma then counts as field text.
            if (ci.ExpectedCount == null)
            {
                ci.ExpectedCount = ch;
            }
            if (ci.ExpectedCount == ch)
            {
                ci.Ch1++;
                ci.Count = 0;
                ci.IsFirstLine = !ci.IsFirstLine;
                return;
            }
            if (ch != ' ' || ci.Count > 0)
            {
                ci.IsFirstLine = true;
                ci.Count++;
            }
        }

        private static void SetCsvInfoWhenQuote(StringReader reader, CsvInfo ci)
        {
            if (!ci.IsInsideString)
            {
                // An opening quote counts only at the start of a field; a quote inside unquoted
                // text is ignored.
                if (ci.Count == 0)
                {
                    ci.IsInsideString = true;
                }
            }
            else
            {
                // A doubled quote inside a quoted field is an escaped quote: both characters are
                // consumed and the field stays open.
                if (reader.Peek() == '"')
                {
                    reader.Read();
                    ci.Count++;
                    return;
                }
                ci.IsInsideString = false;
                ci.IsFirstLine = false;
                ci.Count = 0;
            }
        }

        /// <summary>
        /// Returns true to stop the scan; the first line (Quotes 0) is always consistent and only
        /// records its count in Ch2.
        /// </summary>
        private static bool CleanUp(CsvInfo ci)
        {
            bool isConsistent = ci.Quotes == 0 || ci.Ch2 == ci.Ch1;
            if (!isConsistent)
            {
                ci.ExpectedCount = null;
            }
            else
            {
                ci.Ch2 = ci.Ch1;
            }
            return !isConsistent;
        }

        private bool IsTooLongLine(string line, CsvInfo ci)
        {
            bool tooLongLine = maxLineLength == null ? false : line.Length > maxLineLength.Value;
            bool limitExceeded = maxLinesCount != null && ci.Quotes >= maxLinesCount.Value;
            if (tooLongLine)
            {
                ci.ExpectedCount = null;
            }
            return tooLongLine || limitExceeded;
        }
    }
}
