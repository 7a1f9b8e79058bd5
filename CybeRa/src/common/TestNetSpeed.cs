/*
 * Estimates network speed to a host by running ping.exe and parsing its English or Chinese output.
 * Test validates the host and builds the command, LaunchPing runs it hidden and logs the output
 * through the MainWindow when one is given, and ParseResult turns the text into two strings: a
 * status code or speed in KB/s, and the average latency text.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace CybeRa.common
{
    public static class TestNetSpeed
    {
        //超时时间
        private const int TIME_OUT = 100;        //100毫秒
        //数据包大小
        private const int PACKET_SIZE = 512;     //512 byte
                                                 //发送次数
        private const int TRY_TIMES = 2;        //2次

        /// <summary>
        /// ReadToEnd blocks until ping closes its output; a failure to start or read is logged and
        /// yields two empty strings rather than a status code.
        /// </summary>
        private static string[] LaunchPing(string strCommandline, int packetSize, MainWindow main)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.Arguments = strCommandline;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = "ping.exe";
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.Start();
                string buffer = p.StandardOutput.ReadToEnd();
                p.Close();
                if (main != null)
                {
                    main.exceptionMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, strCommandline + "\r\t "+buffer);

                }
                return ParseResult(buffer, packetSize);
            }
            catch (System.Exception ex)
            {
                if (main != null)
                {
                    main.logException(ex);
                    
                }
            }
            return new string[] { "", "" };
        }

        private static string[] ParseResult(string strBuffer, int packetSize)
        {
            string[] result = new string[2] { "", "" };
            // Codes: "0" for empty or unparseable output, "-10" unreachable, "-11" timeout, "-12"
            // unknown host, "-100" when no statistics section is found; failure texts are tested
            // before statistics, so a run with one reply and one timeout still reports -11.
            try
            {
                //空返回
                if (strBuffer.Length < 1)
                {
                    result[0] = "0";
                    result[1] = "";
                    return result;
                }

                //目的主机不可达
                if (strBuffer.IndexOf("Destination host unreachable") != -1
                    || strBuffer.IndexOf("无法到达目的主机") != -1) //  
                {
                    result[0] = "-10";
                    return result;
                }

                //请求超时
                if (strBuffer.IndexOf("Request timed out") != -1
                    || strBuffer.IndexOf("超时") != -1)
                {
                    result[0] = "-11";
                    return result;
                }

                //未知主机
                if (strBuffer.IndexOf("Unknown host") != -1
                    || strBuffer.IndexOf("无法解析主机") != -1)
                {
                    result[0] = "-12";
                    return result;
                }

                //ping成功
                MatchCollection m = null;
                // Picks the regex by the language of the statistics header; a marker at index 0
                // does not count because the test is > 0.
                if (strBuffer.IndexOf("统计信息") > 0)
                {
                    m = _reg2.Matches(strBuffer);
                }
                else if (strBuffer.IndexOf("statistics") > 0)
                {
                    m = _reg.Matches(strBuffer);
                }
                else
                {
                    result[0] = "-100";
                    return result;
                }
                if (m != null
                    && m.Count >= 1
                    && m[0].Groups != null)
                {
                    int time = 0;
                    if (!int.TryParse(m[0].Groups[1].Value, out time))
                    {
                        result[0] = "0";
                        return result;
                    }

                    result[1] = time + "毫秒";
                    // An average of 0 ms is reported as a fixed 1024 instead of dividing by zero.
                    if (time <= 0)
                    {
                        result[0] = "1024";
                        return result;
                    }
                    // Bytes per millisecond scaled to KB/s: 512 bytes at 4 ms gives
                    // 512/4*1000/1024 = 125.
                    result[0] = ((packetSize / (float)time) * 1000 / 1024).ToString();

                }
                else
                {
                    result[0] = "0";
                }
            }
            catch (System.Exception)
            {


            }
            return result;
        }

        public static string[] Test(string strHost, MainWindow main)
        {
            // A host name that Uri cannot classify returns -12, the same code as an unknown host,
            // without running ping.
            if (Uri.CheckHostName(strHost) == UriHostNameType.Unknown)
            {
                return new string[] { "-12", "" };
            }
            // Sends 2 echo requests of 512 bytes with a 100 ms reply timeout, e.g. "host -n 2 -l
            // 512 -w 100".
            return LaunchPing(string.Format("{0} -n {1} -l {2} -w {3}", strHost, TRY_TIMES, PACKET_SIZE, TIME_OUT), PACKET_SIZE, main);
        }


        /// <summary>
        /// Group 1 captures the Average value; the Chinese pattern uses full-width commas between
        /// its fields.
        /// </summary>
        static Regex _reg = new Regex(@"Minimum\s*=\s*\d+ms,\s*Maximum\s*=\s*\d+ms,\s*Average\s*=\s*(\d+)ms",
                                 RegexOptions.IgnoreCase | RegexOptions.Multiline);
        static Regex _reg2 = new Regex(@"最短\s*=\s*\d+ms，\s*最长\s*=\s*\d+ms，\s*平均\s*=\s*(\d+)ms",
                                        RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }
}
