/*
 * Converts a document stream to readable text. The parser writes into a buffered writer backed by
 * a memory stream, and that memory stream is rewound and returned inside a StreamReader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal static partial class StreamBuffer
{
    public static TextReader ReadAsText(Stream a)
    {
        Stream memoryStream = new MemoryStream();
        using (StreamBuffer.BufferedWriter writer = new StreamBuffer.BufferedWriter(new NonClosingStream(memoryStream, true))) {
            // The source is rewound first, so the caller's position is ignored, and a stream that
            // cannot seek throws NotSupportedException here.
            a.Position = 0L;
            Stream stream = a;
            DocumentParser.Parse(stream, (ElementCollection2)writer);
        }
        // The writer's using block has already ended, and the memory stream is rewound so reading
        // starts at its first byte.
        memoryStream.Position = 0L;
        return new StreamReader(memoryStream);
    }

    private sealed partial class BufferedWriter : ElementCollection2, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Stack<int> levels;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StreamWriter writer;

        public BufferedWriter(Stream a)
        {
            this.writer = new StreamWriter(a);
            this.levels = new Stack<int>();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }
    }
}
