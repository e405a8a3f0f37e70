using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Aspose.OMR.Model
{
    /// <summary>
    /// Class used as clas for recognition result.
    /// </summary>
    public class RecognitionResult
    {
        private string _imagePath;
        private string _templateName;
        private List<IOmrElement> _omrElements;
        private List<Bitmap> _images;

        private string _pageName = string.Empty;


        /// <summary>
        /// Initializes new instance of the RecognitionResult class.
        /// </summary>
        internal RecognitionResult()
        {
            OmrElements = new List<IOmrElement>();
        }

        /// <summary>
        /// Gets or sets name of questionnaire's page.
        ///
        /// </summary>
        /// <value>
        /// Name of questionnaire's page.
        /// </value>
        public string PageName
        {
            get { return _pageName; }
            set { _pageName = value; }
        }

        /// <summary>
        /// Gets or sets path of original image.
        /// </summary>
        /// <value>
        /// Original image path.
        /// </value>
        public string ImagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }

        /// <summary>
        /// Gets or sets path name used template.
        /// </summary>
        /// <value>
        /// Template name.
        /// </value>
        public string TemplateName
        {
            get { return _templateName; }
            set { _templateName = value; }
        }

        /// <summary>
        /// Gets or sets list of recognized elements.
        /// </summary>
        /// <value>
        /// List of recodnized elements.
        /// </value>
        public List<IOmrElement> OmrElements
        {
            get { return _omrElements; }
            set { _omrElements = value; }
        }


        /// <summary>
        /// Gets or sets list of images used for recognition.
        /// </summary>
        /// <value>
        /// List of Bitmaps.
        /// </value>
        public List<Bitmap> Images
        {
            get { return _images; }
            set { _images = value; }
        }

        /// <summary>
        /// Returns result od recognition in CSV format.
        /// </summary>
        /// <param name="encoding">Encoding of output file.</param>
        /// <returns>Csv data stream</returns>
        public MemoryStream GetCsvAsStream(Encoding encoding)
        {
            var data = GetCsv(encoding);
            return new MemoryStream(data);
        }

        /// <summary>
        /// Returns result od recognition in CSV format.
        /// </summary>
        /// <param name="encoding">Encoding of output file.</param>
        /// <returns>Csv data</returns>
        public byte[] GetCsv(Encoding encoding)
        {
            string textCsv = GetCsv();
            return encoding.GetBytes(textCsv);
        }

        /// <summary>
        /// Returns result od recognition in CSV format.
        /// </summary>
        /// <returns>Csv text.</returns>
        public string GetCsv()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The delimiter follows the current culture's list separator, so the same result can
            // give different CSV on different machines.
            string delimiter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // The page name is written only when set, followed by a blank line before the header.
            if (this.PageName != string.Empty)
            {
                stringBuilder.AppendLine(PageName + "\r\n");
            }
            
            stringBuilder.Append("element_name");
            stringBuilder.Append(delimiter);
            stringBuilder.Append("value");
            stringBuilder.Append(delimiter);

            // The header line ends only when elements follow; with no elements the output is the
            // header alone.
            if (this.OmrElements.Count > 0)
            {
                stringBuilder.AppendLine();
            }

            for (int i = 0; i < OmrElements.Count; i++)
            {
                var csvLine = OmrElements[i].GetCsv();
                // Blank element lines are skipped; the last element is written without a trailing
                // line break.
                if (!string.IsNullOrWhiteSpace(csvLine))
                {
                    if (i == OmrElements.Count - 1)
                    {
                        stringBuilder.Append(csvLine);
                    }
                    else
                    {
                        stringBuilder.AppendLine(csvLine);
                    }
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns result od recognition in JSON format.
        /// </summary>
        /// <param name="encoding">Encoding of output file.</param>
        /// <returns>JSON data stream.</returns>
        public MemoryStream GetJsonAsStream(Encoding encoding)
        {
            var jsonData = this.GetJson(encoding);
            return new MemoryStream(jsonData);
        }

        /// <summary>
        /// Returns result of recognition in JSON format.
        /// </summary>
        /// <param name="encoding">Encoding of output file.</param>
        /// <returns>JSON data.</returns>
        public byte[] GetJson(Encoding encoding)
        {
            var jsonText = this.GetJson();
            return encoding.GetBytes(jsonText);
        }

        /// <summary>
        /// Returns result od recognition in JSON format.
        /// </summary>
        /// <returns>JSON text.</returns>
        public string GetJson()
        {
            var container = this.CreateContainer();
            string json = ResultsSerializer.ToJsonContract(container);
            return json;
        }

        /// <summary>
        /// Returns result od recognition in Xml format.
        /// </summary>
        /// <param name="encoding">Encoding of output file.</param>
        /// <returns>Xml data.</returns>
        public byte[] GetXml(Encoding encoding)
        {
            return encoding.GetBytes(GetXml());
        }

        /// <summary>
        /// Returns result od recognition in Xml format.
        /// </summary>
        /// <param name="encoding">Encoding of output file.</param>
        /// <returns>Xml data stream.</returns>
        public MemoryStream GetXmlAsStream(Encoding encoding)
        {
            var xmlData = this.GetXml(encoding);
            return new MemoryStream(xmlData);
        }

        /// <summary>
        /// Returns result of recognition in XML format.
        /// </summary>
        /// <returns>XML text.</returns>
        
        public string GetXml()
        {
            ResultsContainer container = this.CreateContainer();

            string xml = ResultsSerializer.ToXmlContract(container);
            return xml;
        }

        /// <summary>
        /// Builds one result item per element, in element order, from its question name and answer.
        /// </summary>
        private ResultsContainer CreateContainer()
        {
            ResultsContainer container = new ResultsContainer();
            List<ResultItem> recognitionResults = new List<ResultItem>();
            for (int i = 0; i < OmrElements.Count; i++)
            {
                ResultItem resultItem = new ResultItem(OmrElements[i].QuestionName, OmrElements[i].GetAnswer());
                recognitionResults.Add(resultItem);
            }

            container.RecognitionResults = recognitionResults;
            return container;
        }

        /// <summary>
        /// Appends elements and images only when this result's own lists exist; name fields are
        /// taken from the other result only while this one's are null.
        /// </summary>
        internal void MergeFrom(RecognitionResult result)
        {
            // The other result's lists must not be null when this result's lists exist.
            OmrElements?.AddRange(result.OmrElements);
            Images?.AddRange(result.Images);
            TemplateName = TemplateName ?? result.TemplateName;
            PageName = PageName ?? result.PageName;
        }

        internal void MergeFrom(IEnumerable<RecognitionResult> results)
        {
            foreach (RecognitionResult result in results)
            {
                MergeFrom(result);
            }
        }
    }
}
