/*
 * Reads an XML stream lazily and only once, capturing the outer XML of "license" elements and the
 * inner XML of "signature" elements, both stripped by a regex. The captured license text is then
 * handed to the subclass's ParseDocument. Either accessor triggers the parse on first use, and the
 * lock plus _processed make concurrent callers parse only once.
 */
using System;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;

abstract class XmlSectionReader
{
    private readonly Stream _stream;
    private bool _processed;
    private string _data;
    private string _signature;

    /// <summary>
    /// Receives a reader over the captured license text, not the original stream.
    /// </summary>
    protected abstract void ParseDocument(XmlReader reader);

    private readonly object _lock = new object();

    protected XmlSectionReader(Stream stream)
    {
        _stream = stream;
        _processed = false;
    }

    public string GetOuterXml()
    {
        if (!_processed)
        {
            ParseOnce();
        }

        return _data;
    }

    public string GetInnerXml()
    {
        if (!_processed)
        {
            ParseOnce();
        }

        return _signature;
    }

    protected void ParseOnce()
    {
        lock (_lock)
        {
            if (_processed)
            {
                return;
            }

            var reader = XmlReader.Create(_stream);

            while (!reader.EOF)
            {
                // Names are compared lowercased; ReadOuterXml and ReadInnerXml already move the
                // reader past the element, so continue skips reader.Read. A later match overwrites
                // an earlier one.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    var name = reader.LocalName.ToLower();
                    if (name == "license")
                    {
                        _data = CleanXml(reader.ReadOuterXml());
                        continue;
                    }

                    if (name == "signature")
                    {
                        _signature = CleanXml(reader.ReadInnerXml());
                        continue;
                    }
                }

                reader.Read();
            }

            using (TextReader textReader = new StringReader(_data))
            using (var dataReader = XmlReader.Create(textReader))
            {
                ParseDocument(dataReader);
                // Set only after ParseDocument returns, so if it throws, the next accessor call
                // tries again.
                _processed = true;
            }
        }
    }

    private static string CleanXml(string xml)
    {
        var pattern = new Regex(StringResolver.Lookup(-1098449901));
        return pattern.Replace(xml, "");
    }
}
