using System;
using CommonClassLib;

namespace WpfPicture.CommonFunction
{
	/// <summary>
	/// 画图出错的日志，放在程序目录的log下，ErrLog.Error级别的都写
	/// </summary>
	public class PicErrLogFile
	{
		public static WriteLog picMinuteErrorLog = new WriteLog(AppDomain.CurrentDomain.BaseDirectory + "log\\picMinuteError.txt", ErrLog.Error + 1);
		public static WriteLog picTicketErrorLog = new WriteLog(AppDomain.CurrentDomain.BaseDirectory + "log\\picTickError.txt", ErrLog.Error + 1);
		public static WriteLog picKLineErrorLog = new WriteLog(AppDomain.CurrentDomain.BaseDirectory + "log\\picKLineError.txt", ErrLog.Error + 1);
	}
}
