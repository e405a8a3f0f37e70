/// <summary>
/// The wrapper class for reading from the underlying MAPI message container.
/// </summary>
internal sealed class MapiMessageLoader : global::LazyLoader<global::Aspose.Email.Mapi.MapiMessage>
{
    /// <summary>
    /// Holds the object that the static constructor finds in the Aspose.Email assembly.
    /// SetLoadOption hands its arguments to this object through Equals.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly object optionSetter;

    /// <summary>
    /// Runs once per type, so the assembly search happens at most once, before any load.
    /// </summary>
    static MapiMessageLoader()
    {
        object[] args = new object[4] { 5185881313638174555L, 4959137628238922917L, 3139819267838592250L, 6502984783339276723L };
        global::System.Type[] parameterTypes = new global::System.Type[4]
        {
            typeof(long),
            typeof(long),
            typeof(long),
            typeof(long)
        };
        optionSetter = global::ByteHelper.FindInstance(typeof(global::Aspose.Email.MailMessage).Assembly, parameterTypes, args);
    }

    protected override global::Aspose.Email.Mapi.MapiMessage LoadValue()
    {
        // Rewinds the stream, because earlier reads may have moved its position and Load reads
        // from the current one.
        GetStream().Seek(0L, global::System.IO.SeekOrigin.Begin);
        global::Aspose.Email.LoadOptions loadOptions = new global::Aspose.Email.MsgLoadOptions();
        loadOptions.PreserveEmbeddedMessageFormat = true;
        // Runs before Load so the option affects this load.
        SetLoadOption(loadOptions, true, null);
        return global::Aspose.Email.Mapi.MapiMessage.Load(GetStream(), loadOptions);
    }

    protected override void OnValueReleased(global::Aspose.Email.Mapi.MapiMessage container)
    {
        container.Dispose();
    }

    private static void SetLoadOption(global::Aspose.Email.LoadOptions loadOptions, bool value, string name)
    {
        // Packs the options, the flag and the encoded name into one array for optionSetter. The
        // Equals result is discarded.
        object[] args = new object[3] { loadOptions, value, global::ByteHelper.XorEncodeSingle(name, 30) };
        optionSetter.Equals(args);
    }
}
