internal sealed partial class DocumentNodeChangeHandler : ZenbeMex.INodeChangingCallback
{
	/// <summary>
	/// Set only by the constructor and hidden from debugger views.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ZenbeMex.Document document;

	internal DocumentNodeChangeHandler(ZenbeMex.Document document)
	{
		this.document = document;
	}

	/// <summary>
	/// Holds both bookmark boundary types, start before end, in one static array that every handler
	/// shares.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly ZenbeMex.NodeType[] bookmarkNodeTypes = new ZenbeMex.NodeType[2]
	{
		ZenbeMex.NodeType.BookmarkStart,
		ZenbeMex.NodeType.BookmarkEnd
	};

	private sealed partial class BookmarkPair
	{
		private ZenbeMex.CompositeNode container;

		private ZenbeMex.Node node;

		/// <summary>
		/// Each argument is handed to elaj in turn, container first and node second.
		/// </summary>
		internal BookmarkPair(ZenbeMex.CompositeNode container, ZenbeMex.Node node)
		{
			elaj(container);
			elaj(node);
		}
	}
}
