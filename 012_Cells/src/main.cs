/*
 * Turns transform attribute text into GDI+ matrices, fits a rectangle into a viewport, copies
 * cipher output into byte buffers, walks an ordered chain of entries through a fixed series of
 * helper steps, and reads values from a BigEndianReader. In TransformParser, ApplyTransform calls
 * BuildMatrix, which calls SplitTransforms. SplitTransforms returns a Hashtable keyed 0, 1, 2 … in
 * source order, and BuildMatrix reads it back by those keys. ChainBuilder keeps per-level lists,
 * counters and the current tree node as state, and updates them from the last entry to the first.
 * The remaining classes are thin wrappers that delegate to the object they were built with.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class TransformParser
{
	#region Fields

	/// <summary>
	/// Parameters of the names that BuildMatrix maps to Translate and to a full Matrix multiply are
	/// computed through this evaluator's bakr, not parsed as plain floats.
	/// </summary>
	private ExpressionEvaluator evaluator;

	#endregion

	#region Constructors

	internal TransformParser(ExpressionEvaluator a)
	{
		evaluator = a;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Returns b whenever TryParseFloat reports failure, so callers choose the fallback, for
	/// example 1 for the diagonal matrix terms and 0 elsewhere.
	/// </summary>
	internal static float ParseNumber(string a, float b)
	{
		float val;
		if(!StringConverter.TryParseFloat(a, out val))
			{
			return b;
		}
		return val;
	}

	internal static float ParseValue(string a)
	{
		return ParseNumber(a, 0f);
	}

	/// <summary>
	/// Reads one attribute of the node as text, builds its matrix and folds it into b's transform
	/// when b is a ShapeElement4.
	/// </summary>
	internal void ApplyTransform(ElementNode6 a, IDrawable b, SizeF size)
	{
		ShapeElement4 wm = null;
		Matrix matrix = BuildMatrix(a.GetAttributes()[StringPool.Lookup(-187748663)].ToString(), size);

		// A failed cast is swallowed, so any other drawable is left unchanged; a null b casts to
		// null and is skipped too.
		try
		{
			wm = (ShapeElement4)b;	
		} 
		catch(System.InvalidCastException)
		{
		}
		
		if (wm != null)
		{
			if (wm.GetTransform() != null)
			{
				// Matrix.Multiply defaults to MatrixOrder.Prepend, so the new matrix acts on
				// points before the transform already present.
				wm.GetTransform().Multiply(matrix);
			}				
			else
			{
				wm.SetTransform(matrix);	
			}
		}
	}
	
	/// <summary>
	/// Each Matrix call below also prepends, so later entries in the text act on points first, and
	/// the result matches applying the listed transforms left to right as nested coordinate
	/// systems.
	/// </summary>
	internal Matrix BuildMatrix(string a, SizeF size)
	{
		string text;  // name of the transformation
		float[] param;  // parameters for current transformation
		Matrix matrix = new Matrix();

		Hashtable list = SplitTransforms(a, size);

		// The indexer works here only because SplitTransforms uses consecutive int keys from 0;
		// names that match no branch leave the matrix unchanged.
		for (int i = 0; i < list.Count; i++)
		{
			TransformEntry item = (TransformEntry)list[i];

			text = item.bjfj;
			param = item.bjfk;

			if (text == StringPool.Lookup(-187938586))
			{
				matrix.Rotate(param[0]);
			}
			else if (text == StringPool.Lookup(-187938794))
			{
				matrix.Translate(param[0], param[1]);
			}
			else if (text == StringPool.Lookup(-187938571))
			{
				matrix.Scale(param[0], param[1]);
			}
			else if (text == StringPool.Lookup(-188055330))
			{
				matrix.Shear(param[0], param[1]);
			}
			else if (text == StringPool.Lookup(-188055390))
			{
				// The two values are angles in degrees turned into shear factors, e.g. 45 gives
				// tan(π/4) = 1.
				matrix.Shear((float)Math.Tan(param[0] / 180.0f * Math.PI), (float)Math.Tan(param[1] / 180.0f * Math.PI));
			}
			else if (text == StringPool.Lookup(-187938607))
			{
				// The six values go to the Matrix constructor as m11, m12, m21, m22, dx, dy.
				matrix.Multiply( new Matrix(param[0], param[1], param[2], param[3], param[4], param[5]));
			}
		}

		return matrix;
	}

	/// <summary>
	/// Splitting on the six transform names leaves only the parameter text between them. Each name
	/// is then recovered by looking back from where its parameter text starts.
	/// </summary>
	internal Hashtable SplitTransforms(string a, SizeF size)
	{
		string[] subtransforms; // list of subtransformations

		Hashtable transforms = new Hashtable();

		int key = 0;
		int len = 0;

		string[] transformList = a.Split(
		new string[] {StringPool.Lookup(-187938586), StringPool.Lookup(-187938794), StringPool.Lookup(-187938571), StringPool.Lookup(-188055330), StringPool.Lookup(-188055390), StringPool.Lookup(-187938607)},
		StringSplitOptions.RemoveEmptyEntries);

		int pos;
		len = 0;
		int siz;
		int searchFrom = 0;
		for (siz=0; siz<transformList.Length; siz++)
		{
			string elem = transformList[siz];
			if (elem.Trim().Length == 0) continue;
			// IndexOf searches from the end of the previous piece, so two transforms with
			// identical parameter text each resolve to their own position and name.
			int inde = a.IndexOf(elem, searchFrom);
			searchFrom = inde + elem.Length;
			// Walks left from the parameter text to the nearest space, comma or ')'. The name lies
			// between that character and the text, and if none is found, len ends at 0 and the
			// name starts at the beginning of the string.
			for (pos = inde; pos >= 0; pos--)
			{
				len = pos;
				if(a[pos]==' '||a[pos]==','||a[pos]==')')
					break;
			}
			string name = a.Substring(len, inde - len).Trim().Replace(StringPool.Lookup(-187749581), string.Empty).Replace(StringPool.Lookup(-187749573), string.Empty);
			string valuee = elem.Replace(StringPool.Lookup(-187749581), string.Empty).Replace(StringPool.Lookup(-187749573), string.Empty).Trim();
			// Only the Translate-mapped and Matrix-mapped names use the evaluator; every other
			// name is parsed with ParseValue, which yields 0 on bad input.
			bool isFloat = name != StringPool.Lookup(-187938794) && name != StringPool.Lookup(-187938607);

			subtransforms = GeometryUtil.SplitByAny(valuee, new string[]{StringPool.Lookup(-187725979), StringPool.Lookup(-187746057)});

			// With one value, the second defaults to 0 for the Translate name and to the first
			// value otherwise, so a single 2 for Scale becomes (2, 2).
			if(subtransforms.Length <= 2)
			{
				float p1 = isFloat ? ParseValue(subtransforms[0]) : (float)evaluator.bakr(subtransforms[0], String.Empty, null);
				float p2 = 0;
				if(subtransforms.Length > 1)
					p2 = isFloat ? ParseValue(subtransforms[1]) : (float)evaluator.bakr(subtransforms[1], String.Empty, null);
				else
					p2 = (name == StringPool.Lookup(-187938794)) ? 0: p1;
			
				transforms.Add(key ++, new TransformEntry(name, new float[]{p1, p2}));
			}
			else if(subtransforms.Length == 3 && name == StringPool.Lookup(-187938586)) //  (angle cx cy)
			{
				// Expands to three entries for rotation about a point: for 90 10 20 it adds
				// Translate(10,20), Rotate(90), Translate(-10,-20). Because each prepends, points
				// are moved by (-10,-20), rotated, then moved back.
				transforms.Add(key ++, new TransformEntry(StringPool.Lookup(-187938794), new float[]{(float)evaluator.bakr(subtransforms[1], String.Empty, null), (float)evaluator.bakr(subtransforms[2], String.Empty, null)}));
				transforms.Add(key ++, new TransformEntry(StringPool.Lookup(-187938586), new float[]{ParseValue(subtransforms[0])}));
				transforms.Add(key ++, new TransformEntry(StringPool.Lookup(-187938794), new float[]{(float)-evaluator.bakr(subtransforms[1], String.Empty, null), (float)-evaluator.bakr(subtransforms[2], String.Empty, null)}));

			}
			else if(name == StringPool.Lookup(-187938607))
			{
				// Unparsable diagonal terms fall back to 1 and off-diagonal ones to 0. Any other
				// name with more than two values adds no entry.
				transforms.Add(key ++, new TransformEntry(StringPool.Lookup(-187938607), 
					new float[]{ParseNumber(subtransforms[0], 1), ParseValue(subtransforms[1]), ParseValue(subtransforms[2]), ParseNumber(subtransforms[3], 1), (float)evaluator.bakr(subtransforms[4], String.Empty, null), (float)evaluator.bakr(subtransforms[5], String.Empty, null)}));
			}
		}
		return transforms;
	}

	/// <summary>
	/// a holds x, y, width and height of the source box. The first key scales each axis separately;
	/// the others scale both axes by one factor and place the leftover space at the start, middle
	/// or end.
	/// </summary>
	internal Matrix ComputeViewBox(float[] a, float viewportWidth, float viewportHeight, string preserveRatio)
	{
		Matrix matrix = new Matrix();
		float scale;
		float coofX = a[2] / a[3];
		float coofY = viewportWidth / viewportHeight;
		if (preserveRatio == StringPool.Lookup(-187703450))
		{
			matrix.Scale(viewportWidth / a[2], viewportHeight / a[3]);
			matrix.Translate(-a[0], -a[1]);
		}
		else if (coofX < coofY)
		{
			// The box is relatively narrower than the viewport, so height sets the scale and the
			// horizontal slack a[2] - viewportWidth*a[3]/viewportHeight is negative or zero.
			scale = viewportHeight / a[3];
			matrix.Scale(scale, scale);
			
			if (preserveRatio == StringPool.Lookup(-188055369)
				|| preserveRatio == StringPool.Lookup(-188055420)
				|| preserveRatio == StringPool.Lookup(-188055403))
			{
				matrix.Translate(-a[0], -a[1]);
			}
			else if (preserveRatio == StringPool.Lookup(-188055398)
				|| preserveRatio == StringPool.Lookup(-188054677)
				|| preserveRatio == StringPool.Lookup(-188054664))
			{
				// Example: box 0 0 100 200 in 400×400 gives scale 2 and slack -100, so x is
				// shifted by 50 box units (100 pixels), centring the 200-pixel-wide content.
				matrix.Translate(-a[0] - (a[2] - viewportWidth * a[3] / viewportHeight) / 2, -a[1]);
			}
			else
			{
				matrix.Translate(-a[0] - (a[2] - viewportWidth * a[3] / viewportHeight), -a[1]);
			}
		}
		else
		{
			// Also taken when the aspect ratios are equal; the vertical slack is then 0, so every
			// key gives the same offset.
			scale = viewportWidth / a[2];
			matrix.Scale(scale, scale);
			if (preserveRatio == StringPool.Lookup(-188055369)
				|| preserveRatio == StringPool.Lookup(-188055398)
				|| preserveRatio == StringPool.Lookup(-188054711))
			{
				matrix.Translate(-a[0], -a[1]);
			}
			else if (preserveRatio == StringPool.Lookup(-188055420)
				|| preserveRatio == StringPool.Lookup(-188054677)
				|| preserveRatio == StringPool.Lookup(-188054690))
			{
				matrix.Translate(-a[0], -a[1] - (a[3] - viewportHeight * a[2] / viewportWidth) / 2);
			}
			else
			{
				matrix.Translate(-a[0], -a[1] - (a[3] - viewportHeight * a[2] / viewportWidth));
			}
		}
		return matrix;
	}
	#endregion
}

/// <summary>
/// Exposes the cipher's output as bytes sized by kiv and filled by kiu.
/// </summary>
internal sealed class ByteWriter : ByteResult
{
	private readonly BlockCipher3 cipher;

	public ByteWriter(BlockCipher3 a)
	{
		cipher = a;
	}

	/// <summary>
	/// Allocates a new array and calls kiu again on every call.
	/// </summary>
	public byte[] GetBytes()
	{
		byte[] result;

		result = new byte[cipher.kiv()];
		cipher.kiu(result, 0);

		return result;
	}

	/// <summary>
	/// Array.CopyTo throws ArgumentException when a has fewer than temp.Length bytes after offset
	/// b; the return value is the count written.
	/// </summary>
	public int WriteTo(byte[] a, int b)
	{
		int result;

		byte[] temp;

		temp = this.GetBytes();
		temp.CopyTo(a, b);

		result = temp.Length;

		return result;
	}

}

internal sealed class ParseState3
{
	#region Fields

	internal char leftDelimiter;
	internal char rightDelimiter;
	internal char separator;
	internal int offset;
	/// <summary>
	/// width starts at 1, while the delimiters default to '\0' and offset to 0 until a caller sets
	/// them.
	/// </summary>
	internal int width = 1;

	#endregion

}

internal sealed class ChainBuilder
{
	#region Publics

	/// <summary>
	/// Needs b.azus() non-null and a non-empty a.aqgx(). Entries are processed from the last index
	/// down to 0, and the first index at which a step fails is carried in each
	/// CollectionIndexException.
	/// </summary>
	public ResourceTriple BuildChain(ChainSource a, ChainOptions b)
	{
		MatchResult match = null;

		if (b.azus() == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188366371), StringPool.Lookup(-187752330));
		}

		if (a.aqgx().Count == 0)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188366738), null, a, 0);
		}

		ErrorList trustedList = b.azuu();
		Exception ex;
		// Every failure in this block, including the exception thrown for a null match, is
		// rewrapped with index Count - 1 and only the inner exception of the original is kept.
		try
		{
			match = EntryResolver.FindMatchingEntry((CertificateData)a.aqgx()[a.aqgx().Count - 1], b.azus());
			if (null== match)
			{
				throw new CollectionIndexException(StringPool.Lookup(-188366773), null, a, -1);
			}
			
			CertificateData lastBlock = match.cbty();
			ValidateNode(lastBlock);
		}
		catch(Exception e)
		{
			ex=e;
			throw new CollectionIndexException(ex.Message, ex.InnerException, a, a.aqgx().Count - 1);
		}

		int index = 0;
		// There is one list per level plus one, and level 0 holds the root node built just below.
		IList[] ilArr = new IList[a.aqgx().Count+1];
		for (int i = 0; i < ilArr.Length; i++)
		{
			ilArr[i] = StreamUtil.CreateArrayList();
		}

		TreeNode currentNamespaceNode;
		EnumerableWrapper scope = new EnumerableWrapper();
		scope.Add(MetadataHelper.aena);
		currentNamespaceNode = new TreeNode(StreamUtil.CreateArrayList(), 0, scope, null, new EnumerableWrapper(), MetadataHelper.aena, false);

		ilArr[0].Add(currentNamespaceNode);

		alh evaluatedNames = new alh();
		EnumerableWrapper nodes = new EnumerableWrapper();

		int threadId;
		// Each counter starts at 0 when its option flag is set, or else at Count + 1.
		if (b.azun())
		{
			threadId = 0;
		}
		else
		{
			threadId = a.aqgx().Count + 1;
		}
		int nameThreadId;
		if (b.azuo())
		{
			nameThreadId = 0;
		}
		else
		{
			nameThreadId = a.aqgx().Count + 1;
		}
		int predicateThreadId;
		if (b.azup())
		{
			predicateThreadId = 0;
		}
		else
		{
			predicateThreadId = a.aqgx().Count + 1;
		}		

		CertificateData currentBlock = match.cbty();
		AlternateKey activeBlock;
		FlaggedEquatable oldResult;

		try
		{
			if(currentBlock!=null)				
			{
				activeBlock=currentBlock.bvcn();
				oldResult=currentBlock.bvdc();
			}				
			else				
			{
				activeBlock=new AlternateKey(match.cbua());
				oldResult=match.cbub();
			}
		}
		catch(System.ArgumentException ex0)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188366842), ex0, a, -1);
		}
		
		try
		{
			EntryResolver.ResolveNode(oldResult);
		}
		catch(CollectionIndexException ex1)
		{
			throw new CollectionIndexException(StringPool.Lookup(-188366594), ex1,a,-1);
		}

		int nextThreadLevel = a.aqgx().Count;

		ChainBuilder2 var = b.azut();
		if (var != null && !var.nla((CertificateData)a.aqgx()[0]))	
		{
			throw new CollectionIndexException(StringPool.Lookup(-188366718), null, a, 0);
		}
		
		IList newEvaluatedNames = b.azuv();

		IEnumerator nameEnumerator;
		nameEnumerator= newEvaluatedNames.GetEnumerator();
		while (nameEnumerator.MoveNext())
		{
			((CloneableBase)nameEnumerator.Current).SetDirty(false);
		}
		
		CertificateData currentNode = null;			
		for (index = a.aqgx().Count - 1; index >= 0; index--)
		{
			// Counts levels from the end: index Count-1 is level 1 and index 0 is level Count, so
			// the block below runs for every entry except the one at index 0.
			int currentThreadLevel = a.aqgx().Count - index;
			currentNode = (CertificateData)a.aqgx()[index];
			try
			{
				ValidateNode(currentNode);
			}
			catch(Exception ex2)
			{
				throw new CollectionIndexException(ex2.Message, ex2.InnerException, a, index);
			}

			MetadataHelper.aene(a, b, index, oldResult, activeBlock, currentBlock);
			MetadataHelper.aene(a, index, evaluatedNames);
			currentNamespaceNode = MetadataHelper.aene(a, index, nodes, currentNamespaceNode, ilArr, nameThreadId);
			currentNamespaceNode = MetadataHelper.aene(a, index, currentNamespaceNode);
			MetadataHelper.aene(a, index, currentNamespaceNode, threadId);

			if(currentThreadLevel!= a.aqgx().Count)
			{
				// A node whose bvck() is 1 is accepted only at level 1 and only if it equals the
				// matched entry; it then skips all state updates.
				if(currentNode!=null && currentNode.bvck()==1)
				{
					if(currentThreadLevel!=1 || !currentNode.Equals(match.cbty()))
						throw new CollectionIndexException(StringPool.Lookup(-188365987), null, a, index);
				}
				else
				{
					MetadataHelper.aene(a, index);

					currentNamespaceNode = MetadataHelper.aene(
						a, index,
						ilArr,
						currentNamespaceNode, predicateThreadId);

					MetadataHelper.aenf(a, index, evaluatedNames);

					threadId = MetadataHelper.aenj(a, index, threadId);
					predicateThreadId = MetadataHelper.aenk(a, index, predicateThreadId);
					nameThreadId = MetadataHelper.aenl(a, index, nameThreadId);

					threadId = MetadataHelper.aene(a, index, threadId);
					predicateThreadId = MetadataHelper.aenf(a, index, predicateThreadId);
					nameThreadId = MetadataHelper.aeng(a, index, nameThreadId);

					MetadataHelper.aenf(a, index);
					nextThreadLevel = MetadataHelper.aenh(a, index, nextThreadLevel);
					nextThreadLevel = MetadataHelper.aeni(a, index, nextThreadLevel);
					MetadataHelper.aeng(a, index);

					// Ten AlertData values are removed from the node's list before it is passed
					// on, and a null list becomes an empty one.
					ErrorList nextNode = currentNode.afwm();
					if(nextNode!=null)
					{
						EnumerableWrapper filtered = new EnumerableWrapper((IEnumerable)nextNode);
						filtered.Remove(AlertData.boyx.bpmt());
						filtered.Remove(AlertData.bozl.bpmt());
						filtered.Remove(AlertData.bozm.bpmt());
						filtered.Remove(AlertData.bozr.bpmt());
						filtered.Remove(AlertData.bozh.bpmt());
						filtered.Remove(AlertData.bozg.bpmt());
						filtered.Remove(AlertData.bozo.bpmt());
						filtered.Remove(AlertData.bozb.bpmt());
						filtered.Remove(AlertData.boyz.bpmt());
						filtered.Remove(AlertData.bozj.bpmt());
						nextNode = filtered;
					}
					else
					{
						nextNode = new EnumerableWrapper();
					}

					MetadataHelper.aene(a, index, nextNode, newEvaluatedNames);
					currentBlock = currentNode;
					activeBlock = currentBlock.bvcn();
					try
					{
						// Refreshes oldResult and activeBlock from the current entry so the next
						// iteration starts from it.
						oldResult = EntryResolver.ResolveCombinedSource(a.aqgx(), index);
					}
					catch(CollectionIndexException ex3)
					{
						throw new CollectionIndexException(StringPool.Lookup(-188366070), ex3, a, index);
					}
					EntryResolver.ResolveNode(oldResult);
				}
			}
		}	

		// After the loop index is -1, so index + 1 is 0 and currentNode is the entry at index 0.
		threadId = MetadataHelper.aene(threadId, currentNode);
		threadId = MetadataHelper.aenm(a, (index + 1), threadId);

		// Same filtering as in the loop but with bozk removed as well, giving eleven values.
		ErrorList finalScope = currentNode.afwm();
		if(finalScope!=null)
		{
			EnumerableWrapper filtered = new EnumerableWrapper((IEnumerable)finalScope);
			filtered.Remove(AlertData.boyx.bpmt());
			filtered.Remove(AlertData.bozl.bpmt());
			filtered.Remove(AlertData.bozm.bpmt());
			filtered.Remove(AlertData.bozr.bpmt());
			filtered.Remove(AlertData.bozh.bpmt());
			filtered.Remove(AlertData.bozg.bpmt());
			filtered.Remove(AlertData.bozo.bpmt());
			filtered.Remove(AlertData.bozb.bpmt());
			filtered.Remove(AlertData.boyz.bpmt());
			filtered.Remove(AlertData.bozj.bpmt());
			filtered.Remove(AlertData.bozk.bpmt());
			finalScope = filtered;
		}
		else
		{
			finalScope = new EnumerableWrapper();
		}

		MetadataHelper.aene(a, (index + 1), newEvaluatedNames, finalScope);

		TreeNode resultNode = MetadataHelper.aene(a, b, trustedList, index + 1, ilArr, currentNamespaceNode, nodes);

		// Succeeds if either the thread counter stayed positive or the final helper returned a
		// node; otherwise it throws with index -1.
		if(threadId>0 || resultNode!= null)
		{				
			return new ResourceTriple(match, resultNode, currentNode.bvdc());
		}
		else
		{
			throw new CollectionIndexException(StringPool.Lookup(-188365829), null, a, index);
		}
	}
	#endregion

	#region Methods

	/// <summary>
	/// Only ReadError is turned into a plain Exception with a pooled message; other exceptions pass
	/// through unchanged.
	/// </summary>
	static internal void ValidateNode(
		CertificateData a)
	{
		try
		{
			Pair2.byaj(a.bvch().bfnw());
		}
		catch(ReadError ex)
		{
			throw new Exception(
				StringPool.Lookup(-188365917),
				ex);
		}
	}

	#endregion

}

internal sealed class ValueReader
{
	#region Fields

	private readonly BigEndianReader reader;

	#endregion

	#region Constructors

	internal ValueReader(BigEndianReader a)
	{
		reader = a;
	}

	#endregion

	#region Methods

	///
	/// Reads the next byte from the scanner.
	///
	internal byte ReadByte()
	{
		return reader.uzf();
		
	}

	///
	/// Reads the next bytes from the scanner.
	///
	internal byte[] ReadBytes(int a)
	{
		return reader.uza(a);
	}

	internal short ReadInt16()
	{
		// Reads a single byte, not two, and returns it zero-extended in the range 0 to 255.
		return (short)(
			(reader.uzf() ) & 0xFF);
	}

	internal ushort ReadUInt16()
	{
		return reader.uze();
	}

	internal short ReadShort()
	{
		return reader.uzd();
	}

	internal int ReadInt32()
	{
		return reader.uzb();
	}

	internal short ReadByteAsInt16()
	{
		// Reads one byte and returns it as 0 to 255, so -1 as a byte becomes 255.
		return (short)(
			(reader.uzf() ) & 0xFF);
	}

	internal int ReadVariableInt(int a)
	{
		// Combines a bytes most significant first: bytes 01 02 give 0x0102 = 258. Only the last
		// four bytes survive when a is more than 4, and when a is 0 the loop does not run and the
		// result is 0.
		int v = 0;

		byte[] r = reader.uza(a);
		for (int i = 0; i < a; i ++)
		{
			v |= r[i] & 0xff;
			if(a - i - 1 > 0) v <<= 8;
		}
		return v;
	}

	internal BigEndianReader GetSource()
	{
		
		return reader;
	}

	public System.IO.Stream GetStream()
	{
		
		return reader.uza();
	}
	#endregion
}
