/// <summary>
/// Mutable holder for a block's integer bounds X0..Y1, its unsigned width, height and block size,
/// an array of CodeBlockState and two TreeLayout instances. Every property only reads or writes its
/// backing field, with no validation and no derived values.
/// </summary>
internal sealed class CodeBlockInfo
{
	private int _x0;
	private int _x1;
	private int _y0;
	private int _y1;
	
	private uint _width; 
	private uint _height;
	private uint _blockSize;
	
	/// <summary>
	/// Null until CodeBlockDecoder is set. This class does not tie its length to Width, Height or
	/// BlockSize.
	/// </summary>
	private CodeBlockState[] _codeBlocks;
	private TreeLayout _inclTree;
	private TreeLayout _ismbTree;

	public int X0
	{
		get { return _x0; }
		set { _x0 = value; }
	}

	public int X1
	{
		get { return _x1; }
		set { _x1 = value; }
	}

	public int Y0
	{
		get { return _y0; }
		set { _y0 = value; }
	}

	public int Y1
	{
		get { return _y1; }
		set { _y1 = value; }
	}

	public uint Width
	{
		get { return _width; }
		set { _width = value; }
	}

	public uint Height
	{
		get { return _height; }
		set { _height = value; }
	}

	public uint BlockSize
	{
		get { return _blockSize; }
		set { _blockSize = value; }
	}

	public CodeBlockState[] CodeBlockDecoder
	{
		get { return _codeBlocks; }
		set { _codeBlocks = value; }
	}

	public TreeLayout InclusionTree
	{
		get { return this._inclTree; }
		set { _inclTree = value; }
	}

	public TreeLayout IsmbTree
	{
		get { return this._ismbTree; }
		set { _ismbTree = value; }
	}
}
