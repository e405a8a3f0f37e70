/*
 * Wraps one BarcodeGenerator built from an encode type and data, exposing its parameters and
 * saving its image to a stream.
 */
using System.IO;using Aspose.BarCode.Generation;

	internal sealed class BarcodeImageWriter:IImageExporter
	{private BarcodeGenerator generator;
		public BarcodeImageWriter(BaseEncodeType type,string data){SetGenerator(new BarcodeGenerator(type,data));}
		private BarcodeGenerator GetGenerator(){return this.generator;}
		private void SetGenerator(BarcodeGenerator value){generator=value;}
		public BaseGenerationParameters Parameters(){return GetGenerator().Parameters;}
		public object Settings(){return GetGenerator();}
		/// <summary>
		/// Disposes and drops the generator; any later call on this instance then dereferences
		/// null.
		/// </summary>
		public void Reset(){GetGenerator().Dispose();SetGenerator(null);}
		public void Export(Stream stream,BarCodeImageFormat format){GetGenerator().Save(stream,format);}
	}
