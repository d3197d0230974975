namespace Core
{
    /// <summary>
    /// Glyphs of the FontAwesome icon font.
    /// </summary>
    public static class FontAwesome
    {
        public const string CaretDown = "\uf0d7";
        public const string Circle = "\uf111";
    }
}
