namespace Core.Pages
{
    public partial class SplashPage
    {
        /// <summary>
        /// iOS shows the same background as the other platforms.
        /// </summary>
        private void SetIOSImage()
        {
            SetImage();
        }
    }
}
