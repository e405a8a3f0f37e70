/*
 * Declares value-type layouts that other code fills in and passes around: chunk and parameter
 * records, a ring buffer, Huffman tree data, block-split data and one large encoder state. The
 * types hold raw pointers, fixed-size inline arrays and nested structs rather than managed arrays.
 * A copied struct therefore duplicates every inline array but shares whatever memory its pointer
 * fields address.
 */
using System;
using System.Runtime.CompilerServices;

unsafe internal static partial class dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd
{
    internal struct ByteChunk
    {
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd Size;
        public uint Flags;
        public byte* Data;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd Offset;
    }
    internal struct HasherParams
    {
        public int Type;
        public int BucketBits;
        public int BlockBits;
        public int HashLength;
        public int LastDistancesToCheck;
    }
    internal struct BackwardMatch
    {
        /// <summary>
        /// The whole match is a single 64-bit field, so copying or comparing one is a single word
        /// operation.
        /// </summary>
        public ulong Packed;
    }
    internal struct RingBuffer
    {
        public uint Size;
        public uint Mask;
        public uint TailSize;
        public uint TotalSize;
        public uint CurrentSize;
        public uint Position;
        /// <summary>
        /// Data and Buffer are separate raw pointers that the garbage collector does not track, so
        /// whoever allocates them must also release them.
        /// </summary>
        public byte* Data;
        public byte* Buffer;
    }
    internal struct EncoderParams
    {
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zJHJGJ5XM2UCMAL62PZ9UV_ejd Mode;
        public int Quality;
        public int WindowBits;
        public int BlockBits;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd SizeHint;
        public bool DisableLiteralContextModeling;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.HasherParams HasherSettings;
    }
    internal struct HuffmanTreeGroup
    {
        /// <summary>
        /// HuffmanTrees is a pointer to pointers, one level deeper than Codes. AlphabetSize and
        /// TreeCount are ushort, so each is limited to 0 through 65535.
        /// </summary>
        public unsafe dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.mwe** HuffmanTrees;
        public unsafe dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.mwe* Codes;
        public ushort AlphabetSize;
        public ushort TreeCount;
    }
    /// <summary>
    /// Several fixed buffers are stored inline, for example SmallTable at 1024 ints, which is 4096
    /// bytes. Assigning or passing this struct by value copies all of them, so large copies are
    /// avoided only by using refs or pointers.
    /// </summary>
    internal struct EncoderState
    {
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.EncoderParams Params;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.MemoryManager Memory;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zJEVMJT95FXB6D9N6JE4Y4_ejd Hasher;
        public UInt64 InputPosition;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.RingBuffer Ring;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd CommandAllocSize;
        public unsafe dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.mwb* Commands;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd CommandCount;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd LiteralCount;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd LastInsertLength;
        public ulong LastFlushPosition;
        public ulong LastProcessedPosition;
        /// <summary>
        /// DistanceCache has 16 entries while SavedDistanceCache and the PosData cache have 4 each,
        /// so copying between them covers at most 4 entries.
        /// </summary>
        public fixed int DistanceCache[16];
        public fixed int SavedDistanceCache[4];
        public byte LastByte;
        public byte LastByteBits;
        public byte PrevByte;
        public byte PrevByte2;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd StorageSize;
        public byte* Storage;
        public fixed int SmallTable[1024];
        public int* LargeTable;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd LargeTableSize;
        public fixed byte CommandDepths[128];
        public fixed ushort CommandBits[128];
        public fixed byte CommandCode[512];
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd CommandCodeBitCount;
        public uint* CommandBuffer;
        public byte* LiteralBuffer;
        public byte* NextOut;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd AvailableOut;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd TotalOut;
        public fixed byte TinyBuffer[16];
        public uint RemainingMetadataBytes;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_z4DH7FQE2AYHDEF9XM2GWZ_ejd StreamState;
        public bool IsLastBlockEmitted;
        public bool IsInitialized;
    }
    internal struct MemoryManager
    {
        /// <summary>
        /// Alloc and Free are delegate references. Neither MemoryManager nor EncoderState, which
        /// embeds it, is therefore an unmanaged type, and the garbage collector tracks these two
        /// fields.
        /// </summary>
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.AllocFunc Alloc;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.FreeFunc Free;
        public void* Opaque;
    }
    unsafe internal delegate void* AllocFunc(void* p0, dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd p1);
    internal delegate void FreeFunc(void* p0, void* p1);
    /// <summary>
    /// Takes both nodes by pointer, so a comparison reads them in place and copies neither.
    /// </summary>
    private delegate bool HuffmanTreeComparer(HuffmanTree* p0, HuffmanTree* p1);
    private struct BlockSplitCode
    {
        public mxh TypeCodeCalculator;
        /// <summary>
        /// Each depth table is paired with a bits table of the same length: 258 entries for types
        /// and 26 for lengths, with byte depths and ushort bits.
        /// </summary>
        public fixed byte TypeDepths[258];
        public fixed ushort TypeBits[258];
        public fixed byte LengthDepths[26];
        public fixed ushort LengthBits[26];
    }
    private struct MetaBlockSplit
    {
        /// <summary>
        /// The literal, command and distance data each come as a set: a split, a context map for
        /// literals and distances, and a histogram pointer, with a size field beside each pointer.
        /// </summary>
        public mvv LiteralSplit;
        public mvv CommandSplit;
        public mvv DistanceSplit;
        public uint* LiteralContextMap;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd LiteralContextMapSize;
        public uint* DistanceContextMap;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd DistanceContextMapSize;
        public mvt* LiteralHistograms;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd LiteralHistogramsSize;
        public mwp* CommandHistograms;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd CommandHistogramsSize;
        public mxi* DistanceHistograms;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd DistanceHistogramsSize;
    }
    /// <summary>
    /// At a uint and two shorts the node is 8 bytes. Its indexes fit only -32768 through 32767,
    /// which bounds how many nodes one tree array can address.
    /// </summary>
    private struct HuffmanTree
    {
        public uint TotalCount;
        public short IndexLeft;
        public short IndexRightOrValue;
    }
    private struct PosData
    {
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd Position;
        public fixed int DistanceCache[4];
        public float CostDiff;
        public float Cost;
    }
    /// <summary>
    /// SplitCode is embedded by value, so each encoder carries its full 258- and 26-entry tables
    /// inline instead of pointing to shared ones.
    /// </summary>
    private struct BlockEncoder
    {
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd AlphabetSize;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd BlockTypeCount;
        public byte* BlockTypes;
        public uint* BlockLengths;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd BlockCount;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.BlockSplitCode SplitCode;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd BlockIndex;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd BlockLength;
        public dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd.dje_zLAGL2ZRL_ejd EntropyIndex;
        public byte* Depths;
        public ushort* Bits;
    }
}
