/*
 * An abstract, serializable base over DisposableObject that adds only a freely settable opacity.
 */
using System;

namespace Aspose.PSD
{
	[Serializable]
	public abstract class Brush : DisposableObject
	{
		private float opacity;

		protected Brush()
		{
		}

		public float Opacity
		{
			get
			{
				return opacity;
			}
			set
			{
				opacity = value;
			}
		}
	}
}
