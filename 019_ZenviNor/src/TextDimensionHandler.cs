/// <summary>
/// Extends the ellipse handler so that text is read and written as plain strings. Reading clears
/// the buffer before the base body is read. Writing starts a new buffer, runs the base write and
/// then commits the buffer.
/// </summary>
internal sealed class TextDimensionHandler : EllipseEntity
    {
        public override void ReadBody()
        {
            ClearBuffer();
            base.ReadBody();
        }

        public override void Process(BitWriter5 writer)
        {
            StartNewBuffer();
            base.Process(writer);
            CommitBuffer();
        }

        internal override string ReadText()
        {
            return ReadString();
        }

        internal override void WriteText(string value)
        {
            WriteString(value);
        }

        protected override void ReadTail()
        {
            // The owner handle is sought first so that the base tail read starts from it.
            SeekToOwnerHandle();
            base.ReadTail();
        }

        protected override void WriteFields(BitWriter5 writer)
        {
            ResetHandleBase();
            base.WriteFields(writer);
        }
    }
