using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    [System.Serializable]
    [ComVisible(false)]
    public partial class CadDrawTypeMode : Enumeration
    {
        /// <summary>
        /// Name and value are both the member name, e.g. "UseDrawColor".
        /// </summary>
        public static readonly CadDrawTypeMode UseDrawColor = new CadDrawTypeMode(nameof(UseDrawColor), nameof(UseDrawColor));
        public static readonly CadDrawTypeMode UseObjectColor = new CadDrawTypeMode(nameof(UseObjectColor), nameof(UseObjectColor));
    }

    /// <summary>
    /// Represents cad load options.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class CadLoadOptions : LoadOptions
    {
        private string[] layoutNames;
        private CadDrawTypeMode drawType;
        private Color drawColor;
        private Color backgroundColor;
        /// <summary>
        /// null by default. Per the property comment, null means color map files are looked up
        /// beside the source drawing.
        /// </summary>
        private IDictionary<string, Stream> ctbSources = null;
        private List<string> ctbMissingFamilies;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadLoadOptions"/> class.
        /// </summary>
        public CadLoadOptions()
        {
            // LayoutNames starts empty rather than null, so callers can enumerate it without a
            // null check.
            LayoutNames = new string[0];
            BackgroundColor = System.Drawing.Color.White;
            // Defaults are black vectors on a white background, with object colors chosen over
            // DrawColor.
            DrawType = CadDrawTypeMode.UseObjectColor;
            SetLayoutNameList(new List<string>());
            DrawColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Specifies Source document format.
        /// </summary>
        public CadFileType Format
        {
            get { return (CadFileType)base.Format; }
            set { base.Format = value; }
        }

        /// <summary>
        /// Specifies the layouts the CAD drawing should be loaded using. If not specified using empty string,
        /// the system will automatically find a model space or a most recent layout on drawing load.
        /// </summary>
        public string[] LayoutNames
        {
            get { return layoutNames; }
            set { layoutNames = value; }
        }

        /// <summary>
        /// Specifies should we use object color or draw color.
        /// </summary>
        public CadDrawTypeMode DrawType
        {
            get { return drawType; }
            set { drawType = value; }
        }

        /// <summary>
        /// Specifies draw color of vectors.
        /// </summary>
        public Color DrawColor
        {
            get { return drawColor; }
            set { drawColor = value; }
        }

        /// <summary>
        /// Specifies background color of rasterized image.
        /// </summary>
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Specifies auxiliary color map files content to be used to load drawing with proper layouts colors.
        /// File names are used as keys, file contents are in value streams.
        /// If not specified using null value, the system will try to use directory containing source drawing file
        /// to try to find color map files there based on file names that were specified as Keys in dictionary.
        /// </summary>
        public IDictionary<string, Stream> CtbSources
        {
            get => ctbSources;
            set => ctbSources = value;
        }

        /// <summary>
        /// Returns the ctbMissingFamilies list stored by SetLayoutNameList. It is separate from
        /// LayoutNames and is not part of equality.
        /// </summary>
        internal List<string> GetLayoutNameList()
        {
            return ctbMissingFamilies;
        }

        internal void SetLayoutNameList(List<string> value)
        {
            ctbMissingFamilies = value;
        }

        /// <summary>
        /// LayoutNames is compared name by name. CtbSources is compared as an instance; dictionaries
        /// do not override Equals, so equal contents in separate instances do not match. Color.Equals also
        /// compares the known-color name, so Color.White differs from Color.FromArgb(255, 255,
        /// 255).
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            if (LayoutNames == null)
                yield return null;
            else
                foreach (var layoutName in LayoutNames)
                    yield return layoutName;
            yield return DrawType;
            yield return DrawColor;
            yield return BackgroundColor;
            yield return CtbSources;
        }
    }
}
