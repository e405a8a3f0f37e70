/// <summary>
///     Represents a record of a single operation
/// </summary>
internal sealed class OperationRecord : ProgressEventArgs
{
    /// <summary>
    ///     Index of the record
    /// </summary>
    private int index;

    /// <summary>
    ///     Label of the record
    /// </summary>
    private string label;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OperationRecord" /> class.
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="isCommand">
    ///     Value indicating whether the record is a command rather than a basic command
    /// </param>
    /// <param name="code">
    ///     Code of the record
    /// </param>
    /// <param name="index">
    ///     Index of the record
    /// </param>
    /// <param name="options">
    ///     Options of the record
    /// </param>
    /// <param name="label">
    ///     Label of the record
    /// </param>
    internal OperationRecord(
        string name,
        bool isCommand,
        int code,
        int index,
        CipherOptions options,
        string label)
        : base(name, isCommand ? ObjectKind.Command : ObjectKind.BasicCommand)
    {
        // The command flag picks between the two command kinds; other kinds come from the factory
        // methods.
        this.SetCode(code);
        this.SetStage(options);
        this.index = index;
        this.label = label;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="OperationRecord" /> class.
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="kind">
    ///     Kind of the record
    /// </param>
    internal OperationRecord(string name, ObjectKind kind)
        : base(name, kind)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="OperationRecord" /> class.
    /// </summary>
    internal OperationRecord()
    {
    }

    /// <summary>
    ///     Creates a command record
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="options">
    ///     Options of the record
    /// </param>
    /// <param name="label">
    ///     Label of the record
    /// </param>
    /// <returns>
    ///     Created record
    /// </returns>
    internal static OperationRecord CreateCommand(string name, CipherOptions options, string label)
    {
        // Records made by the factory methods leave the index at 0.
        OperationRecord record = new OperationRecord(name, ObjectKind.Command);
        record.SetStage(options);
        record.label = label;
        return record;
    }

    /// <summary>
    ///     Creates a wide command record
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="options">
    ///     Options of the record
    /// </param>
    /// <param name="label">
    ///     Label of the record
    /// </param>
    /// <returns>
    ///     Created record
    /// </returns>
    internal static OperationRecord CreateWideCommand(string name, CipherOptions options, string label)
    {
        OperationRecord record = new OperationRecord(name, ObjectKind.WideCommand);
        record.SetStage(options);
        record.label = label;
        return record;
    }

    /// <summary>
    ///     Creates a basic command record
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="options">
    ///     Options of the record
    /// </param>
    /// <param name="label">
    ///     Label of the record
    /// </param>
    /// <returns>
    ///     Created record
    /// </returns>
    internal static OperationRecord CreateBasicCommand(string name, CipherOptions options, string label)
    {
        OperationRecord record = new OperationRecord(name, ObjectKind.BasicCommand);
        record.SetStage(options);
        record.label = label;
        return record;
    }

    /// <summary>
    ///     Creates a labeled record
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="label">
    ///     Label of the record
    /// </param>
    /// <returns>
    ///     Created record
    /// </returns>
    internal static OperationRecord CreateLabeled(string name, string label)
    {
        OperationRecord record = new OperationRecord(name, ObjectKind.Labeled);
        record.label = label;
        return record;
    }

    /// <summary>
    ///     Creates an alternative labeled record
    /// </summary>
    /// <param name="name">
    ///     Name of the record
    /// </param>
    /// <param name="label">
    ///     Label of the record
    /// </param>
    /// <returns>
    ///     Created record
    /// </returns>
    internal static OperationRecord CreateLabeledAlt(string name, string label)
    {
        OperationRecord record = new OperationRecord(name, ObjectKind.LabeledAlt);
        record.label = label;
        return record;
    }

    /// <summary>
    ///     Creates a range command record
    /// </summary>
    /// <param name="name">
    ///     Name of the record, also used as its message
    /// </param>
    /// <param name="options">
    ///     Options of the record
    /// </param>
    /// <param name="bytesTotal">
    ///     Total number of bytes
    /// </param>
    /// <param name="bytesDone">
    ///     Number of processed bytes
    /// </param>
    /// <returns>
    ///     Created record
    /// </returns>
    internal static OperationRecord CreateRangeCommand(string name, CipherOptions options, long bytesTotal, long bytesDone)
    {
        OperationRecord record = new OperationRecord(name, ObjectKind.RangeCommand);
        // The name doubles as the progress message for range records.
        record.SetMessage(name);
        record.SetStage(options);
        // Byte totals are only set for range records; other kinds leave them unset.
        record.SetBytesTotal(bytesTotal);
        record.SetBytesDone(bytesDone);
        return record;
    }

    /// <summary>
    ///     Gets index of the record
    /// </summary>
    /// <returns>
    ///     Index of the record
    /// </returns>
    public int GetIndex()
    {
        return this.index;
    }

    /// <summary>
    ///     Gets label of the record
    /// </summary>
    /// <returns>
    ///     Label of the record
    /// </returns>
    public string GetLabel()
    {
        // May be null for records built without a label.
        return this.label;
    }
}
