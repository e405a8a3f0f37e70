/// <summary>
/// Reads the size record of a CdrMcfg object: it skips a header whose length depends on the file
/// version, reads a width and height, and stores them on the object and, converted to pixel units,
/// on the document.
/// </summary>
internal sealed class CdrMcfgReader : CdrObjectReader
{
    protected override void ReadObjectBody( ChunkStreamReader reader, CdrImageLoader header, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int size)
    {
        // Any other object type is left untouched, and nothing is read from the stream.
        if ( ! ( cdrObject is SelneNo.FileFormats.Cdr.Objects.CdrMcfg mcfgObject ) ) return;
        
        // Version 1300 and up skips 12 bytes, 900 to 1299 skips 4 and 600 to 699 skips 28. Every
        // other version starts reading at once.
        if ( header.Version >= 1300 ) 
        {
            reader.GetStream().Seek( 12, System.IO.SeekOrigin.Current );
        }
        else if ( header.Version >= 900 ) 
        {
            reader.GetStream().Seek( 4, System.IO.SeekOrigin.Current );
        }
        else if ( header.Version < 700 && header.Version >= 600 ) 
        {
            reader.GetStream().Seek( 28, System.IO.SeekOrigin.Current );
        }
 
        double x = 0.0;
        double y = 0.0;
        // Below version 400 the size comes from two corners. For example, x1 = -100 and x2 = 300
        // give a width of 400, and Abs keeps it positive whichever corner comes first.
        if ( header.Version < 400 )
        {
            reader.GetStream().Seek( 2, System.IO.SeekOrigin.Current );

            double x1 = reader.ReadScaledLength( header.Precision );
            double y1 = reader.ReadScaledLength( header.Precision );
            double x2 = reader.ReadScaledLength( header.Precision );
            double y2 = reader.ReadScaledLength( header.Precision );

            x = System.Math.Abs( x2 - x1 );
            y = System.Math.Abs( y2 - y1 );
        }
        else
        {
            x = reader.ReadScaledLength( header.Precision );
            y = reader.ReadScaledLength( header.Precision );
        }

        mcfgObject.Width = x;
        mcfgObject.Height = y;
        header.CdrDocument.Width = CdrConversion.ToPixelUnits( x );
        header.CdrDocument.Height = CdrConversion.ToPixelUnits( y );
    }
}
