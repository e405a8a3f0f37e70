namespace Aspose.Cells
{
    using System.IO;
    using NPOI.POIFS.FileSystem;

    public class FileFormatUtil
    {
        /// <summary>
        /// Reads what kind of file it is without loading the workbook: an encrypted .xlsx is a compound file holding
        /// EncryptionInfo; an .xls is encrypted when its workbook globals hold a FILEPASS record.
        /// </summary>
        public static FileFormatInfo DetectFileFormat(string fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
                return new FileFormatInfo(IsEncrypted(fs));
        }

        internal static bool IsEncrypted(Stream stream)
        {
            byte[] head = new byte[8];
            int n = stream.Read(head, 0, head.Length);
            if (n < 8 || head[0] != 0xD0 || head[1] != 0xCF || head[2] != 0x11 || head[3] != 0xE0)
                return false;
            stream.Position = 0;
            POIFSFileSystem poifs = new POIFSFileSystem(stream);
            if (poifs.Root.HasEntry("EncryptionInfo"))
                return true;
            string name = poifs.Root.HasEntry("Workbook") ? "Workbook" : poifs.Root.HasEntry("Book") ? "Book" : null;
            if (name == null)
                return false;
            using (DocumentInputStream dis = poifs.CreateDocumentInputStream(name))
                return HasFilePass(dis);
        }

        /// <summary>
        /// Walks the workbook globals of a BIFF stream (record headers are never encrypted) for a FILEPASS record.
        /// </summary>
        private static bool HasFilePass(Stream biff)
        {
            BinaryReader reader = new BinaryReader(biff);
            byte[] header = new byte[4];
            while (biff.Read(header, 0, 4) == 4)
            {
                int type = header[0] | header[1] << 8;
                int length = header[2] | header[3] << 8;
                if (type == 0x002F)
                    return true;
                if (type == 0x000A)
                    return false;
                reader.ReadBytes(length);
            }
            return false;
        }
    }

    public class FileFormatInfo
    {
        internal FileFormatInfo(bool isEncrypted)
        {
            this.IsEncrypted = isEncrypted;
        }

        public bool IsEncrypted { get; private set; }
    }
}
