/*
 * Carries the state of one render: the X and Y scale factors, the target stream, two writers
 * sharing one BinaryWriter over that stream, two EMF+ record writers that receive this context,
 * and a log sink. The writers and the sink are all fixed at construction.
 */
using System.IO;

namespace ZenbeMex
{
    internal sealed class RenderContext4
    {
        private readonly float scaleX;

        private readonly float scaleY;

        private readonly ILogSink logSink;

        private readonly Stream output;

        private readonly EmfWriter intWriter;

        private readonly BinaryRecordWriter floatWriter;

        private readonly EmfPlusRecordWriter2 objectWriter;

        private readonly EmfPlusRecordWriter resourceWriter;

        public RenderContext4(Stream stream, float scaleX, float scaleY, ILogSink sink)
        {
            this.scaleX = scaleX;
            this.scaleY = scaleY;
            output = stream;
            // Both writers wrap this one BinaryWriter, so their output lands on the stream in the
            // order the calls are made.
            BinaryWriter writer = new BinaryWriter(stream);
            intWriter = new EmfWriter(writer);
            floatWriter = new BinaryRecordWriter(writer);
            // The record writers receive this context before logSink is assigned at the end of the
            // constructor.
            objectWriter = new EmfPlusRecordWriter2(this);
            resourceWriter = new EmfPlusRecordWriter(this);
            ILogSink selectedSink;
            if (sink != null)
            {
                selectedSink = sink;
            }
            else
            {
                // A null sink falls back to lbx.cods.
                ILogSink defaultSink = lbx.cods;
                selectedSink = defaultSink;
            }

            logSink = selectedSink;
        }

        public void WriteEntry(LogLevel level, string message)
        {
            // Every entry is logged under LogCategory.Word.
            logSink.Emit(level, LogCategory.Word, message);
        }

        public float GetScaleX()
        {
            return scaleX;
        }

        public float GetScaleY()
        {
            return scaleY;
        }

        public EmfWriter GetIntWriter()
        {
            return intWriter;
        }

        public BinaryRecordWriter GetFloatWriter()
        {
            return floatWriter;
        }

        public EmfPlusRecordWriter2 GetObjectWriter()
        {
            return objectWriter;
        }

        public EmfPlusRecordWriter GetResourceWriter()
        {
            return resourceWriter;
        }

        public Stream GetOutput()
        {
            return output;
        }

        /// <summary>
        /// Returns the log sink chosen in the constructor.
        /// </summary>
        public ILogSink GetColorScheme()
        {
            return logSink;
        }
    }
}
