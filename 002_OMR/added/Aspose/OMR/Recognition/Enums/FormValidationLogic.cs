namespace Aspose.OMR.Recognition.Enums
{
    /// <summary>
    /// What recognition does when a single-choice question has more than one mark: ignore it or
    /// throw.
    /// </summary>
    public enum FormValidationLogic
    {
        Ignore,
        Exception
    }
}
