/// <summary>
/// Carries an object payload together with its DocumentFormat and a label.
/// </summary>
internal interface IPayloadItem
{
    object Payload();

    DocumentFormat Format();

    string Label();
}
