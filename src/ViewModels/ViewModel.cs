using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using CityClock.Converter;
using CityClock.ViewModels;

namespace MVVMTestApp.ViewModelNamespace
{
    /// <summary>
    /// The phone's theme.
    /// </summary>
    public enum Theme { Dark, Light }

    /// <summary>
    /// The app's state: the current data model, saved in isolated storage, the colours on offer
    /// and the phone's theme.
    /// </summary>
    public class ViewModel
    {
        private const string FileName = "DataModel.xml";
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DataModel));

        public ViewModel()
        {
            ColorListDefault = IntToSolidColorBrushConverter.ColorTable.Select(c => c.Name).ToList();
        }

        public DataModel CurrDataItem { get; private set; }

        /// <summary>
        /// The names of the colours that SelectedColor indexes.
        /// </summary>
        public List<string> ColorListDefault { get; private set; }

        public Theme AppTheme
        {
            get { return (Visibility)Application.Current.Resources["PhoneDarkThemeVisibility"] == Visibility.Visible ? Theme.Dark : Theme.Light; }
        }

        public Brush BackgroundBrush
        {
            get { return (Brush)Application.Current.Resources["PhoneBackgroundBrush"]; }
        }

        /// <summary>
        /// Loads the saved data model, or a new one where none is saved.
        /// </summary>
        public void GetDataModels()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                {
                    CurrDataItem = new DataModel();
                    return;
                }
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                    CurrDataItem = (DataModel)Serializer.Deserialize(stream);
            }
        }

        public void SaveDataModel()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(FileName))
                Serializer.Serialize(stream, CurrDataItem);
        }
    }
}
