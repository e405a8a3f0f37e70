/*
 * Provides a cipher with 32-bit blocks and an 80-bit key behind the SymmetricAlgorithm API. It
 * also has a filter that caps metadata lists when CapacityLimits reports no license, and a
 * renderer that saves one document page as an image. Encryption and decryption both go through
 * BlockTransform, which passes each 4-byte block to ProcessBlock, and ProcessBlock calls
 * Substitute twice per loop pass. The types share no state apart from the static substitutionTable
 * used by the cipher.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class AesLikeAlgorithm : System.Security.Cryptography.SymmetricAlgorithm
{
    private static byte[] substitutionTable;
    public AesLikeAlgorithm()
    {
        // The block size and key size are fixed at 32 and 80 bits, so a key is 10 bytes long. This
        // matches the modulo 10 that Substitute uses when it picks key bytes.
        this.LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[] { new System.Security.Cryptography.KeySizes( 32, 32, 0 ) };
        this.LegalKeySizesValue = new System.Security.Cryptography.KeySizes[] { new System.Security.Cryptography.KeySizes( 80, 80, 0 ) };
        this.BlockSizeValue = 32;
        this.KeySizeValue = 80;
        this.ModeValue = System.Security.Cryptography.CipherMode.ECB;
        this.PaddingValue = System.Security.Cryptography.PaddingMode.None;
    }
    /// <summary>
    /// The IV is ignored in both directions because each block is handled on its own, in ECB mode
    /// with no padding.
    /// </summary>
    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor( byte[] rgbKey, byte[] rgbIV )
    {
        return new AesLikeAlgorithm.BlockTransform( rgbKey, false );
    }
    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor( byte[] rgbKey, byte[] rgbIV )
    {
        return new AesLikeAlgorithm.BlockTransform( rgbKey, true );
    }
    public override void GenerateIV()
    {
        throw new System.NotSupportedException();
    }
    public override void GenerateKey()
    {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// Mixes a 16-bit word by making four passes through substitutionTable, each keyed by one key
    /// byte, with key indexes wrapping modulo 10. For round 3 the indexes are 12, 13, 14 and 15 mod
    /// 10, which gives bytes 2 to 5. The table index is a byte, so the table needs 256 entries.
    /// Only the last two passes form the result.
    /// </summary>
    private static ushort Substitute( byte[] key, int round, ushort word )
    {
        byte high = (byte)( word >> 8 );
        byte low = (byte)word;
        byte first = (byte)( substitutionTable[ low ^ key[ ( 4 * round ) % 10 ] ] ^ high );
        byte second = (byte)( substitutionTable[ first ^ key[ ( 4 * round + 1 ) % 10 ] ] ^ low );
        byte third = (byte)( substitutionTable[ second ^ key[ ( 4 * round + 2 ) % 10 ] ] ^ first );
        byte fourth = (byte)( substitutionTable[ third ^ key[ ( 4 * round + 3 ) % 10 ] ] ^ second );
        return (ushort)( ( third << 8 ) + fourth );
    }
    /// <summary>
    /// Runs 24 rounds on two 16-bit halves, updating right from left and then left from right, with
    /// the round number also XORed in.
    /// </summary>
    private static void ProcessBlock( byte[] key, byte[] input, int inputOffset, byte[] output, int outputOffset, bool encrypt )
    {
        int step, round;
        // Decryption walks rounds 23 down to 0, so each round reuses the key bytes and round value
        // of its matching encryption round.
        if ( encrypt )
        {
            step = 1;
            round = 0;
        }
        else
        {
            step = -1;
            round = 23;
        }
        ushort left = (ushort)( ( input[ inputOffset ] << 8 ) + input[ inputOffset + 1 ] );
        ushort right = (ushort)( ( input[ inputOffset + 2 ] << 8 ) + input[ inputOffset + 3 ] );
        for ( int i = 0; i < 12; i++ )
        {
            right ^= (ushort)( Substitute( key, round, left ) ^ round );
            round += step;
            left ^= (ushort)( Substitute( key, round, right ) ^ round );
            round += step;
        }
        // The halves are written swapped, right first. Because of this swap, the decrypting loop
        // can take this output, undo the last round first and recover the original block.
        output[ outputOffset ] = (byte)( right >> 8 );
        output[ outputOffset + 1 ] = (byte)right;
        output[ outputOffset + 2 ] = (byte)( left >> 8 );
        output[ outputOffset + 3 ] = (byte)left;
    }
    private sealed class BlockTransform : System.Security.Cryptography.ICryptoTransform, System.IDisposable
    {
        private byte[] key;
        private bool encrypt;
        public BlockTransform( byte[] key, bool encrypt )
        {
            this.key = key;
            this.encrypt = encrypt;
        }
        public int InputBlockSize { get { return 4; } }
        public int OutputBlockSize { get { return 4; } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        public bool CanReuseTransform { get { return true; } }
        public void Dispose() { }
        public int TransformBlock( byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset )
        {
            // Only whole 4-byte blocks are accepted, and since there is no padding, any remainder
            // throws, including through TransformFinalBlock. A count of zero passes and produces
            // no output.
            if ( inputCount % 4 != 0 )
            {
                throw new ArgumentOutOfRangeException();
            }
            for ( int i = 0; i < inputCount; i += 4 )
            {
                AesLikeAlgorithm.ProcessBlock( key, inputBuffer, inputOffset + i, outputBuffer, outputOffset + i, encrypt );
            }
            return inputCount;
        }
        public byte[] TransformFinalBlock( byte[] inputBuffer, int inputOffset, int inputCount )
        {
            byte[] output = new byte[ inputCount ];
            this.TransformBlock( inputBuffer, inputOffset, inputCount, output, 0 );
            return output;
        }
    }
}

internal static class MetadataFilter
{
    /// <summary>
    /// A null input, or a true result from IsLicensed, returns the sequence uncopied. Otherwise
    /// items are copied while FitsBaseSize accepts the next count. At the first item that does not
    /// fit, an item built from the two ResourcePaths values is added in its place, and the rest are
    /// dropped.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.MetadataItem> LimitMetadata( System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.MetadataItem> items )
    {
        if ( items == null || CapacityLimits.IsLicensed() )
        {
            return items;
        }
        System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem> result = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
        foreach (GalnoRas.Parser.Data.MetadataItem item in items)
        {
            if ( !CapacityLimits.FitsBaseSize( result.Count + 1 ) )
            {
                result.Add( new GalnoRas.Parser.Data.MetadataItem( ResourcePaths.GetLogPath(), ResourcePaths.GetConfigPath() ) );
                return result;
            }
            result.Add( item );
        }
        return result;
    }
}

internal sealed class DocumentPageRenderer : PageRenderer
{
    private readonly ZenbeMex.Document document;
    private readonly ZenbeMex.SaveFormat saveFormat;
    public DocumentPageRenderer( PreviewSettings settings, ZenbeMex.Document document ) : base( settings )
    {
        this.document = document;
        // Only PNG and JPEG map to their own save formats; any other preview format falls back to
        // BMP.
        GalnoRas.Parser.Options.PreviewOptions.PreviewFormats format = settings.GetFormats();
        if ( format == GalnoRas.Parser.Options.PreviewOptions.PreviewFormats.PNG )
        {
            saveFormat = ZenbeMex.SaveFormat.Png;
        }
        else if ( format == GalnoRas.Parser.Options.PreviewOptions.PreviewFormats.JPEG )
        {
            saveFormat = ZenbeMex.SaveFormat.Jpeg;
        }
        else
        {
            saveFormat = ZenbeMex.SaveFormat.Bmp;
        }
    }
    protected override int GetPageCount()
    {
        return document.PageCount;
    }
    protected override void WritePage( int pageNumber, System.IO.Stream stream )
    {
        // pageNumber is 1-based, while ZenbeMex page indexes are 0-based.
        ZenbeMex.Rendering.PageInfo pageInfo = document.GetPageInfo( pageNumber - 1 );
        ZenbeMex.Saving.ImageSaveOptions options = new ZenbeMex.Saving.ImageSaveOptions( saveFormat );
        options.Resolution = (float)GetOptions().GetResolution();
        if ( GetOptions().HasPagesToRender() )
        {
            // When pages are set, the horizontal resolution becomes 300 times GetFirstPage()
            // divided by the pixel width at 300 dpi. The vertical resolution uses GetLastPage()
            // and the height. For a width of 2550 and GetFirstPage() of 850, this gives 300 * 850
            // / 2550 = 100.
            System.Drawing.Size size = pageInfo.GetSizeInPixels( 1f, 300f );
            options.HorizontalResolution = 300f * GetOptions().GetFirstPage() / size.Width;
            options.VerticalResolution = 300f * GetOptions().GetLastPage() / size.Height;
        }
        // PageSet limits the save to this one 0-based page, so each call writes a single image to
        // the stream.
        options.PageSet = new ZenbeMex.Saving.PageSet( pageNumber - 1 );
        document.Save( stream, options );
    }
}
