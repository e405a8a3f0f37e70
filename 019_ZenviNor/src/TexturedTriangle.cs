/*
 * Holds one triangle of three vertices plus a material, and builds sequences of such triangles
 * from vertex columns and primitives. EnumerateTriangles wraps its inputs in TriangleIterator, a
 * hand-written enumerable that also acts as its own first enumerator. TransformedTriangleSource
 * can swap in transformed columns before enumeration. MeshSelectors supplies predicates and
 * projections over primitives and their data. TextureTransformCache looks up each material's
 * diffuse texture transform once, then rewrites texture coordinate set 0 of triangles that use
 * that material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.ExtrasAndExtensions;
using ZenviNor.FileFormats.GLB.Geometry;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;
using ZenviNor.FileFormats.GLB.ToolKit;
using ZenviNor.FileFormats.GLB.Transforms;

internal readonly partial struct TexturedTriangle<T0, T1, T2> where T0 : struct, IVertexGeometry where T1 : struct, IVertexMaterial where T2 : struct, alf
{
	public readonly aats<T0, T1, T2> VertexA;

	public readonly aats<T0, T1, T2> VertexB;

	public readonly aats<T0, T1, T2> VertexC;

	/// <summary>
	/// May be null. ApplyDiffuseTransform returns such triangles unchanged.
	/// </summary>
	public readonly Material Material;

	public TexturedTriangle(aats<T0, T1, T2> vertexA, aats<T0, T1, T2> vertexB, aats<T0, T1, T2> vertexC, Material material)
	{
		VertexA = vertexA;
		VertexB = vertexB;
		VertexC = vertexC;
		Material = material;
	}

	private static IEnumerable<TexturedTriangle<T0, T1, T2>> EnumerateTriangles(Material material, VertexBufferColumns columns, IEnumerable<pzr> primitives)
	{
		// State -2 marks an enumerable that has not yet been handed out. GetEnumerator switches it
		// to 0 on first use from the creating thread.
		TriangleIterator iterator = new TriangleIterator(-2)
		{
			SourceMaterial = material,
			SourceColumns = columns,
			Primitives = primitives
		};
		return iterator;
	}

	/// <summary>
	/// Maps the source's four members, in order, to the three vertices and the material.
	/// </summary>
	public static implicit operator TexturedTriangle<T0, T1, T2>(bqb<aats<T0, T1, T2>, aats<T0, T1, T2>, aats<T0, T1, T2>> source)
	{
		return new TexturedTriangle<T0, T1, T2>(source.anwo, source.anwp, source.anwq, source.anwr);
	}

	/// <summary>
	/// Returns a triangle with the same material in which only texture coordinate set 0 of each
	/// vertex goes through transform. For example, a scale of 2 maps (0.25, 0.5) to (0.5, 1).
	/// </summary>
	private TexturedTriangle<T0, T1, T2> WithTransformedTexCoords(in Matrix3x2 transform)
	{
		aats<T0, T1, T2> vertexA = VertexA;
		aats<T0, T1, T2> vertexB = VertexB;
		aats<T0, T1, T2> vertexC = VertexC;
		vertexA.ered.SetTexCoord(0, Vector2.Transform(vertexA.ered.GetTexCoord(0), transform));
		vertexB.ered.SetTexCoord(0, Vector2.Transform(vertexB.ered.GetTexCoord(0), transform));
		vertexC.ered.SetTexCoord(0, Vector2.Transform(vertexC.ered.GetTexCoord(0), transform));
		return new TexturedTriangle<T0, T1, T2>(vertexA, vertexB, vertexC, Material);
	}

	/// <summary>
	/// None of the methods reads instance state, so the one shared Instance can back every
	/// delegate. The static fields stay null until something assigns them.
	/// </summary>
	[Serializable]
	private sealed class MeshSelectors
	{
		public static readonly MeshSelectors Instance = new MeshSelectors();

		public static llr<MeshPrimitive, bool> RequiredColumnsFilter;

		public static llr<MeshPrimitive, ann> PrimitiveSelector;

		public static llr<ann, bool> NoNormalsFilter;

		public static llr<ann, lpi> TriangleDataSelector;

		public static llr<ann, bool> MissingTangentsFilter;

		public static llr<ann, lpi> PrimitiveDataSelector;

		internal bool HasRequiredColumns(MeshPrimitive primitive)
		{
			return dje_z3RDRVA33296AAWNRD5WAZK3DXUXQ_ejd.fqbv(primitive.fcno());
		}

		internal bool HasNoNormals(ann data)
		{
			return data.ajjf.Normals == null;
		}

		/// <summary>
		/// Pairs the data's columns with ajjg. SelectPrimitiveData builds the identical pair.
		/// </summary>
		internal lpi SelectTriangleData(ann data)
		{
			VertexBufferColumns columns = data.ajjf;
			return new lpi(columns, data.ajjg);
		}

		/// <summary>
		/// True only when texture coordinates exist without tangents. For example, TexCoords0 set
		/// with Tangents null gives true, while any tangents give false.
		/// </summary>
		internal bool HasTexCoordsWithoutTangents(ann data)
		{
			if (data.ajjf.Tangents != null)
			{
				return false;
			}
			return data.ajjf.TexCoords0 != null;
		}

		internal lpi SelectPrimitiveData(ann data)
		{
			VertexBufferColumns columns = data.ajjf;
			return new lpi(columns, data.ajjg);
		}
	}

	private sealed class PrimitiveList
	{
		public IReadOnlyList<ann> Triangles;
	}

	private sealed class TextureTransformCache
	{
		/// <summary>
		/// Has to be assigned before ApplyDiffuseTransform runs, because that method reads it
		/// directly.
		/// </summary>
		public Dictionary<Material, Matrix3x2> DiffuseTransforms;

		internal TexturedTriangle<T0, T1, T2> ApplyDiffuseTransform(TexturedTriangle<T0, T1, T2> triangle)
		{
			if (triangle.Material == null)
			{
				return triangle;
			}
			// On the first call for a material the transform is looked up and stored. A material
			// with no diffuse transform caches Identity, so later calls skip the lookup.
			if (!DiffuseTransforms.TryGetValue(triangle.Material, out var value))
			{
				value = Toolkit.GetDiffuseTextureTransform(triangle.Material)?.Matrix ?? Matrix3x2.Identity;
				DiffuseTransforms[triangle.Material] = value;
			}
			// An identity transform leaves coordinates unchanged, so the triangle is returned as
			// is and no new vertices are built.
			if (value.IsIdentity)
			{
				return triangle;
			}
			return triangle.WithTransformedTexCoords(in value);
		}

		internal TexturedTriangle<T0, T1, T2> ApplyDiffuseTransformTo(TexturedTriangle<T0, T1, T2> triangle)
		{
			return ApplyDiffuseTransform(triangle);
		}
	}

	private sealed partial class TriangleIterator : IEnumerable<TexturedTriangle<T0, T1, T2>>, IEnumerable, IEnumerator<TexturedTriangle<T0, T1, T2>>, IEnumerator, IDisposable
	{
		/// <summary>
		/// -2 means not yet handed out, 0 means ready to start, and -1 means finished or disposed.
		/// </summary>
		private int _state;

		private TexturedTriangle<T0, T1, T2> _current;

		private int _initialThreadId;

		/// <summary>
		/// Each enumerator works from these private copies, which GetEnumerator fills from the
		/// public fields.
		/// </summary>
		private IEnumerable<pzr> _primitives;

		public IEnumerable<pzr> Primitives;

		private VertexBufferColumns _columns;

		public VertexBufferColumns SourceColumns;

		private Material _material;

		public Material SourceMaterial;

		private IEnumerator<pzr> _primitiveEnumerator;

		[DebuggerHidden]
		public TriangleIterator(int state)
		{
			_state = state;
			_initialThreadId = Environment.CurrentManagedThreadId;
		}

		/// <summary>
		/// Marks the iterator finished, then releases the inner primitive enumerator if one was
		/// started.
		/// </summary>
		private void DisposePrimitiveEnumerator()
		{
			_state = -1;
			if (_primitiveEnumerator != null)
			{
				_primitiveEnumerator.Dispose();
			}
		}

		TexturedTriangle<T0, T1, T2> IEnumerator<TexturedTriangle<T0, T1, T2>>.Current
		{
			[DebuggerHidden]
			get
			{
				return _current;
			}
		}

		[DebuggerHidden]
		void IEnumerator.Reset()
		{
			// To restart, call GetEnumerator again, which returns an enumerator in state 0.
			throw new NotSupportedException();
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return _current;
			}
		}

		[DebuggerHidden]
		IEnumerator<TexturedTriangle<T0, T1, T2>> IEnumerable<TexturedTriangle<T0, T1, T2>>.GetEnumerator()
		{
			TriangleIterator iterator;
			// A later call, or a call from another thread, gets a new instance so that separate
			// enumerations never share _state or _current.
			if (_state == -2 && _initialThreadId == Environment.CurrentManagedThreadId)
			{
				_state = 0;
				iterator = this;
			}
			else
			{
				iterator = new TriangleIterator(0);
			}
			// Runs after the instance is chosen, so a new instance receives the same material,
			// columns and primitives.
			iterator._material = SourceMaterial;
			iterator._columns = SourceColumns;
			iterator._primitives = Primitives;
			return iterator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<TexturedTriangle<T0, T1, T2>>)this).GetEnumerator();
		}
	}

	private sealed class TransformedTriangleSource
	{
		public IGeometryTransform Transform;

		internal IEnumerable<TexturedTriangle<T0, T1, T2>> EnumerateTransformedTriangles(ann data)
		{
			// Without a Transform the columns pass through unchanged. With one, WithTransform
			// builds the columns that enumeration uses, and data.ajje and data.ajjg supply the
			// material and the primitives.
			VertexBufferColumns vertexBufferColumns2 = ((Transform != null) ? data.ajjf.WithTransform(Transform) : data.ajjf);
			return EnumerateTriangles(data.ajje, vertexBufferColumns2, data.ajjg);
		}
	}
}
