using System;

/// <summary>
/// Represents a value made of three parts.
/// </summary>
internal sealed class TripleValue : AsnEncodable
{
    /// <summary>
    /// The parts are kept in a fixed order. GetContent writes them in this order and the parsing
    /// constructor reads them back by position 0, 1 and 2.
    /// </summary>
    private readonly ObjectSequence2 firstPart;
    private readonly CssValueTerm secondPart;
    private readonly DerBitString thirdPart;

    /// <summary>
    /// Initializes a new instance of the <see cref="TripleValue"/> class.
    /// </summary>
    /// <param name="firstPart">The first part.</param>
    /// <param name="secondPart">The second part.</param>
    /// <param name="thirdPart">The third part.</param>
    public TripleValue(ObjectSequence2 firstPart, CssValueTerm secondPart, DerBitString thirdPart)
    {
        this.firstPart = firstPart;
        this.secondPart = secondPart;
        this.thirdPart = thirdPart;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TripleValue"/> class.
    /// </summary>
    /// <param name="sequence"></param>
    /// <exception cref="System.ArgumentException"></exception>
    private TripleValue(EncodableSequence sequence)
    {
        // Any count other than exactly three is rejected, and the message reports the actual
        // count.
        if (sequence.GetCount() != 3)
            throw new ArgumentException("Bad sequence size: " + sequence.GetCount());

        this.firstPart = ObjectSequence2.Parse((object)sequence[0]);
        this.secondPart = CssValueTerm.CreateFromObject((object)sequence[1]);
        this.thirdPart = DerBitString.GetInstance((object)sequence[2]);
    }

    /// <summary>
    /// Constructs a <see cref="TripleValue"/> from an object.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentException"></exception>
    public static TripleValue FromObject(object obj)
    {
        // An existing instance is returned as it is rather than rebuilt.
        if (obj is TripleValue)
            return (TripleValue)obj;
        // Any other non-null object is turned into a sequence and parsed by position.
        if (obj != null)
            return new TripleValue(EncodableSequence.FromObject(obj));
        // Null throws instead of returning null.
        throw new ArgumentException("null object in factory", "obj");
    }

    /// <summary>
    /// Returns the first part of this <see cref="TripleValue"/>.
    /// </summary>
    /// <returns></returns>
    public ObjectSequence2 FirstPart()
    {
        return this.firstPart;
    }

    /// <summary>
    /// Returns the second part of this <see cref="TripleValue"/>.
    /// </summary>
    /// <returns></returns>
    public CssValueTerm SecondPart()
    {
        return this.secondPart;
    }

    /// <summary>
    /// Returns the third part of this <see cref="TripleValue"/>.
    /// </summary>
    /// <returns></returns>
    public DerBitString ThirdPart()
    {
        return this.thirdPart;
    }

    public override PdfObject GetContent()
    {
        // The order must match the positions that the sequence constructor reads.
        return new DerSequence(new AsnEncodable[] { this.firstPart, this.secondPart, this.thirdPart });
    }
}
