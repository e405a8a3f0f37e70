namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Kind of a custom trigger; only the zero member (a replace trigger) produces output.
    /// </summary>
    public enum TriggerType
    {
        Replace
    }
}
