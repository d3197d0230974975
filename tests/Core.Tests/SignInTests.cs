/*
 * Opens the sign-in page from the splash screen's sign-in button, submits it, and checks what the
 * app does with the server's answer or with local validation errors. Fill sets the first Entry,
 * DatePicker and Switch found on the page and then presses its first ExtendedButton, so each test
 * relies on the order of those controls.
 */
using System;
using System.Linq;
using Core.Controls;
using Core.Pages;
using Core.Views;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class SignInTests
    {
        App app = TestApp.Start();

        SignInPage Open()
        {
            TestApp.Find<FlatButton>(TestApp.Current(app), b => b.StyleId == "signinButton").SendClicked();
            return Assert.IsType<SignInPage>(TestApp.Current(app));
        }

        static void Fill(SignInPage page, string email, DateTime checkIn, bool terms)
        {
            TestApp.Find<Entry>(page).Text = email;
            TestApp.Find<DatePicker>(page).Date = checkIn;
            TestApp.Find<Switch>(page).IsToggled = terms;
            TestApp.Find<ExtendedButton>(page).SendClicked();
        }

        [Fact]
        public void ReservationSignsInToMyStay()
        {
            // With the check-in date the server expects and the terms accepted, the app replaces
            // its main page and roots it at My stay.
            Fill(Open(), "ben@example.com", new DateTime(2027, 1, 5), true);

            var main = TestApp.Until(() => app.MainPage as MainPage);
            Assert.True(app.IsMyStayRoot);
            Assert.Equal("MY STAY", TestApp.Current(app).Title);
            Assert.Equal(new[] { "Room 208", "Late checkout" }, TestApp.Titles(TestApp.LoadedList(app)));
            var token = TestApp.Requests.Single(r => r.StartsWith("GET /views/mystay"));
            // The my-stay request must carry a bearer token of 32 lowercase hex characters.
            Assert.Matches("Authorization=Bearer [0-9a-f]{32}", token);
        }

        [Fact]
        public void WrongDateIsRefused()
        {
            var page = Open();
            // A check-in date one day off from the accepted one gets a failure alert, and the
            // sign-in page stays current.
            Fill(page, "ben@example.com", new DateTime(2027, 1, 6), true);

            TestApp.Until(() => TestApp.Alerts.FirstOrDefault());
            Assert.StartsWith("Sign in failed | Please check your email address", TestApp.Alerts.Single());
            Assert.Same(page, TestApp.Current(app));
        }

        [Fact]
        public void EmptyFieldsAreNamedAndNothingIsSent()
        {
            var page = Open();
            // A blank email with the terms off yields one alert listing both errors on separate
            // lines. A filled email leaves only the terms error, and neither submission sends a
            // POST.
            Fill(page, " ", DateTime.Today, false);
            Fill(page, "ana@example.com", DateTime.Today, false);

            Assert.Equal(new[]
            {
                "Please correct the following errors | Email required" + Environment.NewLine + "Please accept the terms",
                "Please correct the following errors | Please accept the terms"
            }, TestApp.Alerts);
            Assert.DoesNotContain(TestApp.Requests, r => r.StartsWith("POST"));
        }
    }
}
