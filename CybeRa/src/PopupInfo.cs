/*
 * Holds one stock row for a popup grid: code, name, current price and quantity as text, plus a
 * separate font brush for the name, price and quantity cells. Each property setter stores the new
 * value only when it differs and then raises PropertyChanged with the property's public name, so
 * WPF bindings refresh just that cell. Text and colors are set independently; nothing here derives
 * a color from a price or quantity.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace CybeRa
{
    public class PopupInfo : ColorModel, INotifyPropertyChanged
    {
        //INotifyPropertyChanged 인터페이스의 PropertyChangedEventHandler 대리자
        public event PropertyChangedEventHandler PropertyChanged;

        //PropertyChanged 이벤트를 발생시킴
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local keeps the null check and the call on the same delegate,
            // even if a handler detaches in between on another thread.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Bindings match on this string, so it must equal the public property name
                // exactly, or the bound cell stays stale.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //주식코드
        private string Code;

        //종목명
        private string Name;

        //현재가
        private string Price;

        //수량
        private string Quantity;

        //name의 글자색
        private Brush cellfontcolor_name;

        //price의 글자색
        private Brush cellfontcolor_price;

        //quantity의 글자색
        private Brush cellfontcolor_quantity;

        //주식코드변수 Setter,Getter
        public string code
        {
            get
            {
                return Code;
            }
            set
            {
                // Strings compare by value here, so assigning identical text, or null over null,
                // raises no event.
                if (Code != value)
                {
                    Code = value;
                    OnPropertyChanged("code");
                }
            }
        }

        //종목명변수 Setter,Getter
        public string name
        {
            get
            {
                return Name;
            }
            set
            {
                if (Name != value)
                {
                    Name = value;

                    OnPropertyChanged("name");
                }
            }
        }

        //현재가변수 Setter,Getter
        public string price
        {
            get
            {
                return Price;
            }
            set
            {
                if (Price != value)
                {
                    Price = value;
                    // Price is kept as a string, so no parsing or formatting happens here; the
                    // caller's text is shown as given.
                    OnPropertyChanged("price");
                }
            }
        }

        //수량변수 Setter,Getter
        public string quantity
        {
            get
            {
                return Quantity;
            }
            set
            {
                if (Quantity != value)
                {
                    Quantity = value;
                    OnPropertyChanged("quantity");
                }
            }
        }
        //name의 글자색 변수 Setter,Getter
        public Brush cellFontColor_name
        {
            get
            {
                return cellfontcolor_name;
            }
            set
            {
                // Brush instances compare by reference, so a new brush of the same color still
                // counts as a change and notifies.
                if (cellfontcolor_name != value)
                {
                    cellfontcolor_name = value;
                    OnPropertyChanged("cellFontColor_name");
                }
            }
        }
        //price의 글자색 변수 Setter,Getter
        public Brush cellFontColor_price
        {
            get
            {
                return cellfontcolor_price;
            }
            set
            {
                if (cellfontcolor_price != value)
                {
                    cellfontcolor_price = value;
                    OnPropertyChanged("cellFontColor_price");
                }
            }
        }
        //quantity의 글자색 변수 Setter,Getter
        public Brush cellFontColor_quantity
        {
            get
            {
                return cellfontcolor_quantity;
            }
            set
            {
                if (cellfontcolor_quantity != value)
                {
                    cellfontcolor_quantity = value;
                    // Reassigning the same brush instance is ignored, as with the other two color
                    // properties.
                    OnPropertyChanged("cellFontColor_quantity");
                }
            }
        }
    }
}
