/*
 * Opens a DataStore at a fixed storage path, using bytes from a reference built from the
 * encryption info and name. AddOption collects producers into a query plan and returns the builder
 * for chaining. Build then runs the plan against the store.
 */
using System;
using System.IO;

internal sealed class StoreBuilder
{
    private readonly QueryPlan queryPlan;

    private readonly DataStore dataStore;

    public StoreBuilder(EncryptionInfo encryptionInfo, GeneralName name)
    {
        ReferenceWithFallback reference = new ReferenceWithFallback(encryptionInfo, name);
        try
        {
            dataStore = new DataStore(StoragePaths.dktg, reference.ToByteArray());
        }
        catch (IOException e)
        {
            // An IOException from opening the store is rethrown as InvalidOperationException,
            // keeping the original as its inner exception.
            throw new InvalidOperationException(StringTable.cgza(1246064054), e);
        }

        queryPlan = new QueryPlan();
    }

    public StoreBuilder AddOption(IResultProducer producer)
    {
        queryPlan.ebuo(producer);
        return this;
    }

    public ResultSet2 Build(IHandleProvider provider)
    {
        return new ResultSet2(new TaggedOperand(new DocumentObjectWrapper(queryPlan.bpam((ConnectionHandle)dataStore, provider).dagf())));
    }
}
