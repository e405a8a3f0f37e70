/*
 * Wraps a list of ToleranceValue pages as an image whose size and extents are all computed from
 * those pages on each read. The constructor fills the list once. Width, Height, MinPoint and
 * MaxPoint reduce over it with max or min, and ReleaseContents empties it. Caching and saving are
 * not supported; IsCached reports true.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor.ImageOptions;


namespace ZenviNor.FileFormats.Plt
{
    public class PltImage : ZenviNor.Image
    {
        public override bool IsCached
        {
            get { return true; }
        }

        public override int Width
        {
            get
            {
                int x = 0;

                // Takes the largest GetScale over the pages, truncated to int; an empty list gives
                // 0.
                foreach (ToleranceValue item in pageList)
                    x = (int)Math.Max(x, item.GetScale());
                return x;
            }

        }

        public override int Height
        {
            get
            {
                int x = 0;

                // Height is the largest GetOffset among the pages, so an empty list gives 0.
                foreach (ToleranceValue item in pageList)
                    x = (int)Math.Max(x, item.GetOffset());
                return x;
            }
        }

        internal override IList<string> GetPageIndices()
        {
            List<string> list = new List<string>();
            // Indices are just the positions "0", "1", … up to Count - 1, matching the order of
            // Pages.
            for (int i = 0; i < pageList.Count; i++)
                list.Add(i.ToString());
            return list;
        }



        public ToleranceValue[] Pages
        {
            // ToArray hands out a copy, so callers cannot change pageList through it.
            get { return pageList.ToArray(); }
        }
        public PointF MinPoint
        {
            get
            {
                float x = float.MaxValue;
                float y = float.MaxValue;

                foreach (ToleranceValue item in pageList)
                {
                    // The box bounds are reset before each page, so every page is measured on its
                    // own. Only X and Y feed the result. With no pages the result stays
                    // (float.MaxValue, float.MaxValue).
                    Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                    Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                    item.GetBoundingBox(ref min, ref max, null, false);

                    x = Math.Min(x, (float)min.GetX());

                    y = Math.Min(y, (float)min.GetY());
                }
                return new PointF(x, y);
            }
        }
        public PointF MaxPoint
        {
            get
            {
                float x = float.MinValue;
                float y = float.MinValue;

                foreach (ToleranceValue item in pageList)
                {
                    // Mirrors MinPoint. An empty list yields (float.MinValue, float.MinValue).
                    Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                    Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                    item.GetBoundingBox(ref min, ref max, null, false);

                    x = Math.Max(x, (float)max.GetX());

                    y = Math.Max(y, (float)max.GetY());
                }
                return new PointF(x, y);
            }
        }



        internal PltImage(IEnumerable<ToleranceValue> pages)
        {
            pageList = new List<ToleranceValue>();
            // A new image starts unitless; UnitType is the basis for
            // GetUnitTranslationCoefficient.
            unitType = ZenviNor.ImageOptions.UnitType.Unitless;

            foreach (ToleranceValue item in pages)
                if (!item.GetIsEnabled())
                    pageList.Add(item);
        }



        public float GetUnitTranslationCoefficient(ZenviNor.ImageOptions.UnitType newUnitType)
        {
            // The coefficient is the target's points per unit divided by the current one's. For
            // example, 4 over 2 gives 2.
            float unitResolution = (float)UnitConverter4.GetPointsPerUnit(UnitType);
            return (float)UnitConverter4.GetPointsPerUnit(newUnitType) / unitResolution;
        }
        public override void CacheData()
        {
            throw new NotSupportedException();
        }

        public override string[] GetStrings()
        {
            List<string> list = new List<string>(base.GetStrings());

            // The collector works on the same list that is returned, so whatever visiting the
            // pages adds appears after the base strings.
            UniqueNameCollector value = new UniqueNameCollector(list);
            if (Pages != null)
                foreach (ToleranceValue item in Pages)
                    item.Visit(value);

            return list.ToArray();
        }



        protected override void SaveData(Stream stream)
        {
            throw new NotSupportedException();
        }

        protected override void ReleaseContents()
        {
            // Once cleared, Width and Height read 0 and the points fall back to their empty-list
            // values.
            if (pageList != null)
                pageList.Clear();
        }



        private readonly List<ToleranceValue> pageList;
    }
}
