/*
 * Carries integer indices or layer names, given directly or merged from arithmetic sequences,
 * together with a region, a layout, style elements, labels, a flag and a kind. Each constructor
 * stores its data first and sets the kind last, because the kind setter checks that the data that
 * kind needs is already present. The two int constructors never set the kind, so it stays at its
 * initial Compression value. Only indices and kind are validated when set; every other setter
 * stores its value as given.
 */
using System;
using System.Collections.Generic;

namespace Aspose.Drawing
{
    [Category(CategoryKind.Serializable)]
    internal sealed class BufferDescriptor
    {
        [ArrayProperty]
        private bool flagged;

        [ArrayProperty]
        private int[] indices;

        [ArrayProperty]
        private string[] names;

        [ArrayProperty]
        private UIntPair layout;

        [ArrayProperty]
        private StyleBase[] elements;

        [ArrayProperty]
        private string[] labels;

        [ArrayProperty]
        private ImageRegion options = ImageRegion.Empty();

        /// <summary>
        /// ValidateKind has no case for Compression, so this initial kind never fails validation.
        /// </summary>
        [ArrayProperty]
        private eG kind = eG.Compression;

        [ConstructorMarker]
        public BufferDescriptor()
        {
            // Setting Compression again passes validation even though no indices or names exist
            // yet.
            Kind(eG.Compression);
        }

        public BufferDescriptor(int[] values)
        {
            // Indices must be stored before the kind, because Kind(RotationCyclic) throws while
            // indices is null or empty.
            Indices(values);
            Kind(eG.RotationCyclic);
        }

        public BufferDescriptor(int[] values, ImageRegion region)
        {
            Indices(values);
            Options(region);
            Kind(eG.RotationCyclic);
        }

        public BufferDescriptor(string[] layerNames)
        {
            Names(layerNames);
            Kind(eG.LayerCyclic);
        }

        public BufferDescriptor(string[] layerNames, ImageRegion region)
        {
            Names(layerNames);
            Options(region);
            Kind(eG.LayerCyclic);
        }

        public BufferDescriptor(ArithmeticSequence[] sequences)
        {
            // The merged indices are stored before Kind(TileCyclic), which needs at least one
            // index, so sequences that yield no values make this constructor throw.
            MergeIndices(sequences);
            Kind(eG.TileCyclic);
        }

        public BufferDescriptor(ArithmeticSequence[] sequences, ImageRegion region)
        {
            MergeIndices(sequences);
            Options(region);
            Kind(eG.TileCyclic);
        }

        public BufferDescriptor(ArithmeticSequence sequence)
        {
            MergeIndices(new ArithmeticSequence[1] { sequence });
            Kind(eG.RotationCyclic);
        }

        public BufferDescriptor(ArithmeticSequence sequence, ImageRegion region)
        {
            MergeIndices(new ArithmeticSequence[1] { sequence });
            Options(region);
            Kind(eG.RotationCyclic);
        }

        public BufferDescriptor(int value)
        {
            // The kind is not set here, so it stays Compression even though an index is stored.
            Indices(new int[1] { value });
        }

        public BufferDescriptor(int value, ImageRegion region)
        {
            Indices(new int[1] { value });
            Options(region);
        }

        public int[] Indices()
        {
            return indices;
        }

        public void Indices(int[] value)
        {
            // Rejects any negative value before storing. The kind is not rechecked, so an empty
            // array can still be stored after a cyclic kind was set.
            ValidateIndices(value);
            indices = value;
        }

        public string[] Names()
        {
            return names;
        }

        public void Names(string[] value)
        {
            names = value;
        }

        public UIntPair Layout()
        {
            return layout;
        }

        public void Layout(UIntPair value)
        {
            layout = value;
        }

        public StyleBase[] Elements()
        {
            return elements;
        }

        public void Elements(StyleBase[] value)
        {
            elements = value;
        }

        public ImageRegion Options()
        {
            return options;
        }

        public void Options(ImageRegion value)
        {
            options = value;
        }

        public eG Kind()
        {
            return kind;
        }

        public void Kind(eG value)
        {
            // Runs the hook, then validates the new kind against the indices and names stored now.
            // The kind is stored only if validation passes.
            OnKindSet(value);
            ValidateKind(value);
            kind = value;
        }

        public string[] Labels()
        {
            return labels;
        }

        public void Labels(string[] value)
        {
            labels = value;
        }

        public bool Flagged()
        {
            return flagged;
        }

        public void Flagged(bool value)
        {
            flagged = value;
        }

        /// <summary>
        /// Concatenates the values of every sequence in array order, drops duplicates, and stores
        /// the result through Indices, so negative values still throw. Example: sequences yielding
        /// 0, 2, 4 and 4, 5 store 4 only once.
        /// </summary>
        public void MergeIndices(ArithmeticSequence[] colorMaps)
        {
            List<int> list = new List<int>();
            ArithmeticSequence[] array = colorMaps;
            foreach (ArithmeticSequence sequence in array)
            {
                list.AddRange(sequence.GetValues());
            }
            Indices(Enumerables.ToArray(Enumerables.Distinct(list, EqualityComparer<int>.Default)));
        }

        protected void OnKindSet(eG value)
        {
        }

        private void ValidateKind(eG value)
        {
            // Only the cyclic kinds need data: rotation and tile need at least one index, and
            // layer needs at least one name. Every other kind passes.
            switch (value)
            {
                case eG.RotationCyclic:
                case eG.TileCyclic:
                    if (indices == null || indices.Length == 0)
                    {
                        throw new ArgumentException(ResourceStrings.GetString(-1405855121));
                    }
                    break;
                case eG.LayerCyclic:
                    if (names == null || names.Length == 0)
                    {
                        throw new ArgumentException(ResourceStrings.GetString(-1405854807));
                    }
                    break;
            }
        }

        private void ValidateIndices(int[] values)
        {
            int[] array = values;
            foreach (int value in array)
            {
                if (value < 0)
                {
                    throw new ArgumentException(ResourceStrings.GetString(-1405854723));
                }
            }
        }
    }
}
