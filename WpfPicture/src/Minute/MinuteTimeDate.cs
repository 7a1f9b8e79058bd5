namespace WpfPicture.Minute
{
	/// <summary>
	/// 休市开始或结束的时间，DateValue格式为"yyyyMMdd HH:mm:ss"，与分时数据的dateTime同样格式
	/// </summary>
	public class MinuteTimeDate
	{
		public string DateValue = "";
	}
}
