/*
 * Checks and submits the sign-in form. The command first gathers every missing-field message into
 * one alert and sends nothing. Otherwise it authenticates through ApiServiceClient, which keeps
 * the access token in the app properties. It then replaces MainPage with a main page that opens
 * the view at the response's MyStay path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Data;
using Core.Models;
using Core.Pages;
using Core.Resx;
using Refit;
using Xamarin.Forms;

namespace Core.ViewModels
{
    /// <summary>
    /// Signs the guest in with the email and check-in date of the reservation, then opens My Stay.
    /// </summary>
    public class SignInViewModel : ViewModel
    {
        Command _SignInCommand;

        public SignInViewModel()
        {
            Title = Strings.SignIn;
            Request = new AuthRequest();
        }

        public AuthRequest Request { get; private set; }

        public Command SignInCommand
        {
            get { return _SignInCommand ?? (_SignInCommand = new Command(async () => await ExecuteSignInCommand())); }
        }

        public async Task ExecuteSignInCommand()
        {
            var errors = new List<string>();
            if (!Request.Username.HasValue())
                errors.Add(Strings.EmailRequired);
            if (!Request.TermsChecked)
                errors.Add(Strings.PleaseAcceptTerms);
            // With an empty email and the terms unchecked, both messages show, one per line, in a
            // single alert.
            if (errors.Count > 0)
            {
                await App.Instance.MainPage.DisplayAlert(Strings.Errors, string.Join(Environment.NewLine, errors), Strings.Ok);
                return;
            }

            try
            {
                IsBusy = true;
                var response = await new ApiServiceClient().Authenticate(Request);
                IsBusy = false;

                // A response without MyStay throws here and goes to the general catch, which
                // reports it through HandleException.
                App.Instance.MainPage = new MainPage(App.Instance.CreateViewPage(response.MyStay.Path, Strings.MyStay), true) { BindingContext = new MainViewModel() };
            }
            catch (ApiException)
            {
                // This catch does not go through the base error report, so it clears IsBusy
                // itself.
                IsBusy = false;
                await App.Instance.MainPage.DisplayAlert(Strings.SignInFailedTitle, Strings.SignInFailedMessage, Strings.Ok);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }
}
