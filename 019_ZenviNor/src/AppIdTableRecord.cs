/*
 * Builds the object-stream record for one application-ID table entry. It keeps the wrapped
 * CadAppIdTableObject and reports its AppName as the entity name, with the locked flag off and the
 * enabled flag on. CollectReferences fills the reactor list before the record is written. It adds
 * a code-4 entry for the soft owner only when that owner handle resolves to an AppIdTableBlock. It
 * also adds a code-5 entry with index 0 and handle 0. Each entry is added only if an equal one is
 * not already in the list.
 */
using System;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Application ID table entry object
/// </summary>
internal class AppIdTableRecord : OwnedObjectRecord
{
    private readonly CadAppIdTableObject _cadAppIdTableEntity;

    /// <summary>
    /// AppIdTableRecord
    /// </summary>
    /// <param name="objectReader"></param>
    /// <param name="cadObject"></param>
    /// <param name="customDictionary"></param>
    public AppIdTableRecord(BitWriter5 objectReader, CadAppIdTableObject cadObject, DimensionData customDictionary)
        : base(objectReader, cadObject, AcDbObjectType.APPID, customDictionary)
    {
        _cadAppIdTableEntity = cadObject;
        hasFlag = true;
    }

    /// <summary>
    /// Gets the cad appid table entity.
    /// </summary>
    /// <returns>The cad appid table entity.</returns>
    public CadAppIdTableObject GetAppIdEntry()
    {
        return _cadAppIdTableEntity;
    }

    /// <inheritdoc />
    public override bool HasExtraData()
    {
        // This is not a pure query: each call writes one zero byte before returning true, so
        // calling it twice writes two bytes.
        WriteByte(0);

        return true;
    }

    /// <summary>
    /// Adds the owner and default references.
    /// </summary>
    /// <param name="items">The item collection.</param>
    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(_cadAppIdTableEntity.SoftOwner))
        {
            // SoftOwner holds the handle as hexadecimal text, so "1F" gives 31; text that is not
            // hex makes Convert.ToInt64 throw.
            long objectHandle = Convert.ToInt64(GetAppIdEntry().SoftOwner, 16);

            AppIdTableBlock block = items.Find(objectHandle) as AppIdTableBlock;

            // The lookup matches both code 4 and the exact handle, so an owner entry that is
            // already present is not duplicated.
            HandleEntry foundReference = GetReactors().Find(entry => entry.GetCode() == 4 && entry.GetHandle() == objectHandle);

            if (block != null)
            {
                if (foundReference == null)
                {
                    HandleEntry @ref = new HandleEntry();
                    @ref.SetCode(4);
                    @ref.SetIndex(CountSignificantBytes(objectHandle));
                    @ref.SetHandle(objectHandle);
                    foundReference = @ref;
                    GetReactors().Add(foundReference);
                }
            }
        }

        // This null entry is ensured even when there is no soft owner or the owner block is not
        // found.
        var foundReferenceByCode = GetReactors().Find(entry => entry.GetCode() == 5
                                                               && entry.GetIndex() == 0
                                                               && entry.GetHandle() == 0L);

        if (foundReferenceByCode == null)
        {
            HandleEntry @ref = new HandleEntry();
            @ref.SetCode(5);
            @ref.SetIndex(0);
            @ref.SetHandle(0L);
            foundReferenceByCode = @ref;
            GetReactors().Add(foundReferenceByCode);
        }
    }

    /// <inheritdoc />
    protected override string GetEntityName()
    {
        return _cadAppIdTableEntity.AppName;
    }

    /// <inheritdoc />
    protected override bool GetLockedFlag()
    {
        return false;
    }

    /// <inheritdoc />
    protected override bool GetEnabledFlag()
    {
        return true;
    }
}
