/*
 * A value type holding, for one position, a list of line indices, a list of end-position indices
 * and a line count. Each list is created on its first read.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.U3d.Elements
{
    public struct U3dPositionConnectivity
    {
        private List<uint> lineIndex;

        public List<uint> LineIndex
        {
            get
            {
                // A default struct has null fields. A list created here is stored only in the
                // struct copy being read.
                if (this.lineIndex == null)
                {
                    this.lineIndex = new List<uint>();
                }
                return this.lineIndex;
            }
            set => this.lineIndex = value;
        }

        private List<uint> endPosIndex;

        public List<uint> EndPosIndex
        {
            get
            {
                if (this.endPosIndex == null)
                {
                    this.endPosIndex = new List<uint>();
                }
                return this.endPosIndex;
            }
            set => this.endPosIndex = value;
        }

        /// <summary>
        /// The list properties never update this count.
        /// </summary>
        public uint LineCount;
    }
}
