namespace WpfPicture.CommonFunction
{
	/// <summary>
	/// 画图日志的级别
	/// </summary>
	public class ErrLog
	{
		public const int Error = 5;
	}
}
