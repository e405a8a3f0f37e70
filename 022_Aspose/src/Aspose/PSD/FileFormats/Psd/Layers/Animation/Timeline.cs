using System.Collections.Generic;
using System.IO;

namespace Aspose.PSD.FileFormats.Psd.Layers.Animation
{
    /// <summary>
    /// Represents animation timeline for psd image.
    /// </summary>
    public sealed class Timeline
    {
        private readonly List<Frame> frames;

        private int afSt;
        private int fsID;
        private int activeFrameIndex;
        private ushort loopesCount;
        private PsdImage psdImage;
        /// <summary>
        /// -1 means no id scan has been done yet. GetNextId scans once, then only increments this
        /// value.
        /// </summary>
        private int existedFramesMaxId = -1;
        /// <summary>
        /// Initializes a new instance of the Timeline class.
        /// </summary>
        public Timeline()
        {
            this.frames = new List<Frame>();
        }

        /// <summary>
        /// Gets current frame index.
        /// </summary>
        public int AFSt
        {
            get { return this.afSt; }
            set { this.afSt = value; }
        }

        /// <summary>
        /// Gets frame store identifier.
        /// </summary>
        public int FsID
        {
            get { return this.fsID; }
            set { this.fsID = value; }
        }

        /// <summary>
        /// Gets active frame index.
        /// </summary>
        public int ActiveFrameIndex
        {
            get { return this.activeFrameIndex;}
            internal set { this.activeFrameIndex = value;}
        }

        /// <summary>
        /// Gets repeat count. Value in range from 0 to ushort.MaxValue -1. If 0 is specified then repeet until user stop it.
        /// </summary>
        public ushort LoopesCount
        {
            get { return this.loopesCount; }
            set { this.loopesCount = value; }
        }

        /// <summary>
        /// Gets frames.
        /// </summary>
        public Frame[] Frames
        {
            get { return this.frames.ToArray(); }
            set
            {
                this.frames.Clear();
                this.existedFramesMaxId = -1;
                if (value != null)
                {
                    this.frames.AddRange(value);
                    this.CheckFramesIds(value);
                }
            }
        }

        internal List<Frame> GetFramesInternal()
        {
            return this.frames;
        }

        internal PsdImage GetPsdImage()
        {
            return this.psdImage;
        }

        internal void SetPsdImage(PsdImage psdImage)
        {
            this.psdImage = psdImage;
        }

        /// <summary>
        /// Switches current active frame to specified value
        /// </summary>
        /// <param name="targetActiveFrameIndex">Target frame index</param>
        /// <exception cref="System.IndexOutOfRangeException">When targetActiveFrameIndex less then 0 or greater then Frames.Length.</exception>
        public void SwitchActiveFrame(int targetActiveFrameIndex)
        {
            // Checked before anything changes, so an out-of-range index throws and leaves the
            // active frame as it was.
            if (targetActiveFrameIndex < 0 || targetActiveFrameIndex >= this.GetFramesInternal().Count)
            {
                throw new System.IndexOutOfRangeException("Specified frame index not found!");
            }

            // Order matters: the current layers are saved into the outgoing frame before the index
            // moves. The target frame's states are applied last, so they are not overwritten.
            // SetPsdImage must have been called, because Layers is read from it.
            this.SynchronizeActiveFrameInternal(this.ActiveFrameIndex);
            bool mustUpdateLayerStates = this.ActiveFrameIndex != targetActiveFrameIndex;
            this.ActiveFrameIndex = targetActiveFrameIndex;
            // -1 is passed instead of the index when the target equals the current frame.
            TimelineHelper.ApplySelectedFrameLayerStates(this.Frames, mustUpdateLayerStates? this.ActiveFrameIndex: -1, this.GetPsdImage().Layers);
        }

        /// <summary>
        /// Saves timeline to specified file using defined options.
        /// </summary>
        /// <param name="filePath">Path to the file.</param>
        /// <param name="options">Output options.</param>
        public void Save(string filePath, ImageOptionsBase options)
        {
            // File.Create truncates an existing file. The using block disposes the stream even if
            // Save throws.
            using (var fs = global::System.IO.File.Create(filePath))
            {
                this.Save(fs, options);
                fs.Flush();
            }
        }

        /// <summary>
        /// Saves timeline to specified stream using defined options.
        /// </summary>
        /// <param name="outputStream">Output stream.</param>
        /// <param name="options">Output options</param>
        public void Save(Stream outputStream, ImageOptionsBase options)
        {
            // Writes the whole attached PsdImage, not only the frames.
            PsdImageSaver.Save(outputStream, options, this.GetPsdImage());
        }

        internal static Timeline FillFromPsdImage(PsdImage psd)
        {
            return TimelineHelper.FillFromPsdImage(psd);
        }

        internal void SetFramesFromPsdImage(PsdImage psd)
        {
            TimelineHelper.FillFromPsdImage(this, psd);
        }

        internal void SynchronizeActiveFrameInternal(int activeFrameIndex)
        {
            // Two states are skipped: an empty timeline at index 0, and a single frame that has no
            // layer states yet.
            if ((activeFrameIndex == 0 && this.GetFramesInternal().Count == 0) ||
                (this.GetFramesInternal().Count == 1 && this.Frames[activeFrameIndex].LayerStates.Length == 0)) // fresh state
            {
                //we won't synchronize new empty frames 
                return;
            }

            //get current PSD layers states
            var layers = this.GetPsdImage().Layers;

            //sync frame
            var activeFrame = this.Frames[activeFrameIndex];
            for (int l = 0; l < layers.Length; l++)
            {
                // Layer l overwrites entry l. The frame must already hold one entry per layer,
                // because this loop replaces entries and never adds any.
                activeFrame.GetLayerStates()[l] = layers[l].RememberLayerState();
            }
        }

        internal Frame GetFrameById(int searchForFrameId)
        {
            // The first frame with a matching id wins. Returns null when none matches.
            foreach (var frame in frames)
            {
                if (frame.Id == searchForFrameId)
                {
                    return frame;
                }
            }

            return null;
        }

        private void CheckFramesIds(Frame[] frames)
        {
            int[] layerIds = this.GetPsdImage() == null ? new int[0] : TimelineHelper.GetLayerIds(this.GetPsdImage().Layers);
            foreach (var frame in frames)
            {
                // Only frames with an id of 0 or less get a new one. Positive ids are kept as
                // given.
                if (frame.Id <= 0)
                {
                    //create Id for new frame
                    frame.Id = this.GetNextId();
                }
                // Pads each frame with default states up to one per layer and stamps layer id i
                // onto entry i. Entries beyond the layer count keep their ids.
                for (int i = 0; i < layerIds.Length; i++)
                {
                    if (i >= frame.GetLayerStates().Count)
                    {
                        frame.GetLayerStates().Add(new LayerState());
                    }

                    frame.GetLayerStates()[i].Id = layerIds[i];
                }
            }
        }

        private int GetNextId()
        {
            if (this.existedFramesMaxId == -1)
            {
                foreach (var existedFrame in GetFramesInternal())
                {
                    existedFramesMaxId = existedFrame.Id > existedFramesMaxId ? existedFrame.Id : existedFramesMaxId;
                }
            }
            // Example: no scan result (-1) gives 1, then 2, 3. A scanned maximum of 5 gives 6. A
            // maximum of 0 gives 1.
            existedFramesMaxId = existedFramesMaxId <= 0 ? 1 : existedFramesMaxId + 1;
            return existedFramesMaxId;
        }
    }
}
