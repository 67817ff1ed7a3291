using System.ComponentModel;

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
                _selectedColor = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SelectedColor"));
            }
        }
    }
}
