/*
 * Picks an Aspose.Cells CountryCode for a CultureInfo by testing its lowercased culture name
 * against region suffixes and a few exact names, then testing its two-letter language code, and
 * returning CountryCode.Default when nothing matches. The checks run top to bottom and the first
 * match returns, so moving a check changes the result for any culture that several checks would
 * accept. The class holds no state.
 */
namespace FendaVia.Em2s.Reporting.TimeSeries {
    using Aspose.Cells;
    using System;
    using System.Globalization;

    internal static class AsposeConverter {

        /// <summary>
        /// Throws NullReferenceException if culture is null, because Name is read without a check.
        /// </summary>
        public static CountryCode MapCultureInfoToAsposeCountryCode(CultureInfo culture) {
            // Lowercasing makes every comparison below case-insensitive, so "en-US" is tested as
            // "en-us".
            string name = culture.Name.ToLower();
            string twoLetterIsoLanguageName = culture.TwoLetterISOLanguageName.ToLower();

            // CountryCode - Four Letters
            // United States
            if(name.EndsWith("-us")) {
                // The region checks come before the language checks, so "es-us" returns USA here
                // rather than LatinAmerica.
                return CountryCode.USA;
            }

            // Canada
            if(name.EndsWith("-ca")) {
                // Both "en-ca" and "fr-ca" end here, so French Canada never reaches the France
                // check.
                return CountryCode.Canada;
            }

            // Egypt
            if(name.EndsWith("-eg")) {
                return CountryCode.Egypt;
            }

            // Greece
            if(name.EndsWith("-gr")) {
                return CountryCode.Greece;
            }

            // Netherlands
            if(name.EndsWith("-nl")) {
                return CountryCode.Netherlands;
            }

            // Belgium
            if(name.EndsWith("-be")) {
                // Suffix tests ignore the language: "fr-be" and "nl-be" both give Belgium, while
                // "nl-nl" was already taken by the Netherlands check above.
                return CountryCode.Belgium;
            }

            // Spain
            if(name == "es-es") {
                // Exact match only: another language with region ES, such as "ca-es", skips this
                // and, having no language branch below, ends at Default.
                return CountryCode.Spain;
            }

            // Switzerland
            if(name.EndsWith("-ch")) {
                // Italian and French Swiss cultures such as "it-ch" stop here, before the Italy
                // and France language checks can see them.
                return CountryCode.Switzerland;
            }

            // Austria
            if(name.EndsWith("-at")) {
                return CountryCode.Austria;
            }

            // United Kingdom
            if(name.EndsWith("-gb")) {
                return CountryCode.UnitedKingdom;
            }

            // Denmark
            if(name.EndsWith("-dk")) {
                return CountryCode.Denmark;
            }

            // Sweden
            if(name.EndsWith("-se")) {
                return CountryCode.Sweden;
            }

            // Norway
            if(name.EndsWith("-no")) {
                return CountryCode.Norway;
            }

            // Germany
            if(name.EndsWith("-de")) {
                return CountryCode.Germany;
            }

            // Mexico
            if(name == "es-mx") {
                return CountryCode.Mexico;
            }

            // Brazil
            if(name == "pt-br") {
                return CountryCode.Brazil;
            }

            // Australia
            if(name == "en-au") {
                // Only "en-au" matches; another culture with region AU falls through to the later
                // checks.
                return CountryCode.Australia;
            }

            // New Zealand
            if(name.EndsWith("-nz")) {
                return CountryCode.NewZealand;
            }

            // India
            if(name.EndsWith("-in")) {
                return CountryCode.India;
            }

            // Algeria
            if(name.EndsWith("-dz")) {
                return CountryCode.Algeria;
            }

            // Morocco
            if(name.EndsWith("-ma")) {
                return CountryCode.Morocco;
            }

            // Libya
            if(name == "ar-ly") {
                return CountryCode.Libya;
            }

            // Portugal
            if(name == "pt-pt") {
                return CountryCode.Portugal;
            }

            // Finland
            if(name.EndsWith("-fi")) {
                return CountryCode.Finland;
            }

            // Taiwan
            if(name == "zh-tw") {
                return CountryCode.Taiwan;
            }

            // Lebanon
            if(name == "ar-lb") {
                return CountryCode.Lebanon;
            }

            // Jordan
            if(name == "ar-jo") {
                return CountryCode.Jordan;
            }

            // Syria
            if(name.EndsWith("-sy")) {
                return CountryCode.Syria;
            }

            // Iraq
            if(name.EndsWith("-iq")) {
                return CountryCode.Iraq;
            }

            // Kuwait
            if(name == "ar-kw") {
                return CountryCode.Kuwait;
            }

            // Saudi Arabia
            if(name == "ar-sa") {
                return CountryCode.SaudiArabia;
            }

            // United Arab Emirates
            if(name == "ar-ae") {
                return CountryCode.UnitedArabEmirates;
            }

            // Israel
            if(name.EndsWith("-il")) {
                return CountryCode.Israel;
            }

            // Qatar
            if(name == "ar-qa") {
                return CountryCode.Qatar;
            }

            // Iran
            if(name.EndsWith("-ir")) {
                // Last region check; the checks that follow key on the language and catch cultures
                // whose region had no branch, for example a neutral culture such as "ru" or a
                // regional one such as "ru-ru".
                return CountryCode.Iran;
            }

            // Language Code - Two Letters
            // Spanish
            if(twoLetterIsoLanguageName == "es") {
                // Every Spanish culture except "es-es" and "es-mx" lands here, for example
                // "es-ar", as does the neutral "es".
                return CountryCode.LatinAmerica;
            }

            // Russian
            if(twoLetterIsoLanguageName == "ru") {
                return CountryCode.Russia;
            }

            // French
            if(twoLetterIsoLanguageName == "fr" || name.EndsWith("-fr")) {
                // The "-fr" test also sends a non-French language with region FR to France.
                return CountryCode.France;
            }

            // Hungarian
            if(twoLetterIsoLanguageName == "hu") {
                return CountryCode.Hungary;
            }

            // Italian
            if(twoLetterIsoLanguageName == "it" || name.EndsWith("-it")) {
                // Same pattern as France: language "it", or any culture ending in "-it".
                return CountryCode.Italy;
            }

            // Polish
            if(twoLetterIsoLanguageName == "pl") {
                return CountryCode.Poland;
            }

            // Thai
            if(twoLetterIsoLanguageName == "th") {
                return CountryCode.Thailand;
            }

            // Japanese
            if(twoLetterIsoLanguageName == "ja") {
                return CountryCode.Japan;
            }

            // Korean
            if(twoLetterIsoLanguageName == "ko") {
                return CountryCode.SouthKorea;
            }

            // Vietnamese
            if(twoLetterIsoLanguageName == "vi") {
                return CountryCode.VietNam;
            }

            // Chinese
            if(twoLetterIsoLanguageName == "zh") {
                // Taiwan was handled by exact name, so "zh-tw" never gets here; "zh-cn" and
                // "zh-hk" do and give China.
                return CountryCode.China;
            }

            // Turkish
            if(twoLetterIsoLanguageName == "tr") {
                return CountryCode.Turkey;
            }

            // Icelandic
            if(twoLetterIsoLanguageName == "is") {
                return CountryCode.Iceland;
            }

            // Czech
            if(twoLetterIsoLanguageName == "cs") {
                // An unmatched language, for example a Portuguese culture other than "pt-br" or
                // "pt-pt", falls past this to CountryCode.Default.
                return CountryCode.CzechRepublic;
            }

            // Aspose
            return CountryCode.Default;
        }
    }
}
