/*
 * Describes one server entry for WPF display: the connection details are plain auto-properties,
 * while netSpeed and netPingValue raise PropertyChanged so that measured values can be pushed into
 * bound controls after the entry is shown.
 */
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace CybeRa.bean
{
    public class ServerInfo : ColorModel, INotifyPropertyChanged
    {
          #region wpf notify and datagrid
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        
        /// <summary>
        /// IP, Port and the other connection values raise no change event; Port is text, so no
        /// numeric range is enforced.
        /// </summary>
        public string IP { get; set; }

        public string Port { get; set; }

        public string Name { get; set; }

        public string MakrketIP { get; set; }

        public string brokerId { get; set; }

        public string section { get; set; }


        private string NetSpeed;

        public string netSpeed
        {
            get
            {
                return NetSpeed;
            }
            set
            {
                if (NetSpeed == value)
                {
                    return;
                }
                NetSpeed = value;
                OnPropertyChanged("netSpeed");
            }
        }
        private string NetPingValue;

        /// <summary>
        /// The ping value is stored as text and compared ordinally: "12" followed by "12.0" counts
        /// as a change and raises an event.
        /// </summary>
        public string netPingValue
        {
            get
            {
                return NetPingValue;
            }
            set
            {
                if (NetPingValue == value)
                {
                    return;
                }
                NetPingValue = value;
                OnPropertyChanged("netPingValue");
            }
        }
    }
}
