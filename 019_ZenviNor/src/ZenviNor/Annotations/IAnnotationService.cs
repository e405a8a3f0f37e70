/*
 * Contract for managing annotations on an Image passed to Init: annotations can be added, listed
 * as an array, refreshed and deleted.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.Annotations
{
    [ComVisible(false)]
    public interface IAnnotationService
    {
        void Init(Image image);

        void AddAnnotation(AnnotationEntity annotation);

        AnnotationEntity[] GetAnnotations();

        void RefreshAnnotations();

        void DeleteAnnotation(AnnotationEntity annotation);
    }
}
