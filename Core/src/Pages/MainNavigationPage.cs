/*
 * Themes the navigation bar and sends an "update-status-bar" message with the bar colour darkened
 * by 0.2. It records pushed pages through weak references. On a pop or a pop to root it calls
 * Unsubscribe on each affected page's binding context that implements IUnsubscribe. Cleanup
 * detaches the three navigation handlers attached in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Interfaces;
using Xamarin.Forms;

namespace Core.Pages
{
    public class MainNavigationPage : NavigationPage, ICleanup
    {
        public static readonly BindableProperty AddOverlayProperty = BindableProperty.Create("AddOverlay", typeof(bool),
            typeof(MainNavigationPage), default(bool), BindingMode.OneWay);

        /// <summary>
        /// Weak references keep this list from holding popped pages alive; the constructor's root
        /// page is not added until the first pop to root.
        /// </summary>
        List<WeakReference<Page>> _pages;

        public MainNavigationPage(Page page) : base(page)
        {
            _pages = new List<WeakReference<Page>>();

            BarTextColor = Theme.Current.NavigationTextColor;
            BarBackgroundColor = Theme.Current.NavigationBgColor;
            MessagingCenter.Send<object, Color>(this, "update-status-bar", Theme.Current.NavigationBgColor.Darken(0.2));

            Popped += NavigationView_Popped;
            Pushed += NavigationView_Pushed;
            PoppedToRoot += NavigationView_PoppedToRoot;
        }

        public void Cleanup()
        {
            Popped -= NavigationView_Popped;
            Pushed -= NavigationView_Pushed;
            PoppedToRoot -= NavigationView_PoppedToRoot;
        }

        public bool AddOverlay
        {
            get { return (bool)GetValue(AddOverlayProperty); }
            set
            {
                // Returning early skips a redundant SetValue and an extra change notification.
                if (AddOverlay == value)
                    return;
                SetValue(AddOverlayProperty, value);
                OnPropertyChanged("AddOverlay");
            }
        }

        void NavigationView_Pushed(object sender, NavigationEventArgs e)
        {
            _pages.Add(new WeakReference<Page>(e.Page));
        }

        void NavigationView_Popped(object sender, NavigationEventArgs e)
        {
            CleanupPage(e.Page);

            Page weakPage;
            // References whose pages were collected fail TryGetTarget and are passed over; they
            // stay in the list until a pop to root clears it.
            var matchRef = _pages.SingleOrDefault(i => i.TryGetTarget(out weakPage) && weakPage.Equals(e.Page));
            if (matchRef != null)
                _pages.Remove(matchRef);
        }

        void NavigationView_PoppedToRoot(object sender, NavigationEventArgs e)
        {
            foreach (var weakPage in _pages) {
                Page page;
                // The event's page, the root, is skipped because it stays on screen and its view
                // model must keep its subscriptions.
                if (weakPage.TryGetTarget(out page) && page != e.Page)
                    CleanupPage(page);
            }
            _pages.Clear();
            // The list is reset to the event's page, the root, which stays shown, so a later pop to
            // root passes it over.
            _pages.Add(new WeakReference<Page>(e.Page));
        }

        void CleanupPage(Page p)
        {
            var vm = p.BindingContext as IUnsubscribe;
            if (vm != null)
                vm.Unsubscribe();
        }
    }
}
