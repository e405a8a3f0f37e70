/*
 * Document factory that gives out sessions, connections and record views. Open, GetConnection and
 * both BeginEdit methods build a new object on every call. GetCursor, GetSettings and GetOptions
 * go through a single reader, created on first use and kept until disposal. The constructor logs
 * which of two handle modes is active. GetTransaction keeps one KeyFactory in a static field for
 * all instances.
 */
using System;
using System.Diagnostics;

internal partial class FilterFactoryBase : DocumentFactoryBase {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDocumentReader reader;

	public FilterFactoryBase() {
		int mode = HandleUtility.GetHandleMode();
		Logger.Log(StringTable2.Lookup(-2077914716), new object[] {
			mode != 0 ? StringTable2.Lookup(-2076537134) : StringTable2.Lookup(-2076532410)
		});
	}

	/// <summary>
	/// Chooses a CipherSession when ItemStore reports itself available and a ManagedDocumentReader
	/// otherwise. The choice is made once and cached.
	/// </summary>
	private IDocumentReader GetReader() {
		if (reader == null) {
			if (ItemStore.IsAvailable(IntPtr.Zero)) {
				reader = new CipherSession();
			}
			else {
				reader = new ManagedDocumentReader();
			}
		}
		return reader;
	}

	public override IDocumentSession Open(int first, int second, int third, int fourth, string name, CodeResult code, CreateFlags flags, ControlContainer container) =>
		new DocumentSession(first, second, third, fourth, name, code, flags, container);

	public override IEvaluator2 GetConnection() => new Evaluator();

	public override IRawSession BeginEdit(CodeResult code, INativeHandleHolder handleHolder, IRawSession parent, bool readOnly, int offset, int length, AccessFlags2 access) =>
		new CacheSession(code, handleHolder, parent, readOnly, offset, length, access);

	public override IRawSession BeginEditRange(ConnectionKey key, INativeHandleHolder handleHolder, IRawSession parent, bool readOnly, int offset, int length, AccessFlags2 access) =>
		new CacheSession(key, handleHolder, parent, readOnly, offset, length, access);

	/// <summary>
	/// The KeyFactory is built from the shared InstanceHolder's CreateKey on the first call and
	/// returned from the static cache afterwards.
	/// </summary>
	public override ConnectionProxy.KeyFactory GetTransaction() => InstanceHolder.cachedItem ?? (InstanceHolder.cachedItem = new ConnectionProxy.KeyFactory(InstanceHolder.Instance.CreateKey));

	public override IIndexedSource2 GetCursor() => GetReader().GetRecords();

	public override IPointProvider GetSettings() => GetReader().GetPages();

	public override IIndexLookup GetOptions() => GetReader().GetCatalog();

	/// <summary>
	/// The reader is disposed only on explicit disposal, and only if it was created. The field is
	/// reset so that a later GetReader call would create a new one.
	/// </summary>
	protected override void DisposeCore(bool disposing) {
		base.DisposeCore(disposing);
		if (disposing && reader != null) {
			reader.Dispose();
			reader = null;
		}
	}

	[Serializable]
	private sealed partial class InstanceHolder {
		public static ConnectionProxy.KeyFactory cachedItem;
		public static readonly InstanceHolder Instance = new InstanceHolder();
	}
}
