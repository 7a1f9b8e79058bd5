using System.Windows.Controls;
using System.Windows;
using WpfPicture.Minute;
using WpfPicture.CommonFunction;

namespace WpfPicture.Test
{
	/// <summary>
	/// One trade tick as display text: time, price and quantity, all held unparsed.
	/// </summary>
	public class TradeData
	{
		private string _timeValue;

		private string _priceValue;

		private string _numValue;

		public string timeValue
		{
			get
			{
				return this._timeValue;
			}
			set
			{
				this._timeValue = value;
			}
		}

		public string priceValue
		{
			get
			{
				return this._priceValue;
			}
			set
			{
				this._priceValue = value;
			}
		}

		public string numValue
		{
			get
			{
				return this._numValue;
			}
			set
			{
				this._numValue = value;
			}
		}

		public TradeData()
		{
		}
	}

	/// <summary>
	/// One order-book entry together with the screen rectangle it was drawn in, so a click can be
	/// matched to it by testing LeftX..RightX and TopY..BottomY.
	/// </summary>
	public class FiveSelectXY
	{
		private int _fiveFlag;

		private string _priceValue;

		private string _numValue;

		private double _leftX;

		private double _rightX;

		private double _topY;

		private double _bottomY;

		public int FiveFlag
		{
			get
			{
				return this._fiveFlag;
			}
			set
			{
				this._fiveFlag = value;
			}
		}

		public string PriceValue
		{
			get
			{
				return this._priceValue;
			}
			set
			{
				this._priceValue = value;
			}
		}

		public string NumValue
		{
			get
			{
				return this._numValue;
			}
			set
			{
				this._numValue = value;
			}
		}

		public double LeftX
		{
			get
			{
				return this._leftX;
			}
			set
			{
				this._leftX = value;
			}
		}

		public double RightX
		{
			get
			{
				return this._rightX;
			}
			set
			{
				this._rightX = value;
			}
		}

		public double TopY
		{
			get
			{
				return this._topY;
			}
			set
			{
				this._topY = value;
			}
		}

		public double BottomY
		{
			get
			{
				return this._bottomY;
			}
			set
			{
				this._bottomY = value;
			}
		}

		public FiveSelectXY()
		{
		}
	}

}
