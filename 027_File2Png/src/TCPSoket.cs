using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Net;


namespace File2Png
{
    public class TCPSoket
    {
        private Socket m_soket;
        private Thread thread;
        public bool Init(int port)
        {
            try
            {
                m_soket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_soket.Connect(new IPEndPoint(IPAddress.Parse("127.0.0.1"), port));
                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
          
        }
    
        public void Run(bool bAsyn)
        {
            if (bAsyn)
            {
                // Asynchronous mode starts at most one reader thread; a second call while that
                // thread exists returns at once.
                if (thread != null)
                    return;
                thread = new Thread(ReadThread);
                thread.Start();
                return;
            }
            ReadThread();
        }

        public bool Send(string str)
        {
            try
            {
                // The array is one byte longer than the string, and that extra last byte stays
                // zero as the terminator. For ASCII text, "ab" is sent as 3 bytes.
                Byte[] sendBytes = new Byte[str.Length + 1];
           
                Encoding.Default.GetBytes(str).CopyTo(sendBytes, 0);
                m_soket.Send(sendBytes);
                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
        }

        private void ReadThread()
        {
            Byte[] recvBytes = new Byte[1024];

            while (true)
            {
                string strRecv = "";
                int rsize = 0;
                try
                {

                    do
                    {
                        // Chunks are appended until one ends in a NUL byte, so a message split
                        // across reads is joined. A result of 0 means the peer closed the
                        // connection.
                        rsize = m_soket.Receive(recvBytes);
                        if (rsize <= 0)
                            break;
                        strRecv += Encoding.UTF8.GetString(recvBytes, 0, rsize);
                    } while (recvBytes[rsize - 1] != 0);

                }
                catch (Exception e)
                {
                    // Any receive exception ends the loop, the same as a closed connection.
                    break;
                    
                }
                if (rsize <= 0)
                    break;
                // One receive can hold several NUL-terminated messages.
                foreach (string str in strRecv.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries))
                    RecvCall(str);
            }
            // Once the socket is cleared, a later Send fails inside its try and returns false.
            m_soket.Close();
            m_soket = null;

            thread = null;

        }
        /// <summary>
        /// Called on the reading thread once for each NUL-separated message; the base version does
        /// nothing.
        /// </summary>
        protected virtual void RecvCall(string str)
        {

        }
    }
}
