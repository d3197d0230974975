/*
 * Holds the two media items shown side by side in one gallery row. Each setter returns early on an
 * unchanged value and otherwise raises a change notification named after its property, so bound
 * cells refresh only on real changes.
 */
using Glad.Api.Models;

namespace Core.ViewModels
{
    public class GalleryRowViewModel : ViewModel
    {
        Media _Item1;
        public Media Item1
        {
            get { return _Item1; }
            set
            {
                if (_Item1 == value)
                    return;
                _Item1 = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item1"));
            }
        }
        Media _Item2;
        public Media Item2
        {
            get { return _Item2; }
            set
            {
                if (_Item2 == value)
                    return;
                _Item2 = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item2"));
            }
        }
    }
}
