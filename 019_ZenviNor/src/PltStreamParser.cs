/*
 * Splits a plot byte stream into command chunks, one command per ReadCommands call. A
 * ContentMatcher gets the first try; otherwise the extractors are tried in list order, and the
 * first match becomes the head chunk. Some head kinds then start a loop that reads argument chunks
 * with their own extractors until a closing chunk arrives or nothing matches. Streams and readers
 * are wrapped in ByteMatchingReader, SelectContinuations keeps one StreamCommandReader across
 * calls by resetting it, and any exception while reading yields an empty array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed class PltStreamParser : PlotParserBase
{
    /// <summary>
    /// Order sets priority: the first extractor that matches ends the scan, so an earlier one hides
    /// a later one that would match the same bytes. The same instances serve every call.
    /// </summary>
    private readonly List<ExtractorBase> extractors = new List<ExtractorBase>
    {
        new TagNameLookup(), new NumberScanner(), new QuoteChecker(), new SegmentScanner(), new SeparatorScanner(), new ResourceVisitor()
    };

    /// <summary>
    /// Null until SelectContinuations first runs; later calls reset and return this same instance.
    /// </summary>
    private StreamCommandReader commandReader;

    protected override DataChunk3 CreateEndCommand()
    {
        // The end marker is a KindProvider built from -1 and a one-element byte array.
        return new KindProvider(-1L, new byte[1]);
    }

    protected override PltParser.PltPlotProperties ApplyProperties(PltParser.PltPlotProperties pltPlotProperties)
    {
        // Returns a new PlotPropertiesReader that wraps the given properties, not the argument
        // itself.
        return new PlotPropertiesReader(pltPlotProperties);
    }

    /// <summary>
    /// Returns the head chunk followed by its argument chunks. It returns an empty array when the
    /// reader is null, the reader is already flagged, nothing matches, or reading throws.
    /// </summary>
    protected override DataChunk3[] ReadCommands(SeekableStreamBase reader)
    {
        List<DataChunk3> list = new List<DataChunk3>();
        try
        {
            if (reader == null)
            {
                return list.ToArray();
            }

            // A true GetFlag ends reading here and before every later extraction, including inside
            // each argument loop.
            if (reader.GetFlag())
            {
                return list.ToArray();
            }

            // A ContentMatcher hit is the whole result, so the extractor list is not consulted.
            if (new ContentMatcher().__n30739c64ffaf20fea1bebacd(reader, out var content))
            {
                list.Add(content);
                return list.ToArray();
            }

            foreach (ExtractorBase item in extractors)
            {
                if (reader.GetFlag())
                {
                    break;
                }

                // A failed extractor just hands over to the next one in the list.
                if (!item.__n30739c64ffaf20fea1bebacd(reader, out var extracted))
                {
                    continue;
                }

                list.Add(extracted);
                // A SampleReader chunk takes no arguments and is returned alone.
                if (extracted is SampleReader)
                {
                    return list.ToArray();
                }

                // Text chunks accumulate until a quote chunk closes the run, and that quote is
                // kept. If neither matches, the run ends unclosed and what was read is returned.
                if (extracted is DefaultCategoryProvider)
                {
                    var stringParser = new StringParser();
                    var quoteChecker = new QuoteChecker();
                    while (!reader.GetFlag())
                    {
                        if (stringParser.__n30739c64ffaf20fea1bebacd(reader, out var text))
                        {
                            list.Add(text);
                            continue;
                        }

                        if (quoteChecker.__n30739c64ffaf20fea1bebacd(reader, out var quote))
                        {
                            list.Add(quote);
                            break;
                        }

                        break;
                    }

                    return list.ToArray();
                }

                // The block's operation code picks the argument extractors. Codes without a case
                // return only the head chunk.
                if (extracted is ContextBlock block)
                {
                    switch (block.GetContext())
                    {
                        // Labels repeat until the ContentMatcher yields a terminator, which is
                        // kept and ends the loop.
                        case OperationCode.Lb:
                            {
                                var controlCodeFilter = new PltControlCodeFilter();
                                var contentMatcher = new ContentMatcher();
                                while (!reader.GetFlag())
                                {
                                    if (controlCodeFilter.__n30739c64ffaf20fea1bebacd(reader, out var label))
                                    {
                                        list.Add(label);
                                        continue;
                                    }

                                    if (contentMatcher.__n30739c64ffaf20fea1bebacd(reader, out var terminator))
                                    {
                                        list.Add(terminator);
                                        break;
                                    }

                                    break;
                                }

                                return list.ToArray();
                            }
                        // Tags and encoded bytes may interleave in any order. No chunk closes this
                        // loop, so it stops only when neither matches or the flag is set.
                        case OperationCode.Pe:
                            {
                                var tagReader = new TagReader();
                                var classifierResolver = new ByteClassifierResolver();
                                while (!reader.GetFlag())
                                {
                                    if (tagReader.__n30739c64ffaf20fea1bebacd(reader, out var tag))
                                    {
                                        list.Add(tag);
                                        continue;
                                    }

                                    if (classifierResolver.__n30739c64ffaf20fea1bebacd(reader, out var encoded))
                                    {
                                        list.Add(encoded);
                                        continue;
                                    }

                                    break;
                                }

                                return list.ToArray();
                            }
                        // Symbols repeat until the escape filter fails.
                        case OperationCode.Sm:
                            {
                                var escapeFilter = new EscapeByteFilter();
                                while (!reader.GetFlag())
                                {
                                    if (!escapeFilter.__n30739c64ffaf20fea1bebacd(reader, out var symbol))
                                    {
                                        break;
                                    }

                                    list.Add(symbol);
                                }

                                return list.ToArray();
                            }
                        // Numbers repeat, then one binary object closes the command. For example,
                        // three numbers followed by a binary object give the head plus four
                        // chunks.
                        case OperationCode.EnterCommand:
                            {
                                var numberScanner = new NumberScanner();
                                var objectFactory = new BinaryObjectFactory();
                                while (!reader.GetFlag())
                                {
                                    if (numberScanner.__n30739c64ffaf20fea1bebacd(reader, out var number))
                                    {
                                        list.Add(number);
                                        continue;
                                    }

                                    if (objectFactory.__n30739c64ffaf20fea1bebacd(reader, out var binary))
                                    {
                                        list.Add(binary);
                                        break;
                                    }

                                    break;
                                }

                                return list.ToArray();
                            }
                    }
                }

                // Any other successful head, including a context block with an unhandled code, is
                // returned alone.
                return list.ToArray();
            }
        }
        catch (Exception)
        {
            // Discarding partial results means callers never see a half-parsed command. A failure
            // therefore looks the same as no match.
            list.Clear();
        }

        return list.ToArray();
    }

    protected override SeekableStreamBase OpenReader(System.IO.Stream stream)
    {
        return new ByteMatchingReader(stream);
    }

    protected override SeekableStreamBase SwitchReader(SeekableStreamBase reader)
    {
        return new ByteMatchingReader(reader);
    }

    protected override LazyFilterConverter SelectContinuations(IEnumerable<DataChunk3> enumerable)
    {
        // The reader is built lazily on first use. Later calls reset it with the new chunk
        // sequence instead of allocating a new one.
        if (commandReader == null)
        {
            commandReader = new StreamCommandReader(enumerable);
            return commandReader;
        }

        commandReader.Reset(enumerable);
        return commandReader;
    }
}
