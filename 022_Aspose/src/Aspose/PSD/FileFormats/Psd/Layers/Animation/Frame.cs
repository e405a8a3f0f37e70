using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Layers.Animation
{
    /// <summary>
    /// Represents frame into animation
    /// </summary>
    public sealed class Frame
    {
        /// <summary>
        /// The LayerStates setter clears and refills this list instead of replacing it, so the list
        /// returned by GetLayerStates stays the same instance.
        /// </summary>
        private readonly List<LayerState> layerStates;
        private int id;
        private int delay;
        private double frameDelayTime;
        private FrameDisposalMethod frameDisposalMethod;
        /// <summary>
        /// Initializes a new instance of the Frame class.
        /// </summary>
        public Frame()
        {
            this.layerStates = new List<LayerState>();
            // A new frame starts with 90 as its delay time. The integer Delay is a separate field
            // that starts at 0, and setting one never changes the other.
            this.SetFrameDelayTime(90);
            this.DisposalMethod = FrameDisposalMethod.Automatic;
        }

        /// <summary>
        /// Gets or sets frame identifier
        /// </summary>
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets frame delay
        /// </summary>
        public int Delay
        {
            get { return this.delay; }
            set { this.delay = value; }
        }

        /// <summary>
        /// Gets or sets layer state array.
        /// </summary>
        public LayerState[] LayerStates
        {
            // Returns a copy, so resizing the array does not change the frame, but the LayerState
            // objects in it are shared.
            get { return this.layerStates.ToArray(); }
            set
            {
                this.layerStates.Clear();
                // A null array leaves the frame with no layer states.
                if (value != null)
                {
                    this.layerStates.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Returns layer states for internal frame purposes.
        /// </summary>
        internal List<LayerState> GetLayerStates() => this.layerStates;

        /// <summary>
        /// Duration of the animation frame.
        /// </summary>
        internal double FrameDelayTime => this.frameDelayTime;

        /// <summary>
        /// Sets frame delay.
        /// </summary>
        internal void SetFrameDelayTime(double delaySeconds) => this.frameDelayTime = delaySeconds;

        /// <summary>
        /// Gets or sets disposal method.
        /// </summary>
        public FrameDisposalMethod DisposalMethod
        {
            get { return this.frameDisposalMethod; }
            set { this.frameDisposalMethod = value; }
        }
    }
}
