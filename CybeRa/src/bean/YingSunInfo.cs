/*
 * Holds one row of settings as strings for a bound WPF table, plus valiHour, which is kept apart
 * from the table values. Each table property writes its backing field and raises PropertyChanged
 * under its own public name only when the string contents change. valiHour is a plain
 * auto-property with no notification.
 */
using System.ComponentModel;

namespace CybeRa.bean
{
    public class YingSunInfo : ColorModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when a handler is attached, and the names passed in must match
        /// the lowercase public property names for a binding to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string Jiaoyisuo_code;
        public string jiaoyisuo_code
        {
            get { return Jiaoyisuo_code; }
            set
            {
                // An equal string assigned again raises nothing, while null to an empty string
                // counts as a change.
                if (Jiaoyisuo_code != value)
                {
                    Jiaoyisuo_code = value;
                    OnPropertyChanged("jiaoyisuo_code");
                }
            }
        }

        private string Code;
        public string code
        {
            get { return Code; }
            set
            {
                if (Code != value)
                {
                    Code = value;
                    OnPropertyChanged("code");
                }
            }
        }

        /// <summary>
        /// Point values such as zhisunPriceDot are stored as given, so "5" and "5.0" count as
        /// different values, and reassigning one over the other notifies.
        /// </summary>
        private string ZhisunPriceDot;
        public string zhisunPriceDot
        {
            get { return ZhisunPriceDot; }
            set
            {
                if (ZhisunPriceDot != value)
                {
                    ZhisunPriceDot = value;
                    OnPropertyChanged("zhisunPriceDot");
                }
            }
        }

        private string ZhiyingPriceDot;
        public string zhiyingPriceDot
        {
            get { return ZhiyingPriceDot; }
            set
            {
                if (ZhiyingPriceDot != value)
                {
                    ZhiyingPriceDot = value;
                    OnPropertyChanged("zhiyingPriceDot");
                }
            }
        }

        private string ConditionMethod;
        public string conditionMethod
        {
            get { return ConditionMethod; }
            set
            {
                if (ConditionMethod != value)
                {
                    ConditionMethod = value;
                    OnPropertyChanged("conditionMethod");
                }
            }
        }

        private string PingcangMethod;
        public string pingcangMethod
        {
            get { return PingcangMethod; }
            set
            {
                if (PingcangMethod != value)
                {
                    PingcangMethod = value;
                    OnPropertyChanged("pingcangMethod");
                }
            }
        }

        private string BeyondDot;
        public string beyondDot
        {
            get { return BeyondDot; }
            set
            {
                if (BeyondDot != value)
                {
                    BeyondDot = value;
                    OnPropertyChanged("beyondDot");
                }
            }
        }

        /// <summary>
        /// validate and valiHour are separate members; setting valiHour never changes validate or
        /// raises a notification for it.
        /// </summary>
        private string Validate;
        public string validate
        {
            get { return Validate; }
            set
            {
                if (Validate != value)
                {
                    Validate = value;
                    OnPropertyChanged("validate");
                }
            }
        }
        //上面是表格对应的值，下面是服务器传递过来的值
        public string valiHour
        {
            // This accessor pair raises no PropertyChanged, so a view bound to valiHour keeps the
            // value it first read until the binding is re-evaluated.
            get;
            set;
        }
       
    }
}
