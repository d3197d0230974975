using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Core.Pages;
using Glad.Api.Models;
using Xamarin.Forms;

namespace Core.ViewModels
{
    /// <summary>
    /// The gallery's media in rows of two. Selecting one opens every image full screen at that one.
    /// </summary>
    public class GalleryViewModel : ViewModel
    {
        GalleryViewDescriptor model;
        Command _ItemSelectedCommand;

        public GalleryViewModel(GalleryViewDescriptor model)
        {
            this.model = model;
            Title = model.Title;
            Rows = model.Media.GroupSelect(2)
                .Select(pair => new GalleryRowViewModel { Item1 = pair.First(), Item2 = pair.Skip(1).FirstOrDefault() })
                .ToList();
        }

        public List<GalleryRowViewModel> Rows { get; private set; }

        public Command ItemSelectedCommand
        {
            get { return _ItemSelectedCommand ?? (_ItemSelectedCommand = new Command<Media>(async media => await ExecuteItemSelectedCommand(media))); }
        }

        /// <summary>
        /// The empty half of a last row passes no media, and nothing opens.
        /// </summary>
        public async Task ExecuteItemSelectedCommand(Media media)
        {
            if (media == null)
                return;

            var galleryViewModel = new ImageGalleryViewModel
            {
                Images = new ObservableCollection<string>(model.Media.Select(m => m.Url)),
                SelectedIndex = model.Media.IndexOf(media)
            };
            var page = new ImageGalleryPage { BindingContext = galleryViewModel };
            page.CloseRequested += (sender, e) => galleryViewModel.CloseCommand.Execute(null);

            await Navigation.PushModalAsync(page);
        }
    }
}
