/*
 * Declares a contract that pairs text and an image stream for embedding and for validation, with
 * each side reporting a WatermarkingStatus; both types are hidden from COM.
 */
using System.Runtime.InteropServices;
using System.IO;
using ZenviNor;
namespace ZenviNor.WatermarkGuard
{
    [ComVisible(false)]
    public interface IWatermarkGuardService
    {
        string TextToEmbed { get; set; }
        Stream ImageToEmbed { get; set; }
        WatermarkingStatus EmbeddingStatus();
        string TextToValidate { get; set; }
        Stream ImageToValidate { get; set; }
        WatermarkingStatus ValidationStatus();
    }
    [ComVisible(false)]
    public enum WatermarkingStatus
    {
        UNKNOWN = 0,
        SUCCESS = 1,
        FAILURE = 2,
        PENDING = 3
    }
}
