/*
 * Parses QuickTime atoms from a seekable stream into MovAtom trees. One scan method walks a byte
 * range, reads each atom header through CreateEmptyBox and then seeks past that atom's body. The
 * moov, meta and ilst atoms are scanned recursively so that they carry their children. Every step
 * moves the shared stream position, which is why each scan first seeks to its own start.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Formats.Video;

internal class MovAtomReader : Mp4BoxHandler<MovAtom>, IMovieMetadata, IAtomContainer
{
	/// <summary>
	/// This brand list is handed to the base class through GetCompatibleBrands.
	/// </summary>
	private List<string> compatibleBrands = new List<string>
	{
		"qt  "
	};

	public MovAtomReader(Stream stream)
		: base(stream)
	{
	}

	protected override List<string> GetCompatibleBrands()
	{
		return compatibleBrands;
	}

	protected override MovAtom CreateBox(long offset, long longSize, string type, bool isSizeLarge)
	{
		return new MovAtom(offset, longSize, type, isSizeLarge);
	}

	public bool __nccdca20e1bacaa6e151440d4()
	{
		return true;
	}

	public MovPackage GetMovPackage()
	{
		// Scans the whole stream from offset 0 for top-level atoms of any type.
		MovAtom[] children = GetChildAtoms().ToArray();
		return new MovPackage(children, ActiveStream());
	}

	public void __nccdca20e1bacaa6e151440d4(MovPackage package)
	{
	}

	public void Reset()
	{
	}

	private List<MovAtom> GetChildAtoms()
	{
		return __nc777ccbe91255ec99e3b1fb3(null, 0L, ActiveStream().Length);
	}

	protected MovAtom CreateContainerAtom(long offset, long longSize, string type, bool isSizeLarge, MovAtom[] children)
	{
		return new MovAtom(offset, longSize, type, isSizeLarge, children);
	}

	private bool IsLoadedAtom(string type)
	{
		return type == "moov" || type == "meta" || type == "ilst";
	}

	/// <summary>
	/// Reads one header at the current position: a 4-byte size, a 4-byte type and, when the size is
	/// 1, an 8-byte size that replaces it; a size of 0 means the atom runs to the end of the
	/// stream.
	/// </summary>
	internal override MovAtom CreateEmptyBox()
	{
		long position = ActiveStream().Position;
		long num = GetConverter().arhd(ActiveStream(), 4);
		if (num == 0L)
		{
			num = ActiveStream().Length - position;
		}

		string type = GetConverter().arhc(ActiveStream(), 4);
		bool isSizeLarge = false;
		if (num == 1L)
		{
			num = GetConverter().arhf(ActiveStream(), 8);
			isSizeLarge = true;
		}

		if (IsLoadedAtom(type))
		{
			// Children span from just after the header to the atom's end; e.g. an atom at 100 with
			// extended size 40 has a 16-byte header, so its children are scanned from 116 over 24
			// bytes.
			List<MovAtom> children = __nc777ccbe91255ec99e3b1fb3(null, ActiveStream().Position, position + num - ActiveStream().Position);
			return CreateContainerAtom(position, num, type, isSizeLarge, children.ToArray());
		}

		return CreateBox(position, num, type, isSizeLarge);
	}

	/// <summary>
	/// Follows the given types as a path, taking the first match at each level and then searching
	/// only inside its payload; the deepest atom ends on top, and a missing level yields an empty
	/// stack.
	/// </summary>
	internal override Stack<MovAtom> FindBoxes(params string[] atomTypes)
	{
		Stack<MovAtom> stack = new Stack<MovAtom>();
		long offset = 0L;
		long length = ActiveStream().Length;
		for (int i = 0; i < atomTypes.Length; i++)
		{
			List<MovAtom> atoms = __nc777ccbe91255ec99e3b1fb3(atomTypes[i], offset, length);
			if (atoms.Count == 0)
			{
				stack.Clear();
				return stack;
			}

			MovAtom atom = atoms[0];
			stack.Push(atom);
			offset = Mp4BoxHandler<MovAtom>.GetPayloadOffset(atom);
			length = Mp4BoxHandler<MovAtom>.GetPayloadSize(atom);
		}

		return stack;
	}

	internal override List<MovAtom> __nc777ccbe91255ec99e3b1fb3(string type, long offset, long length)
	{
		ActiveStream().Seek(offset, SeekOrigin.Begin);
		List<MovAtom> list = new List<MovAtom>();
		// Scanning stops once fewer than 8 bytes, one basic header, remain; for offset 0 and
		// length 100 it continues only while the position is below 92.
		long num = offset + length - 4 - 4;
		while (ActiveStream().Length > num && ActiveStream().Position < num)
		{
			MovAtom atom = CreateEmptyBox();
			// A size under 8, or one whose end would overflow long, ends the scan, which also
			// keeps the seek below from staying in place or going past long.MaxValue.
			if (atom.LongSize < 8 || atom.LongSize > long.MaxValue - atom.Offset)
			{
				break;
			}

			// A null or empty type matches every atom.
			if (string.IsNullOrEmpty(type) || atom.Type == type)
			{
				list.Add(atom);
			}

			ActiveStream().Seek(atom.Offset + atom.LongSize, SeekOrigin.Begin);
		}

		return list;
	}
}
