using System;
using System.Net.Sockets;

namespace dravalio.schoolmaster.smhamsu
{
    public class Class1
    {
        /// <summary>True when the web server named in setm.ini [web] url accepts a TCP connection within a second.</summary>
        public static bool IsConnectedToInternet()
        {
            try
            {
                Uri u = new Uri(inicls.IniControl.getIni("setm.ini", "web", "url"));
                using (TcpClient c = new TcpClient())
                    return c.ConnectAsync(u.Host, u.Port).Wait(1000);
            }
            catch
            {
                return false;
            }
        }
    }
}
