/*
 * Appends timestamped log lines to a file in a date-named folder under the folder given in the
 * path. A constructor that receives a path calls initFile, which splits the path into folder and
 * file name, creates a subfolder named with the current date, and opens the file for append behind
 * the public stream and writer fields. Each log overload writes only when its level is below the
 * configured level and both fields are set, locks the writer, then writes and flushes one line.
 * Write errors are caught and discarded. close flushes and closes the writer and then the stream.
 */
using System;
using System.Text;
using System.IO;

namespace CommonClassLib
{
    public class WriteLog
    {
        /// <summary>
        /// logFile is the full path as given. initFile rebuilds the real path by inserting a date
        /// folder before the file name.
        /// </summary>
        public string logFile;
        /// <summary>
        /// A line is written only when logLevel &lt; configLogLevel, so with the default of 0 only
        /// negative levels are written.
        /// </summary>
        public int configLogLevel = 0;
        public System.IO.Stream s = null;
        /// <summary>
        /// Both s and sw must be non-null for any overload to write. They stay null when the path
        /// is empty or has no separator.
        /// </summary>
        public System.IO.StreamWriter sw = null;

        /// <summary>
        /// Encoding.Default is the platform default encoding, unless the four-argument constructor
        /// replaces it.
        /// </summary>
        public Encoding encoding = Encoding.Default;

        /// <summary>
        /// 没有日志文件：什么都不写，直到换成带文件名的实例
        /// </summary>
        public WriteLog()
        {
            this.logFile = "";
        }

        /// <summary>
        /// ///构造函数
        /// </summary>
        /// <param name="logFile"></param>
        public WriteLog(string logFile)
        {
            this.logFile = logFile;
            // Exceptions from opening the file propagate out of this constructor.
            initFile();
        }

        public WriteLog(string logFile, int configLevel)
        {
            this.logFile = logFile;
            this.configLogLevel = configLevel;
            initFile();
        }

        public WriteLog(string logFile, int configLevel, Encoding encode)
        {
            this.logFile = logFile;
            this.configLogLevel = configLevel;
            this.encoding = encode;
            initFile();
        }

        /// <summary>
        /// The finalizer does nothing, so the file is closed only when close is called.
        /// </summary>
        ~WriteLog()
        {
        }

        /// <summary>
        /// For "C:\logs\app.log" the split gives path "C:\logs\" and name "app.log". The file
        /// opened is then "C:\logs\" + yyyyMMdd + "\app.log". The date is taken once here, so an
        /// instance keeps writing to the same folder after midnight.
        /// </summary>
        private void initFile()
        {
            try
            {
                if (null == this.logFile || this.logFile == "")
                    return;

                string path = "";
                string fileName = "";
                // A backslash is checked first and the split uses its last occurrence. A path with
                // only '/' still gets "\\" joined before the file name below.
                if (this.logFile.IndexOf("\\") >= 0)
                {
                    path = this.logFile.Substring(0, this.logFile.LastIndexOf("\\") + 1);
                    fileName = this.logFile.Substring(this.logFile.LastIndexOf("\\") + 1);
                }
                else if (this.logFile.IndexOf("/") >= 0)
                {
                    path = this.logFile.Substring(0, this.logFile.LastIndexOf("/") + 1);
                    fileName = this.logFile.Substring(this.logFile.LastIndexOf("/") + 1);
                }
                else
                {
                    // A bare file name with no separator opens nothing, and every log call then
                    // skips silently.
                    return;
                }

                string datestr = System.DateTime.Now.ToString("yyyyMMdd");
                path += @datestr;//每天一个目录
                if (!System.IO.Directory.Exists(path))//检测目录是否存在
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                fileName = path + "\\" + fileName;
                if (System.IO.File.Exists(fileName))
                {
                    s = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                }
                else
                {
                    // A missing file is created with CreateNew, closed and reopened in Append
                    // mode, so both branches end with an append stream.
                    s = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write);
                    s.Flush();
                    s.Close();
                    s = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                }
                sw = new StreamWriter(s, encoding);
            }
            catch (Exception e)
            {
                // Errors from creating the directory or opening the file are rethrown to the
                // constructor's caller.
                throw e;
            }

        }

        /// <summary>
        /// Compares against the configLevel argument instead of the configLogLevel field and writes
        /// that argument into the line.
        /// </summary>
        public void log(int logLevel, int configLevel, string logContent)
        {
            if (logLevel < configLevel && null != sw && null != s)
            {
                try
                {
                    // The timestamp is DateTime.Now in the current culture's format, with
                    // milliseconds appended after a '.'. Two Now reads are used, so the
                    // milliseconds come from a slightly later moment.
                    string dt = System.DateTime.Now.ToString() + "." + System.DateTime.Now.Millisecond.ToString();
                    // Locking the writer keeps a line and its flush together when threads share
                    // one instance. Flushing every line puts the line in the file before the call
                    // returns.
                    lock (sw)
                    {
                        sw.WriteLine(dt + "：logLevel=" + logLevel + " ;configLevel=" + configLevel + " ;" + logContent);
                        sw.Flush();
                    }
                }
                catch (Exception ee)
                {
                    ee.ToString();
                }
            }
        }

        public void log(int logLevel, string logContent)
        {
            // Uses the instance's configLogLevel. Like the other overloads, it catches any write
            // exception and does nothing with it.
            if (logLevel < configLogLevel && null != sw && null != s)
            {
                try
                {
                    string dt = System.DateTime.Now.ToString() + "." + System.DateTime.Now.Millisecond.ToString();
                    lock (sw)
                    {
                        sw.WriteLine(dt + "：logLevel=" + logLevel + " ;configLevel=" + configLogLevel + " ;" + logContent);
                        sw.Flush();
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        public void log(int logLevel, string logContent, string methodName)
        {
            if (logLevel < configLogLevel && null != sw && null != s)
            {
                try
                {
                    string dt = System.DateTime.Now.ToString() + "." + System.DateTime.Now.Millisecond.ToString();
                    lock (sw)
                    {
                        // The same as the two-argument overload, with "method=" and "content="
                        // labels added to the line.
                        sw.WriteLine(dt + "：logLevel=" + logLevel + " ;configLevel=" + configLogLevel + " ;method=" + methodName + ";content=" + logContent);
                        sw.Flush();
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        /// <summary>
        /// Flushes and closes the writer and then the stream, and swallows any exception. It does
        /// not set the fields back to null.
        /// </summary>
        public void close()
        {
            try
            {
                if (null != sw)
                {
                    sw.Flush();
                    sw.Close();
                }
                if (null != s)
                {
                    s.Flush();
                    s.Close();
                }
            }
            catch (Exception ee)
            {
                ee.ToString();
            }
        }

    }
}
