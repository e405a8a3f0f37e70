using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

/// <summary>
/// Reads and writes EMF design vectors.
/// </summary>
internal sealed class EmfDesignVectorSerializer
{
    /// <summary>
    /// A vector without this signature is returned empty after consuming only the 4 signature
    /// bytes.
    /// </summary>
    private const int DesignVectorSignature = 0x08007664;

    /// <summary>
    /// The maximum number of axes a design vector may hold.
    /// </summary>
    private const int MaxNumAxes = 16;

    /// <summary>
    /// Reads the design vector.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    public static EmfDesignVector ReadDesignVector(BinaryReader reader)
    {
        var designVector = new EmfDesignVector();

        int signature = reader.ReadInt32();
        if (signature != DesignVectorSignature)
        {
            return designVector;
        }

        int numAxes = reader.ReadInt32();
        // 0 to 16 axes, so a full vector is 8 + 4 * NumAxes bytes, e.g. 3 axes take 20 bytes.
        if (numAxes < 0 || numAxes > MaxNumAxes)
        {
            throw new InvalidDataException("Invalid number of design vector axes.");
        }

        designVector.NumAxes = numAxes;
        designVector.Signature = signature;
        int[] values = new int[designVector.NumAxes];

        for (int i = 0; i < designVector.NumAxes; i++)
        {
            values[i] = reader.ReadInt32();
        }

        designVector.Values = values;
        return designVector;
    }

    /// <summary>
    /// Writes Signature and NumAxes as stored. Values must hold at least NumAxes entries, or
    /// indexing throws.
    /// </summary>
    public static void WriteDesignVector(BinaryWriter writer, EmfDesignVector designVector)
    {
        writer.Write(designVector.Signature);
        writer.Write(designVector.NumAxes);

        for (int i = 0; i < designVector.NumAxes; i++)
        {
            writer.Write(designVector.Values[i]);
        }
    }
}
