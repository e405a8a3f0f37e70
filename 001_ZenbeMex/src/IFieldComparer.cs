/// <summary>
/// Compares two fields into a FieldState2, and configures or checks a FieldUpdater.
/// </summary>
internal interface IFieldComparer
{
    FieldState2 Compare(ZenbeMex.Fields.Field first, ZenbeMex.Fields.Field second);

    void Configure(FieldUpdater updater, Options options);

    bool CanUpdate(FieldUpdater updater);
}
