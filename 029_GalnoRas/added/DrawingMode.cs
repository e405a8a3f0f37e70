// Drawing modes named by ValueNames and the shape converter; the converter treats the modes below PerShape alike.
internal enum DrawingMode
{
    instream_foreign_object,
    external_graphic,
    leader,
    PerShape,
}
