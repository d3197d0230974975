/*
 * Fetches a view descriptor for Path through ApiServiceClient.GetView, passing the selected filter
 * group's id or null, casts it to T, stores it, then calls ViewLoaded. ViewLoaded builds a
 * FilterViewModel only once, and only for a ListViewDescriptor that carries Filters. A
 * SelectedFilter change calls LoadAsync again, and later fetches reuse that same filter.
 * Unsubscribe detaches the handler and drops the filter, so the next ViewLoaded builds a new one.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Core.Data;
using Core.Interfaces;
using Glad.Api.Models;
using Refit;

namespace Core.ViewModels
{
    /// <summary>
    /// Loads the view at Path. A list view with filter groups gets a Filter; choosing a group loads
    /// the view again with only that group.
    /// </summary>
    public class ViewModel<T> : ViewModel, IUnsubscribe where T : ViewDescriptor
    {
        T _ViewFragmentDescriptor;
        FilterViewModel _Filter;

        public T ViewFragmentDescriptor
        {
            get { return _ViewFragmentDescriptor; }
            set { SetProperty(ref _ViewFragmentDescriptor, value); }
        }

        public FilterViewModel Filter
        {
            get { return _Filter; }
            set { SetProperty(ref _Filter, value); }
        }

        public void ViewLoaded()
        {
            var list = ViewFragmentDescriptor as ListViewDescriptor;
            // Without the null check, every reload would build another filter and subscribe to it
            // again.
            if (Filter == null && list != null && list.Filters != null)
            {
                Filter = new FilterViewModel(list.Filters, list.FilterGroupId);
                Filter.PropertyChanged += Filter_PropertyChanged;
            }
        }

        async void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFilter")
                await LoadAsync();
        }

        public async Task LoadAsync()
        {
            try
            {
                IsBusy = true;

                var result = await new ApiServiceClient().GetView(Path, Filter?.SelectedFilter?.Id);
                // A descriptor of another type makes this cast throw InvalidCastException, which
                // the general catch passes to HandleException.
                ViewFragmentDescriptor = (T)result;
                ViewLoaded();
                IsBusy = false;
                IsLoaded = true;
            }
            catch (ApiException aex)
            {
                HandleApiException(aex, Path);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void Unsubscribe()
        {
            if (Filter != null)
                Filter.PropertyChanged -= Filter_PropertyChanged;
            Filter = null;
        }
    }
}
