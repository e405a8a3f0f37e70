using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
    /// <summary>
    /// Represents author face.
    /// </summary>
    [ComVisible(false)]
    public struct U3dAuthorFace
    {
        /// <summary>
        /// First index.
        /// </summary>
        public uint FirstIndex;

        /// <summary>
        /// Second index.
        /// </summary>
        public uint SecondIndex;

        /// <summary>
        /// Third index.
        /// </summary>
        public uint ThirdIndex;

        /// <summary>
        /// Indexer.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public uint this[int index]
        {
            // Delegates to IndexerGet, so index 0, 1 and 2 map to FirstIndex, SecondIndex and
            // ThirdIndex.
            get
            {
                return IndexerGet(index);
            }
            set
            {
                IndexerSet(index, value);
            }
        }

        /// <summary>
        /// Indexer getter.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public uint IndexerGet(int index)
        {
            // Any index outside 0 to 2 reads as 0 instead of throwing, so a bad index cannot be
            // told apart from a real index of 0.
            uint result = 0;
            switch (index)
            {
                case 0:
                    result = FirstIndex;
                    break;
                case 1:
                    result = SecondIndex;
                    break;
                case 2:
                    result = ThirdIndex;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Indexer setter.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void IndexerSet(int index, uint value)
        {
            // Writes with an index outside 0 to 2 are silently dropped. Because this is a struct,
            // a write through a copy (e.g. an array element fetched into a local) leaves the
            // original unchanged.
            switch (index)
            {
                case 0:
                    FirstIndex = value;
                    break;
                case 1:
                    SecondIndex = value;
                    break;
                case 2:
                    ThirdIndex = value;
                    break;
            }
        }
    }
}
