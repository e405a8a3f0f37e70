using System;

/// <summary>
/// Represents a sequence of node pairs.
/// </summary>
internal sealed class PageCollection2 : AsnEncodable
{
    #region fields

    private readonly EncodableSequence sequence;

    #endregion

    #region constructors and destructor

    private PageCollection2( EncodableSequence sequence )
    {
        this.sequence = sequence;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PageCollection2"/> class.
    /// </summary>
    /// <param name="array">
    /// The elements of the sequence.
    /// </param>
    public PageCollection2( params NodePair[] array )
    {
        this.sequence = new DerSequence( array );
    }

    #endregion

    #region methods

    /// <summary>
    /// Returns an existing instance unchanged, and wraps a bare sequence by reference without
    /// copying its elements. Any other type throws ArgumentException.
    /// </summary>
    public static PageCollection2 FromObject( object o )
    {
        if( o is PageCollection2 ext )
        {
            return ext;
        }
        if( o is EncodableSequence sequence )
        {
            return new PageCollection2( sequence );
        }
        throw new ArgumentException( "Invalid object: " + o.GetType().Name, "obj" );
    }

    /// <summary>
    /// Returns the elements as node pairs.
    /// </summary>
    /// <returns>
    /// An array of node pairs.
    /// </returns>
    public NodePair[] ToArray()
    {
        // Builds a new array on every call. Each element is converted through NodePair.FromObject,
        // so an element it cannot convert stops the whole call.
        var array = new NodePair[this.sequence.GetCount()];
        for( var i = 0; i != array.Length; ++i )
        {
            array[ i ] = NodePair.FromObject( this.sequence[ i ] );
        }
        return array;
    }

    /// <summary>
    /// Returns the underlying sequence.
    /// </summary>
    /// <returns>
    /// The wrapped sequence.
    /// </returns>
    public override PdfObject GetContent()
    {
        // Returns the wrapped sequence itself, not a copy.
        return this.sequence;
    }

    #endregion
}
