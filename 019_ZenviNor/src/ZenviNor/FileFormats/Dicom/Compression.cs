/*
 * Holds a compression type together with JPEG settings and JPEG 2000 options. The type is public,
 * while the two option objects are read and replaced only through internal get/set pairs, and
 * nothing ties them to the chosen type.
 */
using System;

namespace ZenviNor.FileFormats.Dicom
{
	public class Compression
	{
		public CompressionType Type
		{
			get
			{
				Compression compression = this;
				return compression.type;
			}
			set
			{
				this.type = value;
			}
		}

		internal JpegSettings GetParameters()
		{
			Compression compression = this;
			return compression.parameters;
		}

		internal void SetParameters(JpegSettings value)
		{
			this.parameters = value;
		}

		internal Jpeg2000Options GetState()
		{
			Compression compression = this;
			return compression.state;
		}

		internal void SetState(Jpeg2000Options value)
		{
			this.state = value;
		}

		private CompressionType type;

		private JpegSettings parameters;

		private Jpeg2000Options state;
	}
}
