    /// <summary>
    /// Reads a handle value from a binary buffer.
    /// </summary>
    internal sealed class HandleRecord : BinaryBufferReader
    {
        private uint handleValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="HandleRecord"/> class.
        /// </summary>
        public HandleRecord(byte[] data)
            : base(data)
        {
            // Marks this reader as a handle parameter.
            this.SetOwner(ParameterKind.Handle);
        }

        /// <summary>
        /// Gets the handle value.
        /// </summary>
        public uint GetHandleValue()
        {
            return this.handleValue;
        }

        /// <summary>
        /// Sets the handle value.
        /// </summary>
        public void SetHandleValue(uint value)
        {
            this.handleValue = value;
        }

        /// <inheritdoc/>
        public override void ResetState()
        {
            // Resetting reads the next unsigned 32-bit value from the buffer and stores it as the
            // handle.
            this.SetHandleValue(this.ReadUInt32());
        }
    }
