using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Core.ViewModels
{
    /// <summary>
    /// View model for the ImageGalleryPage
    /// </summary>
    public class ImageGalleryViewModel : ViewModel
    {
        ObservableCollection<string> _Images;
        int _SelectedIndex;
        Command _CloseCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="Core.ViewModels.ImageGalleryViewModel"/> class.
        /// </summary>
        public ImageGalleryViewModel()
        {
            // Starts with an empty collection rather than null.
            Images = new ObservableCollection<string>();
        }

        /// <summary>
        /// Gets or sets the URIs of the images that should be displayed to the user
        /// </summary>
        public ObservableCollection<string> Images
        {
            get { return _Images; }
            set
            {
                if (_Images == value)
                    return;

                SetProperty(ref _Images, value, "Images");
            }
        }

        /// <summary>
        /// Gets or sets the currently selected index
        /// </summary>
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                if (_SelectedIndex == value)
                    return;

                SetProperty(ref _SelectedIndex, value, "SelectedIndex");
            }
        }

        /// <summary>
        /// Gets the CloseCommand which will close the page
        /// </summary>
        public Command CloseCommand
        {
            get
            {
                // The command is created once and cached, so every binding shares the same
                // instance. Its action is an async lambda, so Execute returns before the pop
                // completes.
                return _CloseCommand ?? (_CloseCommand = new Command(async () => await ExecuteCloseCommand()));
            }
        }

        /// <summary>
        /// Execute the close command which will close the page
        /// </summary>
        public async Task ExecuteCloseCommand()
        {
            // Pops whichever page is on top of the modal stack, with animation.
            await Navigation.PopModalAsync(true);
        }
    }
}
