/// <summary>
/// Contract that builds a jso from a LabelProperty, a KeyContext and a byte array.
/// </summary>
internal interface IOrderBuilder
{
    jso Build(LabelProperty nb, KeyContext af, byte[] rid);
}
