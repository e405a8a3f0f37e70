/// <summary>
/// Represents pipeline of image processing algorithms.
/// </summary>

using System;
using System.Collections;
using System.Drawing;

namespace Aspose.OMR.ImageProcessing {
    /// <summary>
    /// Runs each algorithm in insertion order over the same area of the same buffer. Order matters
    /// because the thresholding steps read values the grayscale step has already written.
    /// </summary>
    public class ProcessingPipeline : CollectionBase, IProcessingAlgorithm {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessingPipeline"/> class.
        /// </summary>
        public ProcessingPipeline() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessingPipeline"/> class.
        /// </summary>
        /// <param name="algorithms">The algorithms.</param>
        public ProcessingPipeline(ICollection algorithms) {
            if (algorithms == null) {
                throw new ArgumentNullException("algorithms");
            }

            // The cast in foreach throws InvalidCastException for any item that is not an
            // algorithm, before OnValidate is reached.
            foreach (IProcessingAlgorithm item in algorithms) {
                Add(item);
            }
        }

        /// <summary>
        /// Gets a default pipeline, useful for tests. This client pipeline consists of <see cref="GrayscaleAlgorithm"/>
        /// and <see cref="AverageThresholdAlgorithm"/>.
        /// </summary>
        public static ProcessingPipeline Default {
            // Builds a new pipeline on each access, so changes made to the returned instance never
            // affect later callers.
            get { return CreateDefaultPipeline(); }
        }

        #region Public members

        /// <summary>
        /// Gets a default pipeline.
        /// </summary>
        /// <returns></returns>
        static private ProcessingPipeline CreateDefaultPipeline() {
            ProcessingPipeline pipeline = new ProcessingPipeline();
            // Grayscale must run first, since the threshold algorithms read only the first
            // channel.
            pipeline.Add(new GrayscaleAlgorithm());
            pipeline.Add(new AverageThresholdAlgorithm());
            return pipeline;
        }

        /// <summary>
        /// Gets or sets the <see cref="IProcessingAlgorithm"/> at the specified index.
        /// </summary>
        /// <value></value>
        public IProcessingAlgorithm this[int index] {
            get { return (IProcessingAlgorithm)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds the specified <see cref="IProcessingAlgorithm"/> to collection.
        /// </summary>
        /// <param name="omrElement"></param>
        /// <returns></returns>
        public int Add(IProcessingAlgorithm value) {
            // List.Add calls OnValidate, so a null or wrong-typed item is rejected here.
            return List.Add(value);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="IProcessingAlgorithm"/> instance.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The index of value if found in the list; otherwise, -1.</returns>
        public int IndexOf(IProcessingAlgorithm value) {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts an item to the <see cref="IProcessingAlgorithm"/> at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, IProcessingAlgorithm value) {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific <see cref="IProcessingAlgorithm"/> from collection.
        /// </summary>
        /// <param name="omrElement"></param>
        public void Remove(IProcessingAlgorithm value) {
            List.Remove(value);
        }

        /// <summary>
        /// Determines whether the <see cref="IProcessingAlgorithm"/> contains a specific value/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if the <see cref="IProcessingAlgorithm"/> contains the specified value; otherwise, false.</returns>
        public bool Contains(IProcessingAlgorithm value) {
            return List.Contains(value);
        }

        /// <summary>
        /// Copies the entire <see cref="IProcessingAlgorithm"/> to a compatible one-dimensional
        /// System.Array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(IProcessingAlgorithm[] array, int index) {
            List.CopyTo(array, index);
        }
        #endregion

        #region IProcessingAlgorithm Members
        /// <summary>
        /// Processes the specified bitmap.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="area">The area.</param>
        public void Process(OmrImage image, Rectangle area) {
            // An empty pipeline leaves the image unchanged.
            foreach (IProcessingAlgorithm algorithm in List) {
                algorithm.Process(image, area);
            }
        }
        #endregion

        #region CollectionBase overrides
        /// <summary>
        /// CollectionBase calls this on add, insert and set. It is the only type check for writes
        /// made through the non-generic IList interface.
        /// </summary>
        protected override void OnValidate(Object value) {
            Object any = value;
            if (any is IProcessingAlgorithm) { return; }
            throw new ArgumentException("Item must be OmrElement", "value");
        }
        #endregion
    }
}
