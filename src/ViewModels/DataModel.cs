using System.ComponentModel;
using CityClock.Converter;

namespace CityClock.ViewModels
{
    /// <summary>
    /// What is saved between launches: the index of the clock's colour in the colour list.
    /// </summary>
    public class DataModel : INotifyPropertyChanged
    {
        private int _selectedColor;

        public event PropertyChangedEventHandler PropertyChanged;

        public int SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                // An index outside the colour list is refused; the listeners read the kept one again.
                if (value >= 0 && value < IntToSolidColorBrushConverter.ColorTable.Length)
                    _selectedColor = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SelectedColor"));
            }
        }
    }
}
