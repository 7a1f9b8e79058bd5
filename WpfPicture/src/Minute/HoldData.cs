namespace WpfPicture.Minute
{
	/// <summary>
	/// 分时图上画的持仓：持仓价一条虚线和说明文字
	/// </summary>
	public class HoldData
	{
		public int holdDire = 0;		//方向 1买 2卖
		public double holdNum = 0;		//持仓量，0为不画
		public double holdPrice = 0;	//持仓均价

		/// <summary>
		/// 持仓说明文字，如"买 5手 均价:1.1234"
		/// </summary>
		public string DataString()
		{
			return (holdDire == 1 ? "买 " : "卖 ") + holdNum + "手 均价:" + holdPrice;
		}
	}
}
