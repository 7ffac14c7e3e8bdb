namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Modes of C3MgrHelper.ExeStartC3Helper.
    /// </summary>
    public static class HelpParam
    {
        /// <summary>
        /// The helper opened as the plug-in's help (Help > Help Plugins); the document's menus pass 0.
        /// </summary>
        public const int HelpWiki = 1;
    }
}
