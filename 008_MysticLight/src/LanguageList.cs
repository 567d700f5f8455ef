/*
 * Keeps a fixed list of languages and looks entries up by numeric ID or exact name, returning null
 * when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
namespace Mystic_Light
{
    public static class LanguageList
    {
        private static readonly List<LanguageItem> _languageList = new List<LanguageItem> {
			new LanguageItem("English (U.S.)",1033),
		};
        public static IEnumerable<LanguageItem> GetLanguages() => _languageList;
        /// <summary>
        /// The int argument is widened with the uint Id for comparison, so a negative ID never
        /// matches.
        /// </summary>
        public static LanguageItem GetLanguageItem_ID(int languageId) => _languageList.SingleOrDefault(li => li.Id == languageId);
        public static LanguageItem GetLanguageItem_Name(string language) => _languageList.SingleOrDefault(li => li.Name.Equals(language));
    }
}
