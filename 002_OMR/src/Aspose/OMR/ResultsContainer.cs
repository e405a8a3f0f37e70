/*
 * Holds the data-contract shape of recognition output: RecognitionResult builds one ResultItem per
 * element from its question name and answer, gathers them in a ResultsContainer and hands that to
 * ResultsSerializer for JSON or XML text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Aspose.OMR
{
    [DataContract]
    internal sealed class ResultItem
    {
        private string _elementName;
        private string _value;

        public ResultItem(string elementName, string value)
        {
            ElementName = elementName;
            Value = value;
        }

        /// <summary>
        /// The DataMember names fix the serialized names regardless of the property names or their
        /// visibility.
        /// </summary>
        [DataMember(Name = "ElementName")]
        internal string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }

        [DataMember(Name = "Value")]
        internal string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    [DataContract]
    internal sealed class ResultsContainer
    {
        private List<ResultItem> _recognitionResults;

        [DataMember(Name = "RecognitionResults")]
        internal List<ResultItem> RecognitionResults
        {
            get { return _recognitionResults; }
            set { _recognitionResults = value; }
        }
    }
}
