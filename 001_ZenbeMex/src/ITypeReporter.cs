/// <summary>
/// Reports a System.Type and offers a parameterless Refresh call.
/// </summary>
internal interface ITypeReporter {
    void Refresh();
    System.Type GetReportedType();
}
