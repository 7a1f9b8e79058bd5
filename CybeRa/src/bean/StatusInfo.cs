/*
 * Holds four status-bar texts for WPF binding. Each setter skips a write equal to the current
 * text, and otherwise stores it and raises PropertyChanged with the property's own name, so bound
 * text updates in place.
 */
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace CybeRa.bean
{
    public class StatusInfo : INotifyPropertyChanged
    {
        #region wpf notify and  datagrid
        /// <summary>
        /// The local copy of the delegate protects against a subscriber list emptied on another
        /// thread between the null test and the call.
        /// </summary>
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
        /// Equality is an ordinal string comparison: assigning null over null raises nothing, but
        /// assigning empty text over null raises a change.
        /// </summary>
        private string ChicangTxt;
        
        public string chicangTxt
        {
            get
            {
                return ChicangTxt;
            }
            set
            {
                if (ChicangTxt == value)
                {
                    return;
                }
                ChicangTxt = value;
                OnPropertyChanged("chicangTxt");
            }
        }

        /// <summary>
        /// The total text is separate from chicangTxt; setting one never rebuilds or clears the
        /// other.
        /// </summary>
        private string ChicangTotalTxt;
        
        public string chicangTotalTxt
        {
            get
            {
                return ChicangTotalTxt;
            }
            set
            {
                if (ChicangTotalTxt == value)
                {
                    return;
                }
                ChicangTotalTxt = value;
                OnPropertyChanged("chicangTotalTxt");
            }
        }

        /// <summary>
        /// There is no length or content check: any text, including null, is stored and passed on
        /// to whichever control binds it.
        /// </summary>
        private string LeftServerText;

        public string leftServerText
        {
            get
            {
                return LeftServerText;
            }
            set
            {
                if (LeftServerText == value)
                {
                    return;
                }
                LeftServerText = value;
                OnPropertyChanged("leftServerText");
            }
        }

        private string RightAccountText;

        public string rightAccountText
        {
            get
            {
                return RightAccountText;
            }
            set
            {
                if (RightAccountText == value)
                {
                    return;
                }
                RightAccountText = value;
                OnPropertyChanged("rightAccountText");
            }
        }
    }
}
