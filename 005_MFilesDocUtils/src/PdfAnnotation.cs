using System.Collections;
using System.Linq;
using DraneZo.Annotations;
using DraneZo.Operators;

namespace MFiles.DocUtils
{
    public partial class PdfAnnotation
    {
        /// <summary>
        /// Returns the first content operator of type T in the widget's appearance streams, or
        /// null when none holds one.
        /// </summary>
        private T GetContentOperator<T>() where T : Operator
        {
            foreach (DictionaryEntry appearance in GetAppearances())
            {
                var form = appearance.Value as XForm;
                if (form == null)
                    continue;

                var op = form.Contents.OfType<T>().FirstOrDefault();
                if (op != null)
                    return op;
            }
            return null;
        }
    }
}
