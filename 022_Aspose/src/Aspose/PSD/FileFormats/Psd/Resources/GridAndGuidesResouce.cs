using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Resources
{
    /// <summary>
    /// Grid and guides information
    /// </summary>
    public sealed class GridAndGuidesResouce : ResourceBlock
    {
        /// <summary>
        /// Guides keep the order they were set in, and are written in that order.
        /// </summary>
        private readonly List<GuideResource> guides = new List<GuideResource>();

        private int headerVersion = 1;
        /// <summary>
        /// Both cycles default to 576 (9 * 64).
        /// </summary>
        private int gridCycleX = 9 * 64;
        private int gridCycleY = 9 * 64;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridAndGuidesResouce"/> class.
        /// </summary>
        public GridAndGuidesResouce()
        {
            ID = 0x0408;
        }

        /// <summary>
        /// Array of <see cref="GuideResource"/> instances
        /// </summary>
        public GuideResource[] Guides
        {
            // Returns a copy, so changing the returned array leaves the stored guides unchanged.
            get { return this.guides.ToArray(); }
            set 
            {
                this.guides.Clear();
                // Null clears all guides instead of throwing.
                if (value != null)
                {
                    this.guides.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Gets the count of the guides.
        /// </summary>
        /// <value>The count of the guides.</value>
        public int GuideCount
        {
            get { return this.guides.Count; }
        }

        /// <summary>
        /// The header version of grids and cibles data. Usually it is 1.
        /// </summary>
        /// <value>The header version of grids and cibles data. Usually it is 1.</value>
        public int HeaderVersion
        {
            get { return this.headerVersion; }
            set { this.headerVersion = value; }
        }

        /// <summary>
        /// The x cycle interval of grids and cibles data. Usually it is 576.
        /// </summary>
        /// <value>The x cycle interval of grids and cibles data. Usually it is 576.</value>
        public int GridCycleX
        {
            get { return this.gridCycleX; }
            set { this.gridCycleX = value; }
        }

        /// <summary>
        /// The y cycle interval of grids and cibles data. Usually it is 576.
        /// </summary>
        /// <value>The y cycle interval of grids and cibles data. Usually it is 576.</value>
        public int GridCycleY
        {
            get { return this.gridCycleY; }
            set { this.gridCycleY = value; }
        }

        /// <summary>
        /// Gets the data size (without ID, name and size fields).
        /// </summary>
        /// <value>The data size.</value>
        public override int DataSize
        {
            // Four 4-byte header ints, then 5 bytes per guide: a 4-byte location and a 1-byte
            // direction. Three guides give 16 + 15 = 31.
            get { return 16 + this.guides.Count * 5; }
        }

        /// <summary>
        /// Gets minimal version of PSD file for this resource block.
        /// </summary>
        /// <value>The version.</value>
        public override int MinimalVersion
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Saves the resource block data to stream.
        /// </summary>
        /// <param name="streamContainer">The dataStream.</param>
        protected override void SaveData(StreamContainer streamContainer)
        {
            // Fields are written in the order DataSize assumes: version, both cycles, guide count,
            // then the guides.
            streamContainer.Write(ByteReader.ToBytes(this.headerVersion));
            streamContainer.Write(ByteReader.ToBytes(this.gridCycleX));
            streamContainer.Write(ByteReader.ToBytes(this.gridCycleY));
            streamContainer.Write(ByteReader.ToBytes(this.guides.Count));

            foreach (GuideResource guide in this.guides)
            {
                // Shifting left by 5 stores the location multiplied by 32, so location 10 is
                // written as 320.
                streamContainer.Write(ByteReader.ToBytes(guide.Location << 5));
                streamContainer.WriteByte((byte)guide.Direction);
            }
        }
    }
}
