/*
 * Copies a length-prefixed block out of a byte array and stores it on the document as VBA project
 * data.
 */
using System;
using ZenviNor.FileFormats.Cad.Dwg.VbaProject;
internal sealed class VbaProjectExtractor : BitStreamReader {
   public VbaProjectExtractor(byte[] data, CadDocument2 document) {
      this.data = data;
      this.document = document;
   }

   public override void ReadBody() {
      // The length sits at offset 8 and the payload starts at 12, so the length must fit within
      // data.Length - 12: a 112-byte array allows at most 100 bytes.
      int length = ByteConverter.ReadInt32At(data, 8);
      if (length < 0 || length > data.Length - 12) {
         throw new ArgumentOutOfRangeException();
      }

      byte[] vbaData = new byte[length];
      Array.Copy(data, 12, vbaData, 0, vbaData.Length);
      this.document.SetVbaProject(new VbaProjectData { VbaData = vbaData });
   }

   private readonly byte[] data;
   private readonly CadDocument2 document;
}
