namespace FontManager
{
    /// <summary>
    /// Supported ui languages
    /// </summary>
    public enum UILang
    {
        /// <summary>
        /// With auto, the UI language follows the operating system language.
        /// </summary>
        auto,   // language depends on OS language
        en,     // english
        de,     // german
        fr,     // french
        it      // italian
    }
}
