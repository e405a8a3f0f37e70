using ZenviNor.Common;
using ZenviNor.FileFormats.Psd.Containers;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Psd.Resources
{
    /// <summary>
    /// Represents the grid and guides resource block.
    /// </summary>
    public sealed class GridAndGuidesResouce : ResourceBlock
    {
        private readonly List<GuideResource> guides = new List<GuideResource>();

        private int version = 1;
        private int gridX = 576;
        private int gridY = 576;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridAndGuidesResouce"/> class.
        /// </summary>
        public GridAndGuidesResouce()
        {
            ID = 0x0408;
        }

        /// <summary>
        /// Returns a copy of the list, so changing the array leaves the stored guides unchanged.
        /// </summary>
        internal GuideResource[] GetGuides() => guides.ToArray();

        internal void SetGuides(GuideResource[] value)
        {
            // Replaces the whole collection; a null argument leaves it empty.
            guides.Clear();

            if (value != null)
                guides.AddRange(value);
        }

        /// <summary>
        /// Gets the amount of guides in the guide collection.
        /// </summary>
        public int GuideCount => guides.Count;

        /// <summary>
        /// Gets or sets the header version.
        /// </summary>
        public int HeaderVersion
        {
            get => version;
            set => version = value;
        }

        /// <summary>
        /// Gets or sets the grid cycle in X direction.
        /// </summary>
        public int GridCycleX
        {
            get => gridX;
            set => gridX = value;
        }

        /// <summary>
        /// Gets or sets the grid cycle in Y direction.
        /// </summary>
        public int GridCycleY
        {
            get => gridY;
            set => gridY = value;
        }

        /// <inheritdoc/>
        public override int DataSize => 16 + guides.Count * GuideResource.GuideResourceSize;

        /// <inheritdoc/>
        public override int MinimalVersion => 4;

        /// <inheritdoc/>
        protected override void SaveData(StreamContainer streamContainer)
        {
            // Four big-endian 32-bit fields make up the 16-byte header counted in DataSize.
            streamContainer.Write(EndianBitConverter2.Int32ToBigEndian(version));
            streamContainer.Write(EndianBitConverter2.Int32ToBigEndian(gridX));
            streamContainer.Write(EndianBitConverter2.Int32ToBigEndian(gridY));
            // This count must match the number of guide entries written below.
            streamContainer.Write(EndianBitConverter2.Int32ToBigEndian(guides.Count));

            foreach (GuideResource guide in guides)
            {
                // Each guide takes GuideResourceSize bytes: the location scaled by 32, so 10 is
                // written as 320, then one direction byte.
                streamContainer.Write(EndianBitConverter2.Int32ToBigEndian(guide.Location * 32));
                streamContainer.WriteByte((byte)guide.Direction);
            }
        }
    }
}
