/*
 * Holds a color-match-to-target record and splits its one data buffer into a UTF-16 profile name
 * and the bytes after it. The split runs only in the Data setter and uses whatever CbName and
 * CbData hold at that moment. Assign those counts before Data, or Name and RawData come from stale
 * lengths.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using System;
    using System.Text;

    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    ///  The EMR_COLORMATCHTOTARGET record specifies the use of a color profile, which is a kind of external color correction.
    /// </summary>
    [EmfRecordSignature(EmfRecordType.EMR_COLORMATCHTOTARGETW)]
    public sealed class EmfColorMatchToTargetW : EmfStateRecordType
    {
        private EmfColorSpace dwAction;
        private EmfColorMatchToTarget dwFlags;
        private int cbName;
        private int cbData;
        private byte[] data;
        private string name;
        private byte[] rawData;

        public EmfColorSpace DwAction
        {
            get => this.dwAction;

            set => this.dwAction = value;
        }

        public EmfColorMatchToTarget DwFlags
        {
            get => this.dwFlags;

            set => this.dwFlags = value;
        }

        public int CbName
        {
            get => this.cbName;

            set => this.cbName = value;
        }

        public int CbData
        {
            get => this.cbData;

            set => this.cbData = value;
        }

        public byte[] Data
        {
            get => this.data;

            set
            {
                this.data = value;
                // Decodes the first cbName bytes as UTF-16 little-endian, so a cbName of 8 yields
                // four characters from bytes 0 to 7.
                this.name = Encoding.Unicode.GetString(this.data, 0, this.cbName);

                byte[] rawDataBuffer = new byte[this.cbData];
                // Profile bytes follow the name: with cbName 8 and cbData 4, bytes 8 to 11 are
                // copied, and a shorter buffer makes BlockCopy throw.
                Buffer.BlockCopy(this.data, this.cbName, rawDataBuffer, 0, this.cbData);
                this.rawData = rawDataBuffer;
            }
        }

        public string Name => this.name;

        public byte[] RawData => this.rawData;
    }
}
