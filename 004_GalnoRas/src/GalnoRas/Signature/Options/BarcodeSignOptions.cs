using System;
using System.Drawing;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	///     Represents settings for barcode generation
	/// </summary>
	[ComVisible(false)]
	public class BarcodeSignOptions : TextSignOptions
	{
		private Domain.BarcodeType encodeType;

		private Color foreColor;

		private Padding innerMargins;

		private CodeTextAlignment codeTextAlignment;

		private bool returnContent;

		private Domain.FileType returnContentType;

		/// <summary>
		///     Initializes a new instance of the Options.BarcodeSignOptions class.
		/// </summary>
		public BarcodeSignOptions()
		{
			// ResetDefaults sets the EAN8 format, zero width and height, and no returned content.
			this.ResetDefaults();
		}

		/// <summary>
		///     Initializes a new instance of the Options.BarcodeSignOptions class.
		/// </summary>
		/// <param name="text">Text to encode image.</param>
		public BarcodeSignOptions(string text) : base(text)
		{
			// Defaults must run before the explicit values. Reversing the order would put
			// EncodeType back to EAN8 after it was set.
			this.ResetDefaults();
			this.Text = text;
		}

		/// <summary>
		///     Initializes a new instance of the Options.BarcodeSignOptions class.
		/// </summary>
		/// <param name="text">Text to encode image.</param>
		/// <param name="encodeType">Barcode format.</param>
		public BarcodeSignOptions(string text, Domain.BarcodeType encodeType) : base(text)
		{
			this.ResetDefaults();
			this.Text = text;
			this.EncodeType = encodeType;
		}

		/// <summary>
		///     Gets or sets barcode format.
		/// </summary>
		/// <value>Barcode format.</value>
		public Domain.BarcodeType EncodeType
		{
			get { return this.encodeType; }
			set { this.encodeType = value; }
		}

		/// <summary>
		///     Gets or sets the color of the barcode bars and code text.
		/// </summary>
		public override Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		/// <summary>
		///     Gets inner margins of barcode image. Inner margins are used when you need to add white space around barcode image.
		/// </summary>
		/// <value>The image inner padding.</value>
		public Padding InnerMargins
		{
			get { return this.innerMargins; }
			set { this.innerMargins = value; }
		}

		/// <summary>
		///     Gets or sets code text alignment.
		/// </summary>
		/// <value>The code text alignment.</value>
		public CodeTextAlignment CodeTextAlignment
		{
			get { return this.codeTextAlignment; }
			set { this.codeTextAlignment = value; }
		}

		public bool ReturnContent
		{
			get { return returnContent; }
			set { returnContent = value; }
		}

		public Domain.FileType ReturnContentType
		{
			get { return returnContentType; }
			set { this.returnContentType = value; }
		}

		/// <summary>Creates the renderer used for barcode signature previews</summary>
		/// <returns>Barcode signature renderer</returns>
		internal override TransparentSignatureRenderer CreateStreamFactory()
		{
			return new PreviewSignatureRenderer();
		}

		/// <summary>
		///     Calls base validation algorithm and then validates target signature options.
		/// </summary>
		internal override void OnReset()
		{
			// Base reset runs first, then the encode type applies its own rules to these options.
			// A null EncodeType is reported with the NOENCODETYPE message key.
			base.OnReset();
			if (this.EncodeType == null)
			{
				this.FormatText("GALNORAS.SIGNATURE.BARCODE.VALIDATION.NOENCODETYPE");
			}
			this.EncodeType.ApplySignOptions(this);
		}

		/// <summary>
		///     Internal method to set default options
		/// </summary>
		internal void ResetDefaults()
		{
			this.EncodeType = Domain.BarcodeTypes.EAN8;
			this.Transparency = 0;
			this.InnerMargins = null;
			this.CodeTextAlignment = CodeTextAlignment.None;
			this.ForeColor = TextSignOptions.cqhe;
			this.SetSignatureType(SignatureType.Barcode);
			this.Width = 0;
			this.Height = 0;
			this.ReturnContent = false;
			this.ReturnContentType = null;
		}

		/// <summary>
		///     Call writing of barcode properties into special object
		/// </summary>
		/// <returns>List of barcode properties</returns>
		internal ImageState BuildGenerationOptions()
		{
			// When Border is null, the border stays disabled with weight 0.
			var setOfConfigurations=new ImageState();
			setOfConfigurations.Enabled(this.Border != null ? this.Border.Visible : false);
			setOfConfigurations.Scale(this.Border != null ? this.Border.Weight : 0);
			setOfConfigurations.Palette(this.CreateImageExporter());
			var configs = setOfConfigurations;
			// Bars and code text both take ForeColor, so they can't be coloured separately.
			configs.Palette().Parameters().Barcode.BarColor = DrawingCopyExtensions.CopyColor(this.ForeColor);
			configs.Palette().Parameters().Barcode.CodeTextParameters.Color = DrawingCopyExtensions.CopyColor(this.ForeColor);;
			configs.Palette().Parameters().Barcode.CodeTextParameters.Location = BarcodeHelper.ToCodeLocation(this.CodeTextAlignment);
			SignFillApplier.ApplyBarcodeFill(configs.Palette(), this);
			// InnerMargins may be null, which is its default.
			BarcodeHelper.ApplyPadding(this.InnerMargins, configs.Palette());
			return configs;
		}

		/// <summary>Creates barcode generator configurations</summary>
		private IImageExporter CreateImageExporter()
		{
			var text = this.Text;
			var setting = new BarcodeImageWriter(this.EncodeType.GetSymbology(), text);
			TypeCache<StructInstantiator>.GetOrCreate().Notify(setting.Settings());
			// With ?. and ?? false, a null symbology skips the composite setup instead of
			// throwing.
			if (this.EncodeType.GetSymbology()?.Equals(Aspose.BarCode.Generation.EncodeTypes.GS1CompositeBar)??false)
			{
				// GS1 composite codes use a Code128 linear part and an automatically chosen 2D
				// part, with a PDF417 aspect ratio of 3 and an X-dimension of 3 pixels.
				setting.Parameters().Barcode.GS1CompositeBar.LinearComponentType = Aspose.BarCode.Generation.EncodeTypes.GS1Code128;
				setting.Parameters().Barcode.GS1CompositeBar.TwoDComponentType = Aspose.BarCode.Generation.TwoDComponentType.Auto;
				setting.Parameters().Barcode.Pdf417.AspectRatio = 3f;
				setting.Parameters().Barcode.XDimension.Pixels = 3f;
			}
		
			return setting;
		}

		/// <summary>
		///     Creates barcode signature from configuration parameters and options
		/// </summary>
		/// <returns>barcode signature</returns>
		internal override GalnoRas.Signature.Domain.BaseSignature CreateSignature()
		{
			// Each call gets a new GUID, so two signatures made from the same options have
			// different ids. Position and size are copied from these options.
			var barcode = new GalnoRas.Signature.Domain.BarcodeSignature(this.EncodeType, this.Text);
			barcode.SetSignatureId(Guid.NewGuid().ToString());
			barcode.Left = this.Left;
			barcode.Top = this.Top;
			barcode.Width = this.Width;
			barcode.Height = this.Height;
			barcode.IsSignature = true;
			barcode.SetDeleted(false);
			return barcode;
		}
	}
}
