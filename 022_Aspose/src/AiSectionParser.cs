using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// EPS utils.
/// </summary>
internal sealed class AiSectionParser
{
    /// <summary>
    /// Private encoding.
    /// </summary>
    private static readonly Encoding encoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461));

    /// <summary>
    /// Gets an AI Header.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <returns>AI header</returns>
    internal static AiHeader ParseHeader(StreamContainer input)
    {
        // Every parser rewinds to the start, so the sections can be read in any order from one
        // stream.
        input.Position = 0;

        var lineFromStreamByEndMarker = PsdStringReader.ReadDelimited(input, StringTable.DecodeString(2109636302), true);

        // Construct document header
        var header = new AiHeader(lineFromStreamByEndMarker);
        return header;
    }

    /// <summary>
    /// Gets the AI setup section.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <returns>AI Setup section</returns>
    internal static AiSetupSection ParseSetupSection(StreamContainer input)
    {
        input.Position = 0;

        // Read setup section
        string setupText = PsdStringReader.ReadBetween(input, StringTable.DecodeString(2109636322), StringTable.DecodeString(2109636118));
        var setupSection = new AiSetupSection(setupText);
        return setupSection;
    }

    /// <summary>
    /// Gets the AI prolog section.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <returns>AI Setup section</returns>
    internal static AiSetupSection ParseProlog(StreamContainer input)
    {
        input.Position = 0;

        // Read prolog section
        string setupText = PsdStringReader.ReadBetween(input, StringTable.DecodeString(2109636100), StringTable.DecodeString(2109636155));
        var setupSection = new AiSetupSection(setupText);
        return setupSection;
    }

    internal static AiFinalizeSection ParseFinalizeSection(StreamContainer input)
    {
        input.Position = 0;

        // Read finalize section
        string finalizeText = PsdStringReader.ReadBetween(input, StringTable.DecodeString(2109636136), StringTable.DecodeString(2109491964));

        var finalizeSection = new AiFinalizeSection(finalizeText);
        return finalizeSection;
    }

    /// <summary>
    /// Gets the AI data section.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <returns>AI Data section</returns>
    internal static AiDataSection ParseDataSection(StreamContainer input)
    {
        input.Position = 0;

        // Read data section
        string dataText = PsdStringReader.ReadBetween(input, StringTable.DecodeString(2109636155), StringTable.DecodeString(2109636136));

        // If nothing is found between the first pair of markers, the search is repeated from an
        // earlier start marker.
        if (string.IsNullOrEmpty(dataText))
            dataText = PsdStringReader.ReadBetween(input, StringTable.DecodeString(2109636118), StringTable.DecodeString(2109636136));

        StreamContainer dataStream = ToStreamContainer(dataText);
        var dataSection = new AiDataSection(dataStream);
        return dataSection;
    }

    internal static StreamContainer ToStreamContainer(string stringData)
    {
        // Create stream
        var stream = new MemoryStream();
        // The returned container owns the memory stream, which is rewound so readers start at the
        // first byte.
        var dataStream = new StreamContainer(stream, true);
        byte[] bytes = encoding.GetBytes(stringData);

        // Write string into stream
        dataStream.Write(bytes, 0, stringData.Length);

        // reset stream position
        dataStream.Position = 0;

        return dataStream;
    }

    /// <summary>
    /// Converts the AI data section to StreamContainter
    /// </summary>
    /// <param name="dataSection">The AI data section.</param>
    /// <returns>StreamContainter</returns>
    internal static StreamContainer DecodeDataSection(AiDataSection dataSection)
    {
        var dataStream = dataSection.alzx();
        dataStream.Position = 0;
        var joinedDataSection = new StringBuilder();
        string s = string.Empty;
        var markerPair = new Dictionary<string, string>();
        markerPair[StringTable.DecodeString(2109636184)] = StringTable.DecodeString(2109636216);
        markerPair[StringTable.DecodeString(2109635994)] = StringTable.DecodeString(2109635982);
        // Each marker pair is applied to the output of the previous pass, not to the original
        // data.
        foreach (var marker in markerPair)
        {
            // The builder is cleared so each pass joins only its own chunks.
            joinedDataSection.Length = 0; // reset stirng builder to begin joining from begin
            while (true)
            {
                // Text up to the start marker is kept, and text up to the end marker is skipped;
                // the loop ends when no more text is read.
                s = StreamHelper2.ReadUntilDefaultEncoding(dataStream, marker.Key, false);
                if (string.IsNullOrEmpty(s))
                    break;

                joinedDataSection.Append(s);
                StreamHelper2.ReadUntilDefaultEncoding(dataStream, marker.Value, true);
            }

            dataStream = ToStreamContainer(joinedDataSection.ToString());
        }

        // return stream
        return dataStream;
    }
}
