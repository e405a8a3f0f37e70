/*
 * Plain holder of two nullable integers, Offset and RepeatBegin.
 */
namespace GalnoRas.Annotation.Projects.Images.Models
{
    public class BlockProperties
    {
        public int? Offset { get; set; }
        public int? RepeatBegin{ get; set; }
    }
}
