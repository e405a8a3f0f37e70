/*
 * Tries a fixed series of plot parsers on a stream, either to check whether any of them recognizes
 * it or to collect pages of plot objects. Each parser opens a reader over the stream, skips zero
 * bytes, and then reads commands in batches. For each batch, TryGetContinuation takes the first
 * continuation the subclass offers. A continuation can hand control to a next parser, which takes
 * its properties from the current ones and replaces the current reader. A batch with no
 * continuation that holds a terminated command ends the loop for that candidate.
 */
using System.Collections.Generic;
using System.IO;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotPage = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotPage;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;

internal abstract class PlotParserBase {
    protected abstract DataChunk3 CreateEndCommand();
    protected abstract PltPlotProperties ApplyProperties(PltPlotProperties properties);
    protected abstract DataChunk3[] ReadCommands(SeekableStreamBase reader);
    protected abstract SeekableStreamBase OpenReader(Stream stream);
    protected abstract SeekableStreamBase SwitchReader(SeekableStreamBase reader);
    protected abstract LazyFilterConverter SelectContinuations(IEnumerable<DataChunk3> commands);

    /// <summary>
    /// Candidates are tried in this order, and each call creates fresh instances.
    /// </summary>
    protected static List<PlotParserBase> CreateParsers() {
        return new List<PlotParserBase>() { new DefaultPlotComponent(), new PltStreamParser(), new RecordReaderState() };
    }

    internal static bool IsRecognized(Stream stream) {
        return IsRecognized(stream, CreateParsers());
    }

    internal static bool IsRecognized(Stream stream, List<PlotParserBase> parsers) {
        // A null stream is never recognized.
        if (stream == null) {
            return false;
        }
        SeekableStreamBase reader = null;
        foreach (PlotParserBase candidate in parsers) {
            try {
                bool terminated = false;
                PlotParserBase parser = candidate;
                PltPlotProperties properties = parser.ApplyProperties(new PltPlotProperties());
                reader = parser.OpenReader(stream);
                reader.SkipZeroBytes();
                DataChunk3[] commands = parser.ReadCommands(reader);
                // The search fails at once only when two batches in a row both end at position 0.
                // The starting value -1 means the first batch can never match.
                long lastPosition = -1L;
                while (commands != null && commands.Length != 0) {
                    long position = commands[commands.Length - 1].GetPosition();
                    if (lastPosition == 0L && position == lastPosition) {
                        return false;
                    }
                    lastPosition = position;
                    PlotDocument continuation;
                    if (!parser.TryGetContinuation(commands, out continuation)) {
                        // Every command in the batch is checked. A single terminated command is
                        // enough to stop this candidate.
                        foreach (DataChunk3 command in commands) {
                            if (command.IsTerminated()) {
                                terminated = true;
                            }
                        }
                        if (terminated) {
                            break;
                        }
                    } else if (continuation != null && continuation.HasNextParser()) {
                        parser = continuation.GetNextParser();
                        properties = parser.ApplyProperties(properties);
                        reader = parser.SwitchReader(reader);
                    }
                    commands = parser.ReadCommands(reader);
                }
                // The first candidate whose commands run out without a terminated command wins. A
                // terminated candidate falls through to the next one. Exceptions are not caught
                // here, so they end the search, while the finally block still disposes the reader.
                if (!terminated) {
                    return true;
                }
            } finally {
                if (reader != null) {
                    reader.Dispose();
                }
            }
        }
        return false;
    }

    internal static IEnumerable<PltPlotPage> ReadPages(Stream stream) {
        return ReadPages(stream, CreateParsers());
    }

    internal static IEnumerable<PltPlotPage> ReadPages(Stream stream, List<PlotParserBase> parsers) {
        // Both lists persist across candidates, so objects left pending by one candidate can end
        // up on a page together with objects from the next.
        List<PltPlotPage> pages = new List<PltPlotPage>();
        List<PltPlotObject> objects = new List<PltPlotObject>();
        foreach (PlotParserBase candidate in parsers) {
            bool terminated = false;
            PlotParserBase parser = candidate;
            SeekableStreamBase reader = null;
            PltPlotProperties properties = parser.ApplyProperties(new PltPlotProperties());
            try {
                reader = parser.OpenReader(stream);
                reader.SkipZeroBytes();
                DataChunk3[] commands = parser.ReadCommands(reader);
                // When the reader runs dry, one end command from CreateEndCommand is fed once so
                // the current parser can finish. A second empty read then ends the loop.
                bool endAdded = false;
                while (commands != null && commands.Length != 0) {
                    PlotDocument continuation;
                    if (!parser.TryGetContinuation(commands, out continuation)) {
                        foreach (DataChunk3 command in commands) {
                            if (command.IsTerminated()) {
                                terminated = true;
                            }
                        }
                        if (terminated) {
                            break;
                        }
                    } else if (continuation != null) {
                        PltPlotObject plotObject;
                        continuation.ParseObject(ref properties, out plotObject);
                        if (plotObject != null) {
                            objects.Add(plotObject);
                        }
                        // A page closes only when the continuation reports ready and at least one
                        // object is pending, so empty pages are never added.
                        if (continuation.IsReady() && objects.Count > 0) {
                            pages.Add(new PltPlotPage(objects.ToArray()));
                            objects = new List<PltPlotObject>();
                        }
                        if (continuation.HasNextParser()) {
                            parser = continuation.GetNextParser();
                            properties = parser.ApplyProperties(properties);
                            // The new reader is built from the previous one before the previous
                            // one is disposed, so this order must be kept.
                            SeekableStreamBase previous = reader;
                            reader = parser.SwitchReader(previous);
                            previous.Dispose();
                        }
                    }
                    commands = parser.ReadCommands(reader);
                    if ((commands == null || commands.Length == 0) && !endAdded) {
                        commands = new DataChunk3[] { parser.CreateEndCommand() };
                        endAdded = true;
                    }
                }
                // A set flag stops trying more candidates. Otherwise the next candidate runs and
                // adds to the same lists.
                if (reader.GetFlag()) {
                    break;
                }
            } finally {
                if (reader != null) {
                    reader.Dispose();
                }
            }
        }
        // Objects still pending after all candidates form one last page.
        if (objects.Count > 0) {
            pages.Add(new PltPlotPage(objects.ToArray()));
        }
        return pages;
    }

    /// <summary>
    /// Only the first converted continuation counts. If it is null, the method returns false even
    /// when later ones exist.
    /// </summary>
    protected bool TryGetContinuation(IEnumerable<DataChunk3> commands, out PlotDocument continuation) {
        continuation = null;
        IEnumerator<PlotDocument> enumerator = SelectContinuations(commands).Convert().GetEnumerator();
        if (enumerator.MoveNext()) {
            continuation = enumerator.Current;
        }
        return continuation != null;
    }
}
