/// <summary>
/// Static catalogue of 24 readonly TagDescriptor constants, each built from a name string, a System
/// type and a boolean flag. Field names match their name strings except TextSummary, which carries
/// "PROP_SYNC_SESSION_CHANGES_APPLIED_INSERT". The types used are string, int, short, uint, ushort,
/// double, DateTime and byte[]. The flag is false for four entries (the template reference, the
/// timestamp, TextSummary and the recoverable-errors entry) and true for the other twenty. Every
/// descriptor is created once, by the type initializer, before the class is first used.
/// </summary>
internal static class CategoryCode
{
    public static readonly TagDescriptor PROP_SYNC_REPLCIA_ID = new TagDescriptor("PROP_SYNC_REPLCIA_ID", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_REPLICA_CREATE_VERSION = new TagDescriptor("PROP_SYNC_REPLICA_CREATE_VERSION", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_CREATE_VERSION = new TagDescriptor("PROP_SYNC_SCOPE_CREATE_VERSION", typeof(int), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_ID = new TagDescriptor("PROP_SYNC_SCOPE_ID", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_INSERT_VERSION = new TagDescriptor("PROP_SYNC_SCOPE_INSERT_VERSION", typeof(System.DateTime), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPENAME = new TagDescriptor("PROP_SYNC_SCOPENAME", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_ROWCOUNT = new TagDescriptor("PROP_SYNC_SCOPE_ROWCOUNT", typeof(System.DateTime), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_SCHEMA_DOC = new TagDescriptor("PROP_SYNC_SCOPE_SCHEMA_DOC", typeof(double), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_SCHEMA_DOC_CHECKSUM = new TagDescriptor("PROP_SYNC_SCOPE_SCHEMA_DOC_CHECKSUM", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_STATISTICS = new TagDescriptor("PROP_SYNC_SCOPE_STATISTICS", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_SYNCED_TO_REPLICA = new TagDescriptor("PROP_SYNC_SCOPE_SYNCED_TO_REPLICA", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_TEMPLATE_REFERENCE = new TagDescriptor("PROP_SYNC_SCOPE_TEMPLATE_REFERENCE", typeof(byte[]), false);
    public static readonly TagDescriptor PROP_SYNC_SCOPE_TIMESTAMP = new TagDescriptor("PROP_SYNC_SCOPE_TIMESTAMP", typeof(byte[]), false);
    public static readonly TagDescriptor PROP_SYNC_SESSION_CHANGES_APPLIED_CONFLICT = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_APPLIED_CONFLICT", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_CHANGES_APPLIED_FAILED_LOOPBACK = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_APPLIED_FAILED_LOOPBACK", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_CHANGES_APPLIED_GHOST = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_APPLIED_GHOST", typeof(int), true);
    public static readonly TagDescriptor TextSummary = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_APPLIED_INSERT", typeof(string), false);
    public static readonly TagDescriptor PROP_SYNC_SESSION_CHANGES_APPLIED_UPDATE = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_APPLIED_UPDATE", typeof(short), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_CHANGES_FAILED_CONSTRAINT = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_FAILED_CONSTRAINT", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_CHANGES_FAILED_DUPLICATE = new TagDescriptor("PROP_SYNC_SESSION_CHANGES_FAILED_DUPLICATE", typeof(System.DateTime), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_ENDTIME = new TagDescriptor("PROP_SYNC_SESSION_ENDTIME", typeof(string), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_ERROR_MESSAGE = new TagDescriptor("PROP_SYNC_SESSION_ERROR_MESSAGE", typeof(uint), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_ERRORS_FATAL = new TagDescriptor("PROP_SYNC_SESSION_ERRORS_FATAL", typeof(ushort), true);
    public static readonly TagDescriptor PROP_SYNC_SESSION_ERRORS_RECOVERABLE = new TagDescriptor("PROP_SYNC_SESSION_ERRORS_RECOVERABLE", typeof(string), false);
}
