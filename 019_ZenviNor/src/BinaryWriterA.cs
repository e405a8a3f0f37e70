using System.IO;

/// <summary>
/// Writes eight values in a fixed order. The byte width of each value depends on the return type of
/// its getter, and the matching reader must use the same order and widths.
/// </summary>
internal sealed class BinaryWriterA : EntityWriter4
{

    /// <summary>
    /// Writes the <see cref="ShapeRecord5"/> into the specified stream.
    /// </summary>
    /// <param name="stmSrc">The serialized object.</param>
    /// <param name="stream">The stream to write the data to.</param>
    /// <returns><c>true</c> in case of success; <c>false</c> otherwise.</returns>
    internal override bool WriteContent ( ShapeRecord5 stmSrc, Stream stream )
    {
        var src = ( ParameterBlock2 ) stmSrc;

        var writer = new BinaryWriter ( stream );

        writer.Write ( src.GetValue1 ( ) );
        writer.Write ( src.GetValue2 ( ) );
        writer.Write ( src.GetValue3 ( ) );
        writer.Write ( src.GetValue4 ( ) );
        writer.Write ( src.GetValue5 ( ) );
        writer.Write ( src.GetValue6 ( ) );
        writer.Write ( src.GetValue7 ( ) );
        writer.Write ( src.GetValue8 ( ) );

        return true;
    }
}
