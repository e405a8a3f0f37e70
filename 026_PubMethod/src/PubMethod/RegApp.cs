using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace PubMethod
{
    //注册信息
    public static class RegApp
    {
        /// <summary>
        /// The machine id: MD5 of the machine name and the network adapters' hardware addresses,
        /// 32 upper-case hex digits. Written to [Result] MachineId of the INI file given and to
        /// the console.
        /// </summary>
        public static string getMachineId(string strIniPath)
        {
            string strMachineId = string.Empty;
            try
            {
                string strMacs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                                    .Select(n => n.GetPhysicalAddress().ToString())
                                    .Where(m => m.Length > 0)
                                    .OrderBy(m => m));
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + strMacs));
                    strMachineId = BitConverter.ToString(hash).Replace("-", "");
                }
                if (!string.IsNullOrEmpty(strIniPath))
                {
                    pubMethod.WritePrivateProfileString("Result", "MachineId", strMachineId, strIniPath);
                }
                Console.Write(strMachineId);
            }
            catch (Exception ex)
            {
                pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "getMachineId:" + ex.Message);
            }
            return strMachineId;
        }

        /// <summary>
        /// Registration check. A registration needs a code issued by the vendor for this
        /// machine's id, and the check that accepts such a code is not part of this program, so
        /// every code is refused: the answer is always -1 (not registered).
        /// </summary>
        public static int CheckRegister(string strMachineId, string strRegCode)
        {
            pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "CheckRegister: not registered");
            return -1;
        }
    }
}
