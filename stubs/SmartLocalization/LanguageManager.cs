// Stands in for SmartLocalization's LanguageManager. There are no language files here; the chosen
// language code is only kept.
namespace SmartLocalization
{
    public class LanguageManager
    {
        public static readonly LanguageManager Instance = new LanguageManager();

        /// <summary>
        /// The code last passed to ChangeLanguage, such as "ru" or "en"; null before the first change.
        /// </summary>
        public string CurrentLanguage { get; private set; }

        public void ChangeLanguage(string languageCode)
        {
            CurrentLanguage = languageCode;
        }
    }
}
