using System.Collections.Generic;

    /// <summary>
    /// A container block whose nested blocks are read, one after another, until the end of its bit
    /// range.
    /// </summary>
    internal sealed class GroupBlock : Box2
    {

        #region Fields

        private List<Box2> boxes;

        private List<Box2> children;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance and reads the nested blocks from the stream
        /// </summary>
        /// <param name="reader">data stream</param>
        /// <param name="length">size of the block</param>
        /// <param name="offset">starting point of the block</param>
        public GroupBlock(BitReader4 reader, ulong length, ulong offset)
            : base(BlockKind.moov, length)
        {
            this.boxes = new List<Box2>();
            // The limit compares a bit position with offset + length·8, so offset has to be in
            // bits and length in bytes.
            while (reader.GetBitPosition() < offset + length * 8)
            {
                // A nested block that reads past the limit is still kept; the loop only checks the
                // limit before each read.
                Box2 block = Box2.Read(reader);
                this.boxes.Add(block);
            }

            // The children get a copy of the list, so replacing the children later leaves boxes
            // unchanged.
            this.SetChildren(new List<Box2>(this.boxes));
        }


        #endregion

        #region Public Methods

        public string Describe5()
        {
            return string.Format(StringTable.GetString(1523032526), this.type);
        }

        public List<Box2> GetChildren()
        {
            return this.children;
        }


        public void SetChildren(List<Box2> resultList)
        {
            this.children = resultList;
        }

        #endregion
    }

