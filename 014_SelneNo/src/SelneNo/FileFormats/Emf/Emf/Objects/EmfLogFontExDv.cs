using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
	/// <summary>
	///     The EMR_EXTCREATEDESIGNVECTOR_W  record specifies the logical font attributes and multiple master font axes of a
	///     multiple master logical font.
	/// </summary>
	public sealed class EmfLogFontExDv : EmfLogFontEx
	{
		private EmfDesignVector designVector;

		/// <summary>
		/// The font's design vector.
		/// </summary>
		public EmfDesignVector DesignVector
		{
			get => this.designVector;
			set => this.designVector = value;
		}

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="emfLogFontEx"></param>
		public EmfLogFontExDv(EmfLogFontEx emfLogFontEx) : base(emfLogFontEx)
		{
			// The base constructor copies only the EmfLogFont fields, so the extended names are
			// copied here to keep them.
			this.FullName = emfLogFontEx.FullName;
			this.Style = emfLogFontEx.Style;
			this.Script = emfLogFontEx.Script;
		}

		/// <inheritdoc />
		internal override MetaObject DeepClone()
		{
			var obj = (EmfLogFontExDv) base.DeepClone();
			// Gives the clone its own design vector, so changes to one font's axes do not show up
			// in the other.
			obj.designVector = (EmfDesignVector) this.designVector.DeepClone();

			return obj;
		}
	}
}
