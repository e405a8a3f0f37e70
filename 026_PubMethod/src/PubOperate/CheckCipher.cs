using System.IO;

namespace PubOperate
{
    /// <summary>
    /// 检查密码：intResult 0 the file is not encrypted, 1 it is and strFilePwd opens it, 2 it is
    /// and strFilePwd does not open it, -1 the file does not exist.
    /// </summary>
    public class CheckCipher
    {
        public int intResult = -1;

        public CheckCipher(string strFilePath, string strFilePwd)
        {
            if (!File.Exists(strFilePath))
            {
                return;
            }
            DorroNix.DorroNix engine = new DorroNix.DorroNix();
            string strError;
            if (0 != engine.IsEncrypted(strFilePath, out strError))
            {
                intResult = 0;
            }
            else
            {
                intResult = 0 == engine.IsPwdCorrect(strFilePath, strFilePwd, out strError) ? 1 : 2;
            }
        }
    }
}
