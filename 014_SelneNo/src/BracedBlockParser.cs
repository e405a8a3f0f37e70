/*
 * Collects the bytes of a brace-delimited block as text while tracking brace nesting. Its first
 * pattern is reported only at depth zero. Advance counts braces and appends each byte, Finish
 * publishes the accumulated text, and ResetState clears the depth, builder and result so the
 * parser can be reused.
 */
using System.Text;

internal sealed class BracedBlockParser : PatternNode
{
    private string blockText;
    private StringBuilder builder;
    private int depth;

    public BracedBlockParser( PatternNode parent, byte[] data )
        : base( parent, data )
    {
        SetMatched( true );
        boow = new byte[][] { Encoding.ASCII.GetBytes( StringDecoder.DecodeString( 312507106 ) ) };
        boov = new byte[][] { Encoding.ASCII.GetBytes( StringDecoder.DecodeString( 312678069 ) ) };
        builder = new StringBuilder();
    }

    public string GetBlockText()
    {
        return blockText;
    }

    public void SetBlockText( string text )
    {
        blockText = text;
    }

    public override void ResetState()
    {
        blockText = null;
        builder = new StringBuilder();
        depth = 0;
        base.ResetState();
    }

    /// <summary>
    /// A pattern at this position is ignored while inside a nested pair: after "{{}" the depth is
    /// 1, so nothing matches until a closing brace brings it back to zero.
    /// </summary>
    protected override byte[] FindPattern( int position, out int matchPosition )
    {
        matchPosition = -1;
        byte[] pattern = GetPatterns()[ 0 ];
        if ( ByteStringHelper.MatchesAt( booy, position, pattern ) )
        {
            if ( depth == 0 )
            {
                matchPosition = position;
                return pattern;
            }
        }

        return null;
    }

    protected override void Advance( int position )
    {
        // Bytes 123 and 125 are '{' and '}'. The depth changes before the byte is appended, and
        // surplus closing braces drive it below zero.
        if ( booy[ position ] == 123 )
        {
            depth++;
        }
        else if ( booy[ position ] == 125 )
        {
            depth--;
        }

        builder.Append( Encoding.ASCII.GetString( new byte[] { booy[ position ] } ) );
        base.Advance( position );
    }

    protected override void Finish()
    {
        blockText = builder.ToString();
        base.Finish();
    }
}
