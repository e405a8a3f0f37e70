/*
 * Holds the working storage of a hash engine: a memory stream, byte arrays of 28, 8 and 72 bytes,
 * three four-element uint arrays, a state value and a count, all allocated per instance. The
 * constructor sets the stream's position to 5.
 */
using System.IO;

internal sealed partial class HashEngine2 : HashEngineBase
{
    private readonly MemoryStream stream = new MemoryStream();

    private readonly byte[] buffer = new byte[28];
    private readonly uint[] stateA = new uint[4];
    private readonly uint[] stateB = new uint[4];
    private readonly uint[] stateC = new uint[4];
    private State state;
    private int count;
    private readonly byte[] block = new byte[8];
    private readonly byte[] schedule = new byte[72];

    //----------------------------------------------------------------------

    /// <summary>
    /// Constructor.
    /// </summary>
    public HashEngine2()
        : base()
    {
        this.stream.Position = 5;
    }

}
