/*
 * Holds one error entry for display, a time string and a message; each raises PropertyChanged with
 * its property name only when the assigned text differs, so a bound list updates the changed cell
 * in place.
 */
using System.ComponentModel;

namespace CybeRa.bean
{
    /**
     * @Msg  报错信息
     * */
    public class ErrorInfo : ColorModel, INotifyPropertyChanged
    {
        /**
         * @Msg 报错时间
         * */
        private string Time;
        /**
         * @Msg string变量的set方法通知
         * */
        public event PropertyChangedEventHandler PropertyChanged;

        /**
     * @Msg string变量的set方法通知；结合上面一个方法
     * @Param propertyName 绑定事件的参数
     * */
        private void OnPropertyChanged(string propertyName)
        {
            // Skips raising while no handler is attached.
            if (null != PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /**
         * @报错时间
         * */

        public string time
        {
            get { return Time; }
            // Assigning equal text again raises nothing.
            set { if (Time != value) { Time = value; OnPropertyChanged("time"); } }
        }

        /**
         * @报错信息
         * */
        private string ContentMsg;
        public string contentMsg
        {
            get { return ContentMsg; }
            set { if (ContentMsg != value) { ContentMsg = value; OnPropertyChanged("contentMsg"); } }
        }

    }
}
