/*
 * Saves through structured storage: the package stream creator is flushed before the storage
 * writer that takes it runs, the saving-stage notifier is disposed after the write, and the result
 * carries a fixed string from the string table.
 */
using ZenbeMex.Saving;

internal sealed class OutputSaver : IPageSaver
{
    public OutputSaver()
    {
    }

    SaveOutputParameters IPageSaver.Save(SaveContext2 savingData)
    {
        SavingNotifier savingStage = new SavingNotifier(savingData.SaveParams, savingData.SaveOptions, SavingStageType.Saving);
        LayoutState5 dataDestination = new LayoutState5(savingData.SaveParams);
        INodeApplier packageStreamCreator = new DocPackageStreamsCreator(savingData, dataDestination, savingStage);

        packageStreamCreator.Flush();

        SaveWorkStreamsForStructuredStorage saveWorkStreams = new SaveWorkStreamsForStructuredStorage(savingData, dataDestination, packageStreamCreator);
        saveWorkStreams.Save();
        savingStage.Dispose();

        SaveOutputParameters result = new SaveOutputParameters(StringTable.Get(1247034660));
        return result;
    }
}
