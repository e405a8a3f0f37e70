/*
 * Presents a mesh entity as a three-dimensional image. The constructor's steps depend on their
 * order: it creates a bounds calculator, runs Calculate, reads the calculator's three results into
 * width, height and depth cast to int, and then builds the drawing group it keeps as the handle.
 * Triangle indices are produced on the first read and then cached.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Draco
{
	[ComVisible(false)]
	public class DracoImage : Image
	{
		internal DracoImage(EntityIndex mesh)
		{
			this.mesh = mesh;
			this.SetContext(new BoundsCalculator7(this, new ObserverPoint()));
			this.GetContext().Calculate();
			this.width = (int)this.GetContext().ettv();
			this.height = (int)this.GetContext().ettw();
			this.depth = (int)this.GetContext().ettx();
			this.SetHandle(new ModelRenderer3D(this, FillMode.Solid).BuildMesh(false));
		}

		internal void SetMeshes(Vector33[] vertices)
		{
			this.meshes = vertices;
		}

		public int[] Indices
		{
			get
			{
				// Only a TriangleMesh yields indices; for any other mesh the result stays null.
				// When the position accessor has an index map, each triangle index is looked up
				// through it, so indices 2,0 with map 5,6,7 become 7,5.
				bool flag = this.indices == null && this.mesh != null;
				if (flag)
				{
					TriangleMesh triangleMesh = this.mesh as TriangleMesh;
					bool flag2 = triangleMesh != null;
					if (flag2)
					{
						DataAccessor accessor = this.mesh.GetEntity(VertexAttribute2.Position, 0);
						bool flag3 = accessor.HasNoIndexMap();
						if (flag3)
						{
							this.indices = triangleMesh.GetIndices().bwwo();
						}
						else
						{
							this.indices = new int[triangleMesh.GetIndices().bwwa()];
							for (int i = 0; i < triangleMesh.GetIndices().bwwa(); i++)
							{
								this.indices[i] = accessor.GetIndexMap()[triangleMesh.GetIndices()[i]];
							}
						}
					}
				}
				return this.indices;
			}
			// A value set here replaces the cached indices and is returned unchanged on later
			// reads.
			set
			{
				this.indices = value;
			}
		}

		internal void SetAttributes(ColorRgba[] faces)
		{
			this.attributes = faces;
		}

		public override int Width
		{
			get
			{
				DracoImage dracoImage = this;
				return dracoImage.width;
			}
		}

		public override int Height
		{
			get
			{
				DracoImage dracoImage = this;
				return dracoImage.height;
			}
		}

		public override int Depth
		{
			get
			{
				DracoImage dracoImage = this;
				return dracoImage.depth;
			}
		}

		internal BoundsCalculator7 GetContext()
		{
			DracoImage dracoImage = this;
			return dracoImage.context;
		}

		private void SetContext(BoundsCalculator7 value)
		{
			this.context = value;
		}

		/// <summary>
		/// Always true, the same as Is3D.
		/// </summary>
		public override bool IsCached
		{
			get
			{
				return true;
			}
		}

		internal DrawingGroup GetHandle()
		{
			DracoImage dracoImage = this;
			return dracoImage.handle;
		}

		internal void SetHandle(DrawingGroup value)
		{
			this.handle = value;
		}

		internal override bool Is3D
		{
			get
			{
				return true;
			}
		}

		private int width;

		private int height;

		private int depth;

		private EntityIndex mesh;

		private Vector33[] meshes;

		private int[] indices;

		private ColorRgba[] attributes;

		private BoundsCalculator7 context;

		private DrawingGroup handle;

		private struct ColorBytes
		{
			public byte Channel0;

			public byte Channel1;

			public byte Channel2;

			public byte Channel3;
		}
	}
}
