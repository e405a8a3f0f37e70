/*
 * A value type for the text-decoration-skip keyword, packed into one byte: the top three bits
 * select a mode and the low five bits are flags that only mode 7 uses. The static fields cover
 * modes 0 to 4 and FromFlags builds mode 7 combinations. ValueText turns the byte back into
 * keyword text, which both Serialize overloads pass to MarkupWriter along with the property name.
 */
using System;
using System.IO;
using System.Text;

internal struct TextDecorationSkip : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<TextDecorationSkip>
{
    public const string Name = "text-decoration-skip";

    /// <summary>
    /// bits &gt;&gt; 5 is the mode and bits &amp; 31 the flags, where FromFlags assigns 16 to
    /// objects, 8 to ink, 4 to edges, 2 to box and 1 to spaces.
    /// </summary>
    private readonly byte bits;

    private TextDecorationSkip( byte bits )
    {
        this.bits = bits;
    }

    /// <summary>
    /// Default is mode 0; Ink, Edges, Box and Spaces are modes 1 to 4 with no flags. For example,
    /// Edges is 64 and 64 &gt;&gt; 5 = 2.
    /// </summary>
    public static readonly TextDecorationSkip Default = new TextDecorationSkip( 0 );
    public static readonly TextDecorationSkip Ink = new TextDecorationSkip( 32 );
    public static readonly TextDecorationSkip Edges = new TextDecorationSkip( 64 );
    public static readonly TextDecorationSkip Box = new TextDecorationSkip( 96 );
    public static readonly TextDecorationSkip Spaces = new TextDecorationSkip( 128 );

    private byte GetMode()
    {
        return (byte)(bits >> 5);
    }

    private byte GetFlags()
    {
        return (byte)(bits & 31);
    }

    private bool IsInkMode()
    {
        return bits >> 5 == 1;
    }

    private bool IsEdgesMode()
    {
        return bits >> 5 == 2;
    }

    private bool IsBoxMode()
    {
        return bits >> 5 == 3;
    }

    private bool IsSpacesMode()
    {
        return bits >> 5 == 4;
    }

    /// <summary>
    /// Default counts as including objects; otherwise only mode 7 with the 16 flag does. Like this
    /// one, each of the other Includes methods returns false for every mode except 7.
    /// </summary>
    public bool IncludesObjects()
    {
        if (bits == 0)
            return true;
        if (GetMode() != 7)
            return false;
        return GetFlags() >> 4 == 1;
    }

    /// <summary>
    /// True for Default or for any byte whose flags are exactly 16; Equals uses it so that such a
    /// value compares equal to Default.
    /// </summary>
    private bool IsObjectsOnly()
    {
        if (bits == 0)
            return true;
        return GetFlags() == 16;
    }

    public bool IncludesInk()
    {
        if (GetMode() != 7)
            return false;
        return (GetFlags() >> 3 & 1) == 1;
    }

    public bool IncludesEdges()
    {
        if (GetMode() != 7)
            return false;
        return (GetFlags() >> 2 & 1) == 1;
    }

    public bool IncludesBox()
    {
        if (GetMode() != 7)
            return false;
        return (GetFlags() >> 1 & 1) == 1;
    }

    public bool IncludesSpaces()
    {
        if (GetMode() != 7)
            return false;
        return (GetFlags() & 1) == 1;
    }

    public string PropertyName
    {
        get { return StringTable.Lookup( 678581094 ); }
    }

    public bool HasContent
    {
        get { return true; }
    }

    public ValueKind2 Kind
    {
        get { return ValueKind2.Keyword; }
    }

    public bool IsDefault
    {
        get { return bits == 0; }
    }

    /// <summary>
    /// True for Edges, Box and Spaces, which are modes 2 to 4; Default, Ink and mode 7 give false.
    /// </summary>
    public bool IsSpacingMode
    {
        get
        {
            byte mode = GetMode();
            return mode >= 2 && mode <= 4;
        }
    }

    /// <summary>
    /// Modes 0 to 4 map to single table strings. Mode 7 appends one string per set flag, in the
    /// order objects, ink, edges, box, spaces, each followed by a space.
    /// </summary>
    public string ValueText
    {
        get
        {
            if (IsDefault)
                return StringTable.Lookup( 678581059 );
            if (IsInkMode())
                return StringTable.Lookup( 678501645 );
            if (IsEdgesMode())
                return StringTable.Lookup( 678468093 );
            if (IsBoxMode())
                return StringTable.Lookup( 678468047 );
            if (IsSpacesMode())
                return StringTable.Lookup( 678467897 );

            StringBuilder builder = StringBuilderPool.RentBuilder();
            if (IncludesObjects())
            {
                builder.Append( StringTable.Lookup( 678581059 ) );
                builder.Append( ' ' );
            }
            if (IncludesInk())
            {
                builder.Append( StringTable.Lookup( 678590220 ) );
                builder.Append( ' ' );
            }
            if (IncludesEdges())
            {
                builder.Append( StringTable.Lookup( 678581085 ) );
                builder.Append( ' ' );
            }
            if (IncludesBox())
            {
                builder.Append( StringTable.Lookup( 678580907 ) );
                builder.Append( ' ' );
            }
            if (IncludesSpaces())
            {
                builder.Append( StringTable.Lookup( 678580903 ) );
                builder.Append( ' ' );
            }
            // Reached by mode 7 with no flags, which FromFlags returns when all five arguments are
            // false (bits 224). The builder goes back to the pool before the exception reports the
            // bits in binary.
            if (builder.Length == 0)
            {
                StringBuilderPool.ReturnBuilder( builder );
                throw new InvalidOperationException( string.Format( StringTable.Lookup( 678580874 ), Convert.ToString( bits, 2 ) ) );
            }

            // Drops the single trailing space left after the last appended string.
            StringBuilderHelpers.TrimEnd( builder, 1 );
            return StringBuilderPool.ReturnBuilder( builder );
        }
    }

    public string Serialize( LayoutState state )
    {
        return MarkupWriter.RenderTag( StringTable.Lookup( 678581094 ), ValueText, state );
    }

    public void Serialize( LayoutState state, TextWriter writer )
    {
        MarkupWriter.WriteTag( StringTable.Lookup( 678581094 ), ValueText, state, writer );
    }

    /// <summary>
    /// Two values are equal when their bytes match or when both are objects-only, meaning Default
    /// or flags exactly 16.
    /// </summary>
    public bool Equals( TextDecorationSkip other )
    {
        if (bits == other.bits)
            return true;
        return IsObjectsOnly() && other.IsObjectsOnly();
    }

    bool IEquatable<ITextNode>.Equals( ITextNode other )
    {
        return Equals( (object)other );
    }

    /// <summary>
    /// Only a boxed TextDecorationSkip can be equal. The ITextNode overload also routes here, so
    /// any other ITextNode compares unequal.
    /// </summary>
    public override bool Equals( object obj )
    {
        if (Validation.IsNull( obj ))
            return false;
        return obj is TextDecorationSkip && Equals( (TextDecorationSkip)obj );
    }

    public override int GetHashCode()
    {
        return bits.GetHashCode();
    }

    public static bool operator ==( TextDecorationSkip left, TextDecorationSkip right )
    {
        return left.Equals( right );
    }

    public static bool operator !=( TextDecorationSkip left, TextDecorationSkip right )
    {
        return !left.Equals( right );
    }

    /// <summary>
    /// Objects alone collapses to Default, which keeps it equal to the default value. Otherwise the
    /// result is mode 7 (224) with the flags ORed in: ink and spaces give 8 | 1 = 9 and bits 233,
    /// for which IncludesInk and IncludesSpaces are true.
    /// </summary>
    public static TextDecorationSkip FromFlags( bool objects, bool ink, bool edges, bool box, bool spaces )
    {
        if (objects && !ink && !edges && !box && !spaces)
            return Default;

        byte flags = 0;
        if (objects)
            flags |= 16;
        if (ink)
            flags |= 8;
        if (edges)
            flags |= 4;
        if (box)
            flags |= 2;
        if (spaces)
            flags |= 1;
        return new TextDecorationSkip( (byte)(224 | flags) );
    }
}
