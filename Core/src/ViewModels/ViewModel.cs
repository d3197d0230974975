/*
 * Base for view models. SetProperty raises PropertyChanged only when a value really changes. Pages
 * start a load only while both IsBusy and IsLoaded are false, which allows a retry after a
 * failure. Navigation reads App.Instance.NavigationPage on each use, so the commands act on
 * whichever stack is current. Both error handlers report to Insights, clear IsBusy and show an
 * alert on MainPage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Core.Pages;
using Refit;
using Xamarin.Forms;

namespace Core.ViewModels
{
    /// <summary>
    /// Base of the view models: change notification, the busy and loaded state, and the commands
    /// every page's toolbar binds to.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        string _Title;
        bool _IsBusy;
        bool _IsLoaded;
        string _Path;
        Command _PopToRootCommand;
        Command _SearchCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The property name comes from the calling property. Setting IsBusy to true twice raises
        /// one event, and the second call returns false.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            return true;
        }

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        public bool IsLoaded
        {
            get { return _IsLoaded; }
            set { SetProperty(ref _IsLoaded, value); }
        }

        public string Path
        {
            get { return _Path; }
            set { SetProperty(ref _Path, value); }
        }

        /// <summary>
        /// This is read at each use, so after NavigationPage changes the commands use the new
        /// stack.
        /// </summary>
        public INavigation Navigation
        {
            get { return App.Instance.NavigationPage.Navigation; }
        }

        public Command PopToRootCommand
        {
            get { return _PopToRootCommand ?? (_PopToRootCommand = new Command(async () => await Navigation.PopToRootAsync())); }
        }

        public Command SearchCommand
        {
            get
            {
                return _SearchCommand ?? (_SearchCommand = new Command(async () =>
                    await Navigation.PushAsync(new SearchPage { BindingContext = new SearchViewModel() })));
            }
        }

        protected void HandleApiException(ApiException ex, string path)
        {
            // For a 404 while loading the menu, the message reads "menu: 404 Not Found".
            ReportError(ex, string.Format("{0}: {1} {2}", path, (int)ex.StatusCode, ex.ReasonPhrase));
        }

        protected void HandleException(Exception ex)
        {
            ReportError(ex, ex.Message);
        }

        void ReportError(Exception ex, string message)
        {
            Xamarin.Insights.Report(ex, Xamarin.Insights.Severity.Error);
            // Clearing IsBusy stops the spinner and lets a later load run. IsLoaded is left
            // unchanged.
            IsBusy = false;
            // The alert is not awaited, so ReportError returns before the alert is dismissed.
            App.Instance.MainPage.DisplayAlert(Resx.Strings.Error, message, Resx.Strings.Ok);
        }
    }
}
