/*
 * Negative result codes; successful runs instead return sheet or slide counts.
 */
namespace Common.Define
{
    public enum EnumReturnCode
    {
        ERROR_ABNORMAL = -1,
        ERROR_ARGS = -2,
        ERROR_FILE_NOT_EXISTS = -3,
        ERROR_FILE_FORMAT = -4,
        ERROR_FILE_PAGENUM_0 = -5,
    }
}
