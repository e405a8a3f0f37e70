using System.Text;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// The class or key name of a descriptor item. A short one is written as a zero length and four bytes, a long one as
    /// its length and bytes; the null one is not written at all.
    /// </summary>
    public class ClassID
    {
        private readonly byte[] bytes;
        private readonly bool isShort;

        public ClassID(string className) : this(className, className.Length == 4)
        {
        }

        public ClassID(string className, bool isShort) : this(Encoding.ASCII.GetBytes(className), isShort)
        {
        }

        public ClassID(byte[] bytes, bool isShort)
        {
            this.bytes = bytes;
            this.isShort = isShort;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string ClassName
        {
            get { return this.bytes == null ? null : Encoding.ASCII.GetString(this.bytes); }
        }

        /// <summary>
        /// Gets the number of bytes that Save writes.
        /// </summary>
        public int Length
        {
            get { return this.bytes == null ? 0 : 4 + (this.isShort ? 4 : this.bytes.Length); }
        }

        /// <summary>
        /// Gets the class ID that stands for no class ID.
        /// </summary>
        public static ClassID NullClassId()
        {
            return new ClassID((byte[])null, false);
        }

        public void Save(StreamContainer streamContainer)
        {
            if (this.bytes == null)
            {
                return;
            }

            int length = this.isShort ? 0 : this.bytes.Length;
            streamContainer.Write(new[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length });
            if (this.isShort)
            {
                streamContainer.Write(this.bytes, 0, 4);
            }
            else
            {
                streamContainer.Write(this.bytes);
            }
        }
    }
}
