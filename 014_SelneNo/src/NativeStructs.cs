internal static partial class NativeStructs
{
    /// <summary>
    /// Value types of fixed byte size: StructLayout Size pads each to 16, 64, 128, 256, 512 or 4096
    /// bytes, while only FirstElement is declared and marks where the block starts.
    /// </summary>
    internal struct FixedBlocks
    {
        /// <summary>
        /// UnsafeValueTypeAttribute flags the struct as holding an unmanaged array that may be
        /// overrun.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 128)]
        [System.Runtime.CompilerServices.UnsafeValueTypeAttribute]
        public struct Block128
        {
            public byte FirstElement;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 256)]
        [System.Runtime.CompilerServices.UnsafeValueTypeAttribute]
        public struct Block256
        {
            public ushort FirstElement;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
        [System.Runtime.CompilerServices.UnsafeValueTypeAttribute]
        public struct Block16
        {
            public int FirstElement;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4096)]
        [System.Runtime.CompilerServices.UnsafeValueTypeAttribute]
        public struct Block4096
        {
            public int FirstElement;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
        [System.Runtime.CompilerServices.UnsafeValueTypeAttribute]
        public struct Block64
        {
            public int FirstElement;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 512)]
        [System.Runtime.CompilerServices.UnsafeValueTypeAttribute]
        public struct Block512
        {
            public byte FirstElement;
        }
    }

    /// <summary>
    /// Describes an image through raw pointers, so it can only be used in an unsafe context.
    /// </summary>
    internal unsafe struct ImageBufferHandle
    {
        /// <summary>
        /// Double pointer, an array of mtz pointers, beside PixelData which points at mtz values
        /// directly.
        /// </summary>
        public NativeStructs.mtz** PixelRows;
        public NativeStructs.mtz* PixelData;
        /// <summary>
        /// Being ushort, Width and Height each top out at 65535.
        /// </summary>
        public ushort Width;
        public ushort Height;
    }
}
