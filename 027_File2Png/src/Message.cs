/*
 * Reports conversion progress to a host window by sending JSON text in WM_COPYDATA messages.
 * SetWndMessage stores three values: the window handle, a message value placed in dwData, and a
 * sign that every report repeats. Program calls it before conversion starts. A report is dropped
 * silently when no handle was given or the window no longer exists. The state field is 0 for the
 * page count, 1 for each image and 2 for the end.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace File2Png
{
    static class Message
    {
        const uint WM_COPYDATA = 0x004A;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(
            IntPtr hWnd, // 目标窗口的句柄   
            UInt32 Msg,
            IntPtr wParam,  // 第一个消息参数   
            ref COPYDATASTRUCT lParam  // 第二个消息参数   
        );
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool IsWindow(IntPtr hWnd);

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;         // 附加整数
            public int cbData;                // 数据大小
            [MarshalAs(UnmanagedType.LPStr)]   // 将字符串封送为 ANSI 字符串
            public String lpData;             // pData   
        }


        static long m_hWnd;
        static uint m_msg;
        static long m_sign;
        public static void SetWndMessage(long hwnd, uint Msg, long sign)
        {
            m_hWnd = hwnd;
            m_msg = Msg;
            m_sign = sign;
        }
        public static void SendStr(string str)
        {
            COPYDATASTRUCT data;
            data.dwData = (IntPtr)m_msg;
            // cbData counts the encoded bytes plus one for the NUL that marshalling adds after the
            // ANSI string, so "abc" gives 4. Encoding.Default is used to match the LPStr
            // marshalling.
            data.cbData = Encoding.Default.GetBytes(str).Length + 1;
            data.lpData = str;
            // SendMessage returns only after the target window has handled the message, so each
            // report waits for the host.
            SendMessage((IntPtr)m_hWnd, WM_COPYDATA, (IntPtr)1, ref data);
        }
        static int pageCount;
        public static void SendPageCount(int count,bool bPaging = false)
        {
            if (m_hWnd == 0 || !IsWindow(new IntPtr(m_hWnd)))
            {
                return;
            }
           
            // The count is stored so that every later SendPngFile report repeats it.
            pageCount = count;
            SendStr(string.Format("{{\"state\": 0, \"pageCount\" : {0},\"paging\" : {1},\"sign\" : {2} }}", count, bPaging?1:0,m_sign));
        }
        public static void SendPngFile(string pngfile, int curPage, int pageSplCount = 1,int curSpl = 1,string pageName = "")
        {
            if (m_hWnd == 0 || !IsWindow(new IntPtr(m_hWnd)))
            {
                return;
            }
           
            // The page name and path are sent as Base64 of their UTF-8 bytes, so quotes and
            // non-ASCII characters cannot break the hand-built JSON.
            string pageNameBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(pageName));
            string pngfilebase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(pngfile));
            SendStr(string.Format("{{\"state\": 1, \"pageCount\" : {0}, \"curPage\" :{1}, \"pageSplCount\":{2},\"curSpl\":{3},\"pageName\":\"{4}\",\"pngfile\":\"{5}\",\"sign\" : {6}}}", pageCount, curPage, pageSplCount, curSpl, pageNameBase64, pngfilebase64, m_sign));

        }
        public static void SendEnd(int ret)
        {
            if (m_hWnd == 0 || !IsWindow(new IntPtr(m_hWnd)))
            {
                return;
            }
            // ConvEnd carries Main's return value: a converter's count, 0 on failure, or -1.
            SendStr(string.Format("{{\"state\": 2, \"ConvEnd\" : {0},\"sign\" : {1} }}", ret,m_sign));
        }
    }
}
