/*
 * Runs a keyword search through the API client and publishes the result as ViewFragmentDescriptor,
 * which SearchPage binds to and renders. SearchPage sets SearchValue and then calls
 * ExecuteSearchKeywordCommand directly. SearchKeywordCommand wraps the same method for bindings.
 */
using System;
using System.Threading.Tasks;
using Glad.Api.Models;
using Refit;
using Xamarin.Forms;
using Core.Data;

namespace Core.ViewModels
{
    public class SearchViewModel : ViewModel<ListViewDescriptor>
    {
        ApiServiceClient service;
        Command _SearchKeywordCommand;
        private string _SearchValue;

        public SearchViewModel() : base()
        {
            service = new ApiServiceClient();
        }

        public Command SearchKeywordCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding sees the same
                // command instance.
                return _SearchKeywordCommand ??
                    (_SearchKeywordCommand = new Command(async () => await ExecuteSearchKeywordCommand()));
            }
        }


        public async Task ExecuteSearchKeywordCommand()
        {
			try
			{
				IsBusy = true;

				// Sends the current SearchValue as it is, including null or empty.
				var result = await service.Search(this.SearchValue);
				this.ViewFragmentDescriptor = result;
				this.ViewLoaded();
				// On failure the handlers below clear IsBusy; IsLoaded is set only here.
				IsBusy = false;
				IsLoaded = true;
			}
			catch (ApiException aex)
			{
				// Refit raises ApiException for failed HTTP responses; those go to the handler
				// that takes Path, and any other exception goes to the general handler.
				HandleApiException(aex, this.Path);
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

        public string SearchValue
        {
            get
            {
                return _SearchValue;
            }
            set
            {
                if (string.Equals(_SearchValue, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _SearchValue, value);
            }
        }
    }
}
