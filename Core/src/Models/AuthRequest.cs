/*
 * Builds the form bodies for password-grant token requests and reads the token reply. AuthRequest
 * raises change notifications for its settable properties and derives its password from the
 * check-in date. Because of that derived value, changing CheckInDate also notifies a Password
 * change. ChangeReservationAuthRequest sends the same three form fields, but each is set directly.
 */
using System;
using Refit;
using System.ComponentModel;

namespace Core.Models
{
    public class AuthRequest : INotifyPropertyChanged
    {
        public AuthRequest()
        {
            GrantType = "password";
            // Rebuilding the date from year, month and day gives midnight with Kind Unspecified,
            // so the "O" string in Password carries no offset suffix, e.g. ending in
            // T00:00:00.0000000.
            CheckInDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
        }

        string username;

        [AliasAs("username")]
        public string Username
        {
            get { return username; }
            set
            {
                // Ordinal comparison; an unchanged value returns early, so no event is raised.
                if (String.Equals(username, value, StringComparison.Ordinal))
                    return;

                username = value;
                OnPropertyChanged("Username");
            }
        }

        [AliasAs("password")]
        public string Password
        {
            // Password has no backing field: it is the round-trip "O" text of CheckInDate,
            // recomputed on each read.
            get { return CheckInDate.ToString("O"); }
        }

        string grantType;

        [AliasAs("grant_type")]
        public string GrantType
        {
            get { return grantType; }
            set
            {
                if (String.Equals(grantType, value, StringComparison.Ordinal))
                    return;

                grantType = value;
                OnPropertyChanged("GrantType");
            }
        }

        DateTime checkInDate;

        public DateTime CheckInDate
        {
            get { return checkInDate; }
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs only in Kind counts
                // as unchanged.
                if (DateTime.Equals(checkInDate, value))
                    return;

                checkInDate = value;
                // Password is announced first because it is computed from this value and bound
                // views would otherwise show a stale password.
                OnPropertyChanged("Password");
                OnPropertyChanged("CheckInDate");
            }
        }

        bool termsChecked;

        public bool TermsChecked
        {
            get { return termsChecked; }
            set
            {
                if (termsChecked == value)
                    return;

                termsChecked = value;
                OnPropertyChanged("TermsChecked");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps it from becoming null if the last subscriber
            // leaves between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ChangeReservationAuthRequest
    {
        public ChangeReservationAuthRequest()
        {
            GrantType = "password";
        }

        [AliasAs("username")]
        public string Username { get; set; }

        [AliasAs("password")]
        public string Password { get; set; }

        [AliasAs("grant_type")]
        public string GrantType { get; set; }
    }

    public class AuthResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
        public Glad.Api.Models.MyStay MyStay { get; set; }
    }
}
