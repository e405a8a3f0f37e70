/*
 * Groups three arrays for a vertex data block: vertex objects, gradient-rectangle index entries
 * and padding bytes. Each is null until assigned. Each setter stores the array reference as given,
 * and the lengths are never checked against each other.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Objects;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
	public sealed class EmfVertexData
	{
		private EmfTriVertex[] vertexObjects;

		private EmfGradientRectangle[] vertexIndexes;

		private byte[] vertexPadding;

		public EmfTriVertex[] VertexObjects
		{
			get
			{
				return vertexObjects;
			}
			set
			{
				vertexObjects = value;
			}
		}

		public EmfGradientRectangle[] VertexIndexes
		{
			get
			{
				return vertexIndexes;
			}
			set
			{
				vertexIndexes = value;
			}
		}

		public byte[] VertexPadding
		{
			get
			{
				return vertexPadding;
			}
			set
			{
				vertexPadding = value;
			}
		}
	}
}
