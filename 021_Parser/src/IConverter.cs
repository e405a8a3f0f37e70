/// <summary>
/// Contract that turns a PassThroughStream into a CharacterCode result.
/// </summary>
internal interface IConverter
{
    CharacterCode Convert(PassThroughStream stream);
}
