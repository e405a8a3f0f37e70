/*
 * Settings whose constructor seeds lwo and lwp from DefaultProvider and selects in-memory storage.
 */
using System;
using System.Xml.Serialization;

[TagAttribute(FlagKind.Included)]
internal class DocumentDefaults : SettingsBase
{
    public DocumentDefaults()
    {
        lwo = DefaultProvider.nyh();
        lwp = DefaultProvider.nti();
        lws = StorageMode.Memory;
    }
}
