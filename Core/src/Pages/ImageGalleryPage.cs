using System;
using Xamarin.Forms;

namespace Core.Pages
{
    /// <summary>
    /// A page that contains an ImageGallery to show a list of images that can
    /// be scrolled between with controls for closing the gallery
    /// </summary>
    public class ImageGalleryPage : ModalPage
    {
        Core.Views.ImageGallery imageGallery;

        /// <summary>
        /// Initializes a new instance of the <see cref="Core.Pages.ImageGalleryPage"/> class.
        /// </summary>
        public ImageGalleryPage()
        {
            // The navigation bar is hidden so the black grid fills the page.
            NavigationPage.SetHasNavigationBar(this, false);

            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.Black
            };

            var closeButton = new Button
            {
                Image = "close.png",
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                WidthRequest = 40,
                HeightRequest = 40
            };

            // This page only raises CloseRequested and never closes itself, so dismissing it is
            // left to the subscriber.
            closeButton.Clicked += (sender, e) => 
            {
                CloseRequested?.Invoke(this, EventArgs.Empty);
            };

            // The top padding of 30 keeps the 40x40 button below the top edge, and End pins it to
            // the right.
            var itemHeaderContainer = new ContentView
            {
                Padding = new Thickness(0, 30, 1, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Content = closeButton
            };

            imageGallery = new Core.Views.ImageGallery();
            imageGallery.SetBinding(Core.Views.ImageGallery.ItemsSourceProperty,"Images");
            imageGallery.SetBinding(Core.Views.ImageGallery.SelectedIndexProperty, "SelectedIndex");
			// The gallery is added first so that the close container, added after it into the same
			// cell, is drawn on top.
			grid.Children.Add(imageGallery);
            grid.Children.Add(itemHeaderContainer);
            this.Content = grid;
    }

        /// <summary>
        /// Occurs when the user has requested to close the page
        /// </summary>
        public event EventHandler CloseRequested;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Only the ItemsSource binding is detached here, and SelectedIndex stays bound.
            // Nulling the field makes a repeated call do nothing.
            imageGallery?.RemoveBinding(Core.Views.ImageGallery.ItemsSourceProperty);
            imageGallery = null;
        }
    }
}
