/*
 * Hosts the app shell as a master-detail page, with a SideMenuPage as master and a
 * MainNavigationPage wrapping the current root page as detail. Menu picks arrive through
 * HandleMenuItemChanged, which runs the item's command, builds a web page through the
 * MainViewModel, or asks App.Instance to build a page for the item's path. SetDetail then swaps in
 * a new navigation stack and cleans up the old one. Opening or closing the menu toggles the
 * overlay flag on the visible page, and the binding context, a MainViewModel, is shared with the
 * side menu.
 */
using System.Linq;
using Core.Interfaces;
using Core.Models;
using Core.ViewModels;
using Core.Views;
using Xamarin.Forms;

namespace Core.Pages
{
    public class MainPage : MasterDetailPage
    {
        private SideMenuPage menuPage;
        private MainViewModel viewModel;
        private MenuItemModel currentMenuItem;

        public MainPage(Page detail, bool isMyStay)
        {
            MasterBehavior = MasterBehavior.SplitOnLandscape;
            menuPage = new SideMenuPage
            {
                MenuItemChanged = HandleMenuItemChanged
            };

            Master = menuPage;
            SetDetail(detail, isMyStay);

            IsPresentedChanged += MainPage_IsPresentedChanged;
            Icon = "menu.png";

            IsGestureEnabled = true;
        }

        void Init()
        {
            if (Detail != null && Detail.Navigation.NavigationStack.Count > 1)
            {
                IsGestureEnabled = true;
            }
            else
            {
                IsGestureEnabled = true;
            }
        }

        /// <summary>
        /// Runs on every open and close of the menu, so the overlay tracks IsPresented.
        /// </summary>
        void MainPage_IsPresentedChanged(object sender, System.EventArgs e)
        {
            SetDetailOverlay(IsPresented);
        }

        void SetDetailOverlay(bool on)
        {
            if (Detail is MainNavigationPage)
            {
                var current = (MainNavigationPage)Detail;
                if (current.CurrentPage is BasePage)
                {
                    (current.CurrentPage as BasePage).AddOverlay = on;
                }
            }
        }

		/// <summary>
		/// On a phone, an item with CloseMenu true gives isPresented false, so the menu closes
		/// before its command runs or its page is shown; on desktop the menu is always closed after
		/// a pick.
		/// </summary>
		public void HandleMenuItemChanged(MenuItemModel menuItem)
		{
			if (menuItem != null)
			{
				var isPresented = !menuItem.CloseMenu;
				if (Device.Idiom == TargetIdiom.Desktop)
				{
					isPresented = false;
				}

				if (menuItem.Command != null)
				{
					IsPresented = isPresented;
					menuItem.Command.Execute(menuItem.CommandParameter);
				}
				else
				{
					if(menuItem.IsWeb)
					{
						IsPresented = isPresented;
						// Web pages are built through viewModel, so the binding context must
						// already be set, and they get no search button.
						SetDetail(viewModel.CreateWebPage(menuItem.Path, menuItem.Title), false, false);
					}
					else
					{
						// Picking the item already shown only updates the menu state and does not
						// rebuild its page.
						if (currentMenuItem != null && currentMenuItem == menuItem)
						{
							IsPresented = isPresented;
							return;
						}

						if (menuItem.Path.HasValue())
						{
							IsPresented = isPresented;

							var view = CreateViewPage(menuItem);
							SetDetail(view, menuItem.IsMyStay);
						}
					}
				}
				// Recorded for every non-null item, including commands and items without a path;
				// only the path branch reads it, in the equality check above.
				currentMenuItem = menuItem;
			}
		}

		/// <summary>
		/// Installs page as the new root inside a fresh MainNavigationPage, which also becomes
		/// App.Instance.NavigationPage, the stack BasePage.OnAppearing counts.
		/// </summary>
		void SetDetail(Page page, bool isMyStay, bool includeSearchTool = true)
		{
			if (page is BasePage)
			{
				(page as BasePage).IsRoot = true;
			}

            var oldDetail = Detail as MainNavigationPage;
            App.Instance.NavigationPage = new MainNavigationPage(page);
			Detail = App.Instance.NavigationPage;
			// The replaced stack is not shown again: let go of its pages and its handlers.
			if (oldDetail != null)
			{
				foreach (var stackPage in oldDetail.Navigation.NavigationStack.OfType<ICleanup>())
					stackPage.Cleanup();
				oldDetail.Cleanup();
			}
			if (includeSearchTool)
			{
                
				var searchButton = new ToolbarItem
				{
					Icon = "search.png"
				};
				searchButton.SetBinding(MenuItem.CommandProperty, "SearchCommand");
				// Bound to SearchCommand on the page's own binding context, not on this MainPage.
				page.ToolbarItems.Add(searchButton);
			}

		    // App.Instance records the new root page and the isMyStay flag that goes with it.
		    App.Instance.RootPage = page;

			App.Instance.IsMyStayRoot = isMyStay;

			IsGestureEnabled = true;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// The hard cast throws for any context that is not a MainViewModel; a null context
			// leaves viewModel null.
			viewModel = (MainViewModel)BindingContext;
			menuPage.BindingContext = BindingContext;
		}


		Page CreateViewPage(MenuItemModel menuItem)
		{
			return App.Instance.CreateViewPage(menuItem.Path, menuItem.PathTitle);
		}
	}
}
