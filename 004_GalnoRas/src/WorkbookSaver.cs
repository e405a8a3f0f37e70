/// <summary>
/// Saves data into a workbook through the merge context. The Save overloads wrap a single data item
/// and its options string into one-element arrays and pass them to SaveWithOptions. SaveWithOptions
/// rejects a null workbook, then gives the worksheet writer and the style writer one shared
/// SaveContext2 per call. PreserveStyles is held in a local field, while the other flag bits are
/// packed into the context through BitPacker and the layout table, and GetFlags merges both parts
/// back. Equals passes object arrays to the context before comparing. The global switch is static
/// state on MergeContext2.
/// </summary>
internal sealed class WorkbookSaver
{
	private readonly MergeContext2 context;
	private readonly WorkbookEngine engine;
	private bool preserveStyles;

	public WorkbookSaver()
	{
		context = new MergeContext2();
		engine = new WorkbookEngine(context);
	}

	private static readonly long[] layout = new long[] { BitPacker.PackInts(1, 1), BitPacker.PackInts(4, 2) };

	public bool Save(Aspose.Cells.Workbook workbook, object data)
	{
		return this.Save(workbook, data, (string)null);
	}

	public bool Save(Aspose.Cells.Workbook workbook, object data, string options)
	{
		return this.SaveWithOptions(workbook, new object[] { data }, new string[] { options });
	}

	[MarkerAttribute2(true)]
	public bool SaveWithOptions(Aspose.Cells.Workbook workbook, object[] data, string[] options)
	{
		ArgumentGuard.alts(workbook, "workbook");
		SaveContext2 saveContext = new SaveContext2();
		return context.bvbm(options, data, new WorksheetWriter(workbook, saveContext), new CellStyleWriter(workbook, saveContext, preserveStyles));
	}

	public sealed override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public sealed override bool Equals(object obj)
	{
		if (obj is object[])
			context.bvbn((object[])obj);
		return base.Equals(obj);
	}

	public ILoadOptions2 GetFlags()
	{
		ILoadOptions2 r = (ILoadOptions2)BitPacker.ReadLowBits((int)context.bvbm(), layout);
		if (preserveStyles)
		{
			r |= ILoadOptions2.PreserveStyles;
		}
		return r;
	}

	public void SetFlags(ILoadOptions2 flags)
	{
		preserveStyles = (flags & ILoadOptions2.PreserveStyles) != 0;
		context.bvbm((OptionValue)BitPacker.ReadHighBits((int)flags, layout));
	}

	public WorkbookEngine Engine()
	{
		return engine;
	}

	public static bool IsGlobalEnabled()
	{
		return MergeContext2.bvbo();
	}

	public static void SetGlobalEnabled(bool value)
	{
		MergeContext2.bvbm(value);
	}
}
