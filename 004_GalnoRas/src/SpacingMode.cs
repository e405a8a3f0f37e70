//
// Summary:
//     Represents the choice of values for a component value that is used to create a line
//     box from these parameters.
internal enum SpacingMode
{
    //
    // Summary:
    //     The line boxes are determined by using the size of the glyphs.
    Lines,
    //
    // Summary:
    //     The line boxes are determined by using the size of the current font.
    Interval
}
