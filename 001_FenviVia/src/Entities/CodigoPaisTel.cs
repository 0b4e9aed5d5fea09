/*
 * Builds a fixed table of countries and territories for phone number entry. Each entry has a
 * display name, a lowercase two-letter region code and an international dialling code, stored as
 * digits with no plus sign. The single method creates a fresh list on every call and fills it from
 * literals, so there is no shared state and no call order to respect. Mexico and the United States
 * are added first and the rest follow by English name. Entries that share a dialling code carry a
 * priority numbered from 0 within that code, while entries whose code is unique leave priority at
 * its default.
 */
using System.Collections.Generic;

namespace FenviVia.Entities
{
    /// <summary>
    /// Has no fields, so instances carry no state. Creating one just to call the method below and
    /// discarding it straight after is enough, and two instances always hand out equal but separate
    /// lists.
    /// </summary>
    public class CodigoPaisTel
    {
        /// <summary>
        /// Allocates the list and every CodigoPais again on each call, with no caching. The result
        /// is never null or empty. Insertion order is the order callers see, which is why Mexico
        /// and the United States appear before the alphabetical run: they are simply added first.
        /// </summary>
        public List<CodigoPais> GetCodigoPais()
        {
            // The list is local to this call and nothing else keeps a reference to it, so the
            // caller alone owns the returned list and its entries.
            List<CodigoPais> pais = new List<CodigoPais>();

            // Mexico sets no priority because no other entry uses 52. Across this table, every
            // entry without a priority has a dial code found on no other entry, and every shared
            // code has its priorities set, so the field is only needed to tell apart entries with
            // the same code.
            pais.Add(new CodigoPais() { Nombre = "Mexico (México)", iso2 = "mx", dialCode = "52" });
            // Dial code 1 is shared by 25 entries whose priorities run 0 to 24 with no gaps or
            // repeats. The United States holds 0 and Canada holds 1. In list order the next code-1
            // entry is American Samoa with 5, so taking the first match by list position and
            // taking the lowest priority both give the United States. The runner-up differs,
            // though: American Samoa by position, Canada by priority.
            pais.Add(new CodigoPais() { Nombre = "United States", iso2 = "us", dialCode = "1", priority = 0 });
            // Starts the alphabetical run that lasts to the end of the method. In this entry and
            // the other right-to-left names, the native text is wrapped in invisible Unicode
            // directional formatting characters. An exact comparison, search or length check on
            // Nombre therefore has to include those characters.
            pais.Add(new CodigoPais() { Nombre = "Afghanistan (‫افغانستان‬‎)", iso2 = "af", dialCode = "93" });
            pais.Add(new CodigoPais() { Nombre = "Albania (Shqipëri)", iso2 = "al", dialCode = "355" });
            pais.Add(new CodigoPais() { Nombre = "Algeria (‫الجزائر‬‎)", iso2 = "dz", dialCode = "213" });
            // Priority 5 comes from the code-1 numbering, not from list position. Canada, the
            // Dominican Republic, Puerto Rico and Jamaica hold 1 to 4 out of alphabetical
            // sequence. The remaining code-1 territories take 5 to 24 in the same alphabetical
            // order they have in this list, starting here.
            pais.Add(new CodigoPais() { Nombre = "American Samoa", iso2 = "as", dialCode = "1", priority = 5 });
            pais.Add(new CodigoPais() { Nombre = "Andorra", iso2 = "ad", dialCode = "376" });
            pais.Add(new CodigoPais() { Nombre = "Angola", iso2 = "ao", dialCode = "244" });
            pais.Add(new CodigoPais() { Nombre = "Anguilla", iso2 = "ai", dialCode = "1", priority = 6 });
            pais.Add(new CodigoPais() { Nombre = "Antigua and Barbuda", iso2 = "ag", dialCode = "1", priority = 7 });
            pais.Add(new CodigoPais() { Nombre = "Argentina", iso2 = "ar", dialCode = "54" });
            pais.Add(new CodigoPais() { Nombre = "Armenia (Հայաստան)", iso2 = "am", dialCode = "374" });
            pais.Add(new CodigoPais() { Nombre = "Aruba", iso2 = "aw", dialCode = "297" });
            // Code 61 is shared by three entries: Australia 0, Cocos (Keeling) Islands 1 and
            // Christmas Island 2. In list order Christmas Island comes before Cocos, so ranking
            // the group by priority swaps those two relative to their alphabetical positions.
            pais.Add(new CodigoPais() { Nombre = "Australia", iso2 = "au", dialCode = "61", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Austria (Österreich)", iso2 = "at", dialCode = "43" });
            pais.Add(new CodigoPais() { Nombre = "Azerbaijan (Azərbaycan)", iso2 = "az", dialCode = "994" });
            pais.Add(new CodigoPais() { Nombre = "Bahamas", iso2 = "bs", dialCode = "1", priority = 8 });
            pais.Add(new CodigoPais() { Nombre = "Bahrain (‫البحرين‬‎)", iso2 = "bh", dialCode = "973" });
            pais.Add(new CodigoPais() { Nombre = "Bangladesh (বাংলাদেশ)", iso2 = "bd", dialCode = "880" });
            pais.Add(new CodigoPais() { Nombre = "Barbados", iso2 = "bb", dialCode = "1", priority = 9 });
            pais.Add(new CodigoPais() { Nombre = "Belarus (Беларусь)", iso2 = "by", dialCode = "375" });
            pais.Add(new CodigoPais() { Nombre = "Belgium (België)", iso2 = "be", dialCode = "32" });
            pais.Add(new CodigoPais() { Nombre = "Belize", iso2 = "bz", dialCode = "501" });
            pais.Add(new CodigoPais() { Nombre = "Benin (Bénin)", iso2 = "bj", dialCode = "229" });
            pais.Add(new CodigoPais() { Nombre = "Bermuda", iso2 = "bm", dialCode = "1", priority = 10 });
            pais.Add(new CodigoPais() { Nombre = "Bhutan (འབྲུག)", iso2 = "bt", dialCode = "975" });
            pais.Add(new CodigoPais() { Nombre = "Bolivia", iso2 = "bo", dialCode = "591" });
            pais.Add(new CodigoPais() { Nombre = "Bosnia and Herzegovina (Босна и Херцеговина)", iso2 = "ba", dialCode = "387" });
            pais.Add(new CodigoPais() { Nombre = "Botswana", iso2 = "bw", dialCode = "267" });
            pais.Add(new CodigoPais() { Nombre = "Brazil (Brasil)", iso2 = "br", dialCode = "55" });
            pais.Add(new CodigoPais() { Nombre = "British Indian Ocean Territory", iso2 = "io", dialCode = "246" });
            pais.Add(new CodigoPais() { Nombre = "British Virgin Islands", iso2 = "vg", dialCode = "1", priority = 11 });
            pais.Add(new CodigoPais() { Nombre = "Brunei", iso2 = "bn", dialCode = "673" });
            pais.Add(new CodigoPais() { Nombre = "Bulgaria (България)", iso2 = "bg", dialCode = "359" });
            pais.Add(new CodigoPais() { Nombre = "Burkina Faso", iso2 = "bf", dialCode = "226" });
            pais.Add(new CodigoPais() { Nombre = "Burundi (Uburundi)", iso2 = "bi", dialCode = "257" });
            pais.Add(new CodigoPais() { Nombre = "Cambodia (កម្ពុជា)", iso2 = "kh", dialCode = "855" });
            pais.Add(new CodigoPais() { Nombre = "Cameroon (Cameroun)", iso2 = "cm", dialCode = "237" });
            // Canada's priority 1 ranks it second only to the United States in the code-1 group,
            // even though it sits among the C entries. To give it a different value without
            // creating a repeat, the entry that already holds that value would also have to be
            // renumbered.
            pais.Add(new CodigoPais() { Nombre = "Canada", iso2 = "ca", dialCode = "1", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Cape Verde (Kabu Verdi)", iso2 = "cv", dialCode = "238" });
            // Caribbean Netherlands shares 599 with Curaçao and is listed first, yet holds 1
            // against Curaçao's 0. A first-match lookup on "599" by list order returns Caribbean
            // Netherlands, while a lowest-priority lookup returns Curaçao.
            pais.Add(new CodigoPais() { Nombre = "Caribbean Netherlands", iso2 = "bq", dialCode = "599", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Cayman Islands", iso2 = "ky", dialCode = "1", priority = 12 });
            pais.Add(new CodigoPais() { Nombre = "Central African Republic (République centrafricaine)", iso2 = "cf", dialCode = "236" });
            pais.Add(new CodigoPais() { Nombre = "Chad (Tchad)", iso2 = "td", dialCode = "235" });
            pais.Add(new CodigoPais() { Nombre = "Chile", iso2 = "cl", dialCode = "56" });
            pais.Add(new CodigoPais() { Nombre = "China (中国)", iso2 = "cn", dialCode = "86" });
            pais.Add(new CodigoPais() { Nombre = "Christmas Island", iso2 = "cx", dialCode = "61", priority = 2 });
            pais.Add(new CodigoPais() { Nombre = "Cocos (Keeling) Islands", iso2 = "cc", dialCode = "61", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Colombia", iso2 = "co", dialCode = "57" });
            pais.Add(new CodigoPais() { Nombre = "Comoros (‫جزر القمر‬‎)", iso2 = "km", dialCode = "269" });
            pais.Add(new CodigoPais() { Nombre = "Congo (DRC) (Jamhuri ya Kidemokrasia ya Kongo)", iso2 = "cd", dialCode = "243" });
            pais.Add(new CodigoPais() { Nombre = "Congo (Republic) (Congo-Brazzaville)", iso2 = "cg", dialCode = "242" });
            pais.Add(new CodigoPais() { Nombre = "Cook Islands", iso2 = "ck", dialCode = "682" });
            pais.Add(new CodigoPais() { Nombre = "Costa Rica", iso2 = "cr", dialCode = "506" });
            // The name uses a typographic apostrophe rather than the ASCII one, so searching
            // Nombre for the ASCII spelling will not find this entry by exact or substring match.
            // It also affects sorting: an ordinal comparison of "Cô" against "Cr", "Cu" and "Cy"
            // places this entry after Czech Republic, not after Costa Rica.
            pais.Add(new CodigoPais() { Nombre = "Côte d’Ivoire", iso2 = "ci", dialCode = "225" });
            pais.Add(new CodigoPais() { Nombre = "Croatia (Hrvatska)", iso2 = "hr", dialCode = "385" });
            pais.Add(new CodigoPais() { Nombre = "Cuba", iso2 = "cu", dialCode = "53" });
            pais.Add(new CodigoPais() { Nombre = "Curaçao", iso2 = "cw", dialCode = "599", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Cyprus (Κύπρος)", iso2 = "cy", dialCode = "357" });
            pais.Add(new CodigoPais() { Nombre = "Czech Republic (Česká republika)", iso2 = "cz", dialCode = "420" });
            pais.Add(new CodigoPais() { Nombre = "Denmark (Danmark)", iso2 = "dk", dialCode = "45" });
            pais.Add(new CodigoPais() { Nombre = "Djibouti", iso2 = "dj", dialCode = "253" });
            pais.Add(new CodigoPais() { Nombre = "Dominica", iso2 = "dm", dialCode = "1", priority = 13 });
            // Holds 2 in the code-1 group, third after the United States and Canada. The table
            // stores only "1" and has no area-code field. The 25 code-1 entries therefore differ
            // only in name, iso2 and priority, and the dial code alone can never pick one of them.
            pais.Add(new CodigoPais() { Nombre = "Dominican Republic (República Dominicana)", iso2 = "do", dialCode = "1", priority = 2 });
            pais.Add(new CodigoPais() { Nombre = "Ecuador", iso2 = "ec", dialCode = "593" });
            pais.Add(new CodigoPais() { Nombre = "Egypt (‫مصر‬‎)", iso2 = "eg", dialCode = "20" });
            pais.Add(new CodigoPais() { Nombre = "El Salvador", iso2 = "sv", dialCode = "503" });
            pais.Add(new CodigoPais() { Nombre = "Equatorial Guinea (Guinea Ecuatorial)", iso2 = "gq", dialCode = "240" });
            pais.Add(new CodigoPais() { Nombre = "Eritrea", iso2 = "er", dialCode = "291" });
            pais.Add(new CodigoPais() { Nombre = "Estonia (Eesti)", iso2 = "ee", dialCode = "372" });
            pais.Add(new CodigoPais() { Nombre = "Ethiopia", iso2 = "et", dialCode = "251" });
            pais.Add(new CodigoPais() { Nombre = "Falkland Islands (Islas Malvinas)", iso2 = "fk", dialCode = "500" });
            pais.Add(new CodigoPais() { Nombre = "Faroe Islands (Føroyar)", iso2 = "fo", dialCode = "298" });
            pais.Add(new CodigoPais() { Nombre = "Fiji", iso2 = "fj", dialCode = "679" });
            // Finland (0) and Åland Islands (1) share 358. Åland is added last of all, after
            // Zimbabwe, so the pair lies at opposite ends of the list while still ranking
            // correctly by priority.
            pais.Add(new CodigoPais() { Nombre = "Finland (Suomi)", iso2 = "fi", dialCode = "358", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "France", iso2 = "fr", dialCode = "33" });
            pais.Add(new CodigoPais() { Nombre = "French Guiana (Guyane française)", iso2 = "gf", dialCode = "594" });
            pais.Add(new CodigoPais() { Nombre = "French Polynesia (Polynésie française)", iso2 = "pf", dialCode = "689" });
            pais.Add(new CodigoPais() { Nombre = "Gabon", iso2 = "ga", dialCode = "241" });
            pais.Add(new CodigoPais() { Nombre = "Gambia", iso2 = "gm", dialCode = "220" });
            pais.Add(new CodigoPais() { Nombre = "Georgia (საქართველო)", iso2 = "ge", dialCode = "995" });
            pais.Add(new CodigoPais() { Nombre = "Germany (Deutschland)", iso2 = "de", dialCode = "49" });
            pais.Add(new CodigoPais() { Nombre = "Ghana (Gaana)", iso2 = "gh", dialCode = "233" });
            pais.Add(new CodigoPais() { Nombre = "Gibraltar", iso2 = "gi", dialCode = "350" });
            pais.Add(new CodigoPais() { Nombre = "Greece (Ελλάδα)", iso2 = "gr", dialCode = "30" });
            pais.Add(new CodigoPais() { Nombre = "Greenland (Kalaallit Nunaat)", iso2 = "gl", dialCode = "299" });
            pais.Add(new CodigoPais() { Nombre = "Grenada", iso2 = "gd", dialCode = "1", priority = 14 });
            // Code 590 is shared by Guadeloupe 0, Saint Barthélemy 1 and Saint Martin 2. Here list
            // order and priority order agree, so either way of choosing the first match gives
            // Guadeloupe.
            pais.Add(new CodigoPais() { Nombre = "Guadeloupe", iso2 = "gp", dialCode = "590", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Guam", iso2 = "gu", dialCode = "1", priority = 15 });
            pais.Add(new CodigoPais() { Nombre = "Guatemala", iso2 = "gt", dialCode = "502" });
            // Guernsey, Isle of Man and Jersey (priorities 1 to 3) appear before the United
            // Kingdom (0), which sits among the U entries. Filtering on dialCode "44" and keeping
            // list order yields Guernsey, Isle of Man, Jersey, United Kingdom. Sorting that result
            // by priority puts the United Kingdom first instead.
            pais.Add(new CodigoPais() { Nombre = "Guernsey", iso2 = "gg", dialCode = "44", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Guinea (Guinée)", iso2 = "gn", dialCode = "224" });
            pais.Add(new CodigoPais() { Nombre = "Guinea-Bissau (Guiné Bissau)", iso2 = "gw", dialCode = "245" });
            pais.Add(new CodigoPais() { Nombre = "Guyana", iso2 = "gy", dialCode = "592" });
            pais.Add(new CodigoPais() { Nombre = "Haiti", iso2 = "ht", dialCode = "509" });
            pais.Add(new CodigoPais() { Nombre = "Honduras", iso2 = "hn", dialCode = "504" });
            pais.Add(new CodigoPais() { Nombre = "Hong Kong (香港)", iso2 = "hk", dialCode = "852" });
            pais.Add(new CodigoPais() { Nombre = "Hungary (Magyarország)", iso2 = "hu", dialCode = "36" });
            pais.Add(new CodigoPais() { Nombre = "Iceland (Ísland)", iso2 = "is", dialCode = "354" });
            pais.Add(new CodigoPais() { Nombre = "India (भारत)", iso2 = "in", dialCode = "91" });
            pais.Add(new CodigoPais() { Nombre = "Indonesia", iso2 = "id", dialCode = "62" });
            pais.Add(new CodigoPais() { Nombre = "Iran (‫ایران‬‎)", iso2 = "ir", dialCode = "98" });
            pais.Add(new CodigoPais() { Nombre = "Iraq (‫العراق‬‎)", iso2 = "iq", dialCode = "964" });
            pais.Add(new CodigoPais() { Nombre = "Ireland", iso2 = "ie", dialCode = "353" });
            pais.Add(new CodigoPais() { Nombre = "Isle of Man", iso2 = "im", dialCode = "44", priority = 2 });
            pais.Add(new CodigoPais() { Nombre = "Israel (‫ישראל‬‎)", iso2 = "il", dialCode = "972" });
            // Italy holds 0 and Vatican City holds 1 for code 39. Italy is also listed first, so
            // list order and priority agree for this pair.
            pais.Add(new CodigoPais() { Nombre = "Italy (Italia)", iso2 = "it", dialCode = "39", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Jamaica", iso2 = "jm", dialCode = "1", priority = 4 });
            pais.Add(new CodigoPais() { Nombre = "Japan (日本)", iso2 = "jp", dialCode = "81" });
            pais.Add(new CodigoPais() { Nombre = "Jersey", iso2 = "je", dialCode = "44", priority = 3 });
            pais.Add(new CodigoPais() { Nombre = "Jordan (‫الأردن‬‎)", iso2 = "jo", dialCode = "962" });
            // Code 7 pair: Kazakhstan with 1 is listed before Russia with 0. List order and
            // priority order are opposite for this code, so a first-match-by-position lookup on
            // "7" gives Kazakhstan, and a lowest-priority lookup gives Russia.
            pais.Add(new CodigoPais() { Nombre = "Kazakhstan (Казахстан)", iso2 = "kz", dialCode = "7", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Kenya", iso2 = "ke", dialCode = "254" });
            pais.Add(new CodigoPais() { Nombre = "Kiribati", iso2 = "ki", dialCode = "686" });
            pais.Add(new CodigoPais() { Nombre = "Kosovo", iso2 = "xk", dialCode = "383" });
            pais.Add(new CodigoPais() { Nombre = "Kuwait (‫الكويت‬‎)", iso2 = "kw", dialCode = "965" });
            pais.Add(new CodigoPais() { Nombre = "Kyrgyzstan (Кыргызстан)", iso2 = "kg", dialCode = "996" });
            pais.Add(new CodigoPais() { Nombre = "Laos (ລາວ)", iso2 = "la", dialCode = "856" });
            pais.Add(new CodigoPais() { Nombre = "Latvia (Latvija)", iso2 = "lv", dialCode = "371" });
            pais.Add(new CodigoPais() { Nombre = "Lebanon (‫لبنان‬‎)", iso2 = "lb", dialCode = "961" });
            pais.Add(new CodigoPais() { Nombre = "Lesotho", iso2 = "ls", dialCode = "266" });
            pais.Add(new CodigoPais() { Nombre = "Liberia", iso2 = "lr", dialCode = "231" });
            pais.Add(new CodigoPais() { Nombre = "Libya (‫ليبيا‬‎)", iso2 = "ly", dialCode = "218" });
            pais.Add(new CodigoPais() { Nombre = "Liechtenstein", iso2 = "li", dialCode = "423" });
            pais.Add(new CodigoPais() { Nombre = "Lithuania (Lietuva)", iso2 = "lt", dialCode = "370" });
            pais.Add(new CodigoPais() { Nombre = "Luxembourg", iso2 = "lu", dialCode = "352" });
            pais.Add(new CodigoPais() { Nombre = "Macau (澳門)", iso2 = "mo", dialCode = "853" });
            pais.Add(new CodigoPais() { Nombre = "Macedonia (FYROM) (Македонија)", iso2 = "mk", dialCode = "389" });
            pais.Add(new CodigoPais() { Nombre = "Madagascar (Madagasikara)", iso2 = "mg", dialCode = "261" });
            pais.Add(new CodigoPais() { Nombre = "Malawi", iso2 = "mw", dialCode = "265" });
            pais.Add(new CodigoPais() { Nombre = "Malaysia", iso2 = "my", dialCode = "60" });
            pais.Add(new CodigoPais() { Nombre = "Maldives", iso2 = "mv", dialCode = "960" });
            pais.Add(new CodigoPais() { Nombre = "Mali", iso2 = "ml", dialCode = "223" });
            pais.Add(new CodigoPais() { Nombre = "Malta", iso2 = "mt", dialCode = "356" });
            pais.Add(new CodigoPais() { Nombre = "Marshall Islands", iso2 = "mh", dialCode = "692" });
            pais.Add(new CodigoPais() { Nombre = "Martinique", iso2 = "mq", dialCode = "596" });
            pais.Add(new CodigoPais() { Nombre = "Mauritania (‫موريتانيا‬‎)", iso2 = "mr", dialCode = "222" });
            pais.Add(new CodigoPais() { Nombre = "Mauritius (Moris)", iso2 = "mu", dialCode = "230" });
            // Mayotte with 1 is listed before Réunion with 0 for code 262. This is the same
            // inversion as codes 7 and 599, so the choice between list order and priority decides
            // which entry a lookup on "262" returns.
            pais.Add(new CodigoPais() { Nombre = "Mayotte", iso2 = "yt", dialCode = "262", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Micronesia", iso2 = "fm", dialCode = "691" });
            pais.Add(new CodigoPais() { Nombre = "Moldova (Republica Moldova)", iso2 = "md", dialCode = "373" });
            pais.Add(new CodigoPais() { Nombre = "Monaco", iso2 = "mc", dialCode = "377" });
            pais.Add(new CodigoPais() { Nombre = "Mongolia (Монгол)", iso2 = "mn", dialCode = "976" });
            pais.Add(new CodigoPais() { Nombre = "Montenegro (Crna Gora)", iso2 = "me", dialCode = "382" });
            pais.Add(new CodigoPais() { Nombre = "Montserrat", iso2 = "ms", dialCode = "1", priority = 16 });
            // Morocco holds 0 and Western Sahara holds 1 for code 212. Morocco is listed first, so
            // both orderings agree.
            pais.Add(new CodigoPais() { Nombre = "Morocco (‫المغرب‬‎)", iso2 = "ma", dialCode = "212", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Mozambique (Moçambique)", iso2 = "mz", dialCode = "258" });
            pais.Add(new CodigoPais() { Nombre = "Myanmar (Burma) (မြန်မာ)", iso2 = "mm", dialCode = "95" });
            pais.Add(new CodigoPais() { Nombre = "Namibia (Namibië)", iso2 = "na", dialCode = "264" });
            pais.Add(new CodigoPais() { Nombre = "Nauru", iso2 = "nr", dialCode = "674" });
            pais.Add(new CodigoPais() { Nombre = "Nepal (नेपाल)", iso2 = "np", dialCode = "977" });
            pais.Add(new CodigoPais() { Nombre = "Netherlands (Nederland)", iso2 = "nl", dialCode = "31" });
            pais.Add(new CodigoPais() { Nombre = "New Caledonia (Nouvelle-Calédonie)", iso2 = "nc", dialCode = "687" });
            pais.Add(new CodigoPais() { Nombre = "New Zealand", iso2 = "nz", dialCode = "64" });
            pais.Add(new CodigoPais() { Nombre = "Nicaragua", iso2 = "ni", dialCode = "505" });
            pais.Add(new CodigoPais() { Nombre = "Niger (Nijar)", iso2 = "ne", dialCode = "227" });
            pais.Add(new CodigoPais() { Nombre = "Nigeria", iso2 = "ng", dialCode = "234" });
            pais.Add(new CodigoPais() { Nombre = "Niue", iso2 = "nu", dialCode = "683" });
            pais.Add(new CodigoPais() { Nombre = "Norfolk Island", iso2 = "nf", dialCode = "672" });
            pais.Add(new CodigoPais() { Nombre = "North Korea (조선 민주주의 인민 공화국)", iso2 = "kp", dialCode = "850" });
            pais.Add(new CodigoPais() { Nombre = "Northern Mariana Islands", iso2 = "mp", dialCode = "1", priority = 17 });
            // Norway holds 0 and Svalbard and Jan Mayen holds 1 for code 47. Both orderings agree
            // because Norway appears earlier in the list.
            pais.Add(new CodigoPais() { Nombre = "Norway (Norge)", iso2 = "no", dialCode = "47", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Oman (‫عُمان‬‎)", iso2 = "om", dialCode = "968" });
            pais.Add(new CodigoPais() { Nombre = "Pakistan (‫پاکستان‬‎)", iso2 = "pk", dialCode = "92" });
            pais.Add(new CodigoPais() { Nombre = "Palau", iso2 = "pw", dialCode = "680" });
            pais.Add(new CodigoPais() { Nombre = "Palestine (‫فلسطين‬‎)", iso2 = "ps", dialCode = "970" });
            pais.Add(new CodigoPais() { Nombre = "Panama (Panamá)", iso2 = "pa", dialCode = "507" });
            pais.Add(new CodigoPais() { Nombre = "Papua New Guinea", iso2 = "pg", dialCode = "675" });
            pais.Add(new CodigoPais() { Nombre = "Paraguay", iso2 = "py", dialCode = "595" });
            pais.Add(new CodigoPais() { Nombre = "Peru (Perú)", iso2 = "pe", dialCode = "51" });
            pais.Add(new CodigoPais() { Nombre = "Philippines", iso2 = "ph", dialCode = "63" });
            pais.Add(new CodigoPais() { Nombre = "Poland (Polska)", iso2 = "pl", dialCode = "48" });
            pais.Add(new CodigoPais() { Nombre = "Portugal", iso2 = "pt", dialCode = "351" });
            // Puerto Rico's 3 is one of the four code-1 values set outside the alphabetical 5 to
            // 24 run. Inserting a new code-1 entry by alphabetical position alone would not fit
            // this pattern.
            pais.Add(new CodigoPais() { Nombre = "Puerto Rico", iso2 = "pr", dialCode = "1", priority = 3 });
            pais.Add(new CodigoPais() { Nombre = "Qatar (‫قطر‬‎)", iso2 = "qa", dialCode = "974" });
            // Réunion sits between Qatar and Romania, where an English or invariant-culture
            // comparison places it. An ordinal comparison would move it after Rwanda, because é
            // sorts above o by code point. Åland Islands at the end matches ordinal order instead,
            // so re-sorting Nombre with either kind of comparison moves one of those two entries.
            pais.Add(new CodigoPais() { Nombre = "Réunion (La Réunion)", iso2 = "re", dialCode = "262", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Romania (România)", iso2 = "ro", dialCode = "40" });
            // Russia holds 0 for code 7 even though it comes after Kazakhstan in the list. See the
            // Kazakhstan entry for how the two orderings differ.
            pais.Add(new CodigoPais() { Nombre = "Russia (Россия)", iso2 = "ru", dialCode = "7", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Rwanda", iso2 = "rw", dialCode = "250" });
            pais.Add(new CodigoPais() { Nombre = "Saint Barthélemy", iso2 = "bl", dialCode = "590", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Saint Helena", iso2 = "sh", dialCode = "290" });
            pais.Add(new CodigoPais() { Nombre = "Saint Kitts and Nevis", iso2 = "kn", dialCode = "1", priority = 18 });
            pais.Add(new CodigoPais() { Nombre = "Saint Lucia", iso2 = "lc", dialCode = "1", priority = 19 });
            // Completes the 590 group with 2. The name contains nested parentheses, so code that
            // splits Nombre at the first "(" to separate the English and native parts gets "Saint
            // Martin" and a remainder that still holds an inner parenthesis.
            pais.Add(new CodigoPais() { Nombre = "Saint Martin (Saint-Martin (partie française))", iso2 = "mf", dialCode = "590", priority = 2 });
            pais.Add(new CodigoPais() { Nombre = "Saint Pierre and Miquelon (Saint-Pierre-et-Miquelon)", iso2 = "pm", dialCode = "508" });
            pais.Add(new CodigoPais() { Nombre = "Saint Vincent and the Grenadines", iso2 = "vc", dialCode = "1", priority = 20 });
            pais.Add(new CodigoPais() { Nombre = "Samoa", iso2 = "ws", dialCode = "685" });
            pais.Add(new CodigoPais() { Nombre = "San Marino", iso2 = "sm", dialCode = "378" });
            pais.Add(new CodigoPais() { Nombre = "São Tomé and Príncipe (São Tomé e Príncipe)", iso2 = "st", dialCode = "239" });
            pais.Add(new CodigoPais() { Nombre = "Saudi Arabia (‫المملكة العربية السعودية‬‎)", iso2 = "sa", dialCode = "966" });
            pais.Add(new CodigoPais() { Nombre = "Senegal (Sénégal)", iso2 = "sn", dialCode = "221" });
            pais.Add(new CodigoPais() { Nombre = "Serbia (Србија)", iso2 = "rs", dialCode = "381" });
            pais.Add(new CodigoPais() { Nombre = "Seychelles", iso2 = "sc", dialCode = "248" });
            pais.Add(new CodigoPais() { Nombre = "Sierra Leone", iso2 = "sl", dialCode = "232" });
            pais.Add(new CodigoPais() { Nombre = "Singapore", iso2 = "sg", dialCode = "65" });
            // Sint Maarten belongs to the code-1 group with 21, while Saint Martin belongs to the
            // 590 group. Entries with similar names can fall under different dial codes, and only
            // iso2 (sx versus mf) tells them apart reliably.
            pais.Add(new CodigoPais() { Nombre = "Sint Maarten", iso2 = "sx", dialCode = "1", priority = 21 });
            pais.Add(new CodigoPais() { Nombre = "Slovakia (Slovensko)", iso2 = "sk", dialCode = "421" });
            pais.Add(new CodigoPais() { Nombre = "Slovenia (Slovenija)", iso2 = "si", dialCode = "386" });
            pais.Add(new CodigoPais() { Nombre = "Solomon Islands", iso2 = "sb", dialCode = "677" });
            pais.Add(new CodigoPais() { Nombre = "Somalia (Soomaaliya)", iso2 = "so", dialCode = "252" });
            pais.Add(new CodigoPais() { Nombre = "South Africa", iso2 = "za", dialCode = "27" });
            pais.Add(new CodigoPais() { Nombre = "South Korea (대한민국)", iso2 = "kr", dialCode = "82" });
            pais.Add(new CodigoPais() { Nombre = "South Sudan (‫جنوب السودان‬‎)", iso2 = "ss", dialCode = "211" });
            pais.Add(new CodigoPais() { Nombre = "Spain (España)", iso2 = "es", dialCode = "34" });
            pais.Add(new CodigoPais() { Nombre = "Sri Lanka (ශ්‍රී ලංකාව)", iso2 = "lk", dialCode = "94" });
            pais.Add(new CodigoPais() { Nombre = "Sudan (‫السودان‬‎)", iso2 = "sd", dialCode = "249" });
            pais.Add(new CodigoPais() { Nombre = "Suriname", iso2 = "sr", dialCode = "597" });
            pais.Add(new CodigoPais() { Nombre = "Svalbard and Jan Mayen", iso2 = "sj", dialCode = "47", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Swaziland", iso2 = "sz", dialCode = "268" });
            pais.Add(new CodigoPais() { Nombre = "Sweden (Sverige)", iso2 = "se", dialCode = "46" });
            pais.Add(new CodigoPais() { Nombre = "Switzerland (Schweiz)", iso2 = "ch", dialCode = "41" });
            pais.Add(new CodigoPais() { Nombre = "Syria (‫سوريا‬‎)", iso2 = "sy", dialCode = "963" });
            pais.Add(new CodigoPais() { Nombre = "Taiwan (台灣)", iso2 = "tw", dialCode = "886" });
            pais.Add(new CodigoPais() { Nombre = "Tajikistan", iso2 = "tj", dialCode = "992" });
            pais.Add(new CodigoPais() { Nombre = "Tanzania", iso2 = "tz", dialCode = "255" });
            pais.Add(new CodigoPais() { Nombre = "Thailand (ไทย)", iso2 = "th", dialCode = "66" });
            pais.Add(new CodigoPais() { Nombre = "Timor-Leste", iso2 = "tl", dialCode = "670" });
            pais.Add(new CodigoPais() { Nombre = "Togo", iso2 = "tg", dialCode = "228" });
            pais.Add(new CodigoPais() { Nombre = "Tokelau", iso2 = "tk", dialCode = "690" });
            pais.Add(new CodigoPais() { Nombre = "Tonga", iso2 = "to", dialCode = "676" });
            pais.Add(new CodigoPais() { Nombre = "Trinidad and Tobago", iso2 = "tt", dialCode = "1", priority = 22 });
            pais.Add(new CodigoPais() { Nombre = "Tunisia (‫تونس‬‎)", iso2 = "tn", dialCode = "216" });
            pais.Add(new CodigoPais() { Nombre = "Turkey (Türkiye)", iso2 = "tr", dialCode = "90" });
            pais.Add(new CodigoPais() { Nombre = "Turkmenistan", iso2 = "tm", dialCode = "993" });
            pais.Add(new CodigoPais() { Nombre = "Turks and Caicos Islands", iso2 = "tc", dialCode = "1", priority = 23 });
            pais.Add(new CodigoPais() { Nombre = "Tuvalu", iso2 = "tv", dialCode = "688" });
            // Holds 24, the highest value in the code-1 group. A new code-1 entry needs a value
            // not already used in that group; 25 keeps the numbering contiguous.
            pais.Add(new CodigoPais() { Nombre = "U.S. Virgin Islands", iso2 = "vi", dialCode = "1", priority = 24 });
            pais.Add(new CodigoPais() { Nombre = "Uganda", iso2 = "ug", dialCode = "256" });
            pais.Add(new CodigoPais() { Nombre = "Ukraine (Україна)", iso2 = "ua", dialCode = "380" });
            pais.Add(new CodigoPais() { Nombre = "United Arab Emirates (‫الإمارات العربية المتحدة‬‎)", iso2 = "ae", dialCode = "971" });
            // The United Kingdom holds 0 for code 44 although it is the last of the four code-44
            // entries in list order. Ranking by priority is therefore the only ordering that puts
            // it first.
            pais.Add(new CodigoPais() { Nombre = "United Kingdom", iso2 = "gb", dialCode = "44", priority = 0 });
            pais.Add(new CodigoPais() { Nombre = "Uruguay", iso2 = "uy", dialCode = "598" });
            pais.Add(new CodigoPais() { Nombre = "Uzbekistan (Oʻzbekiston)", iso2 = "uz", dialCode = "998" });
            pais.Add(new CodigoPais() { Nombre = "Vanuatu", iso2 = "vu", dialCode = "678" });
            // Vatican City holds 1 for code 39, behind Italy's 0. The name also contains an
            // accented native form in parentheses, as many entries do.
            pais.Add(new CodigoPais() { Nombre = "Vatican City (Città del Vaticano)", iso2 = "va", dialCode = "39", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Venezuela", iso2 = "ve", dialCode = "58" });
            pais.Add(new CodigoPais() { Nombre = "Vietnam (Việt Nam)", iso2 = "vn", dialCode = "84" });
            pais.Add(new CodigoPais() { Nombre = "Wallis and Futuna (Wallis-et-Futuna)", iso2 = "wf", dialCode = "681" });
            // Western Sahara holds 1 for code 212, behind Morocco's 0. Like the other
            // right-to-left names, the native part includes invisible directional characters.
            pais.Add(new CodigoPais() { Nombre = "Western Sahara (‫الصحراء الغربية‬‎)", iso2 = "eh", dialCode = "212", priority = 1 });
            pais.Add(new CodigoPais() { Nombre = "Yemen (‫اليمن‬‎)", iso2 = "ye", dialCode = "967" });
            pais.Add(new CodigoPais() { Nombre = "Zambia", iso2 = "zm", dialCode = "260" });
            pais.Add(new CodigoPais() { Nombre = "Zimbabwe", iso2 = "zw", dialCode = "263" });
            // Åland Islands is the last entry, placed after Zimbabwe, and holds 1 for code 358
            // behind Finland's 0. Any code that relies on the list starting or ending with
            // particular entries should account for Mexico and the United States at the head and
            // this entry at the tail.
            pais.Add(new CodigoPais() { Nombre = "Åland Islands", iso2 = "ax", dialCode = "358", priority = 1 });

            // Hands back the list itself without a copy or read-only wrapper. Because the list was
            // built inside this call, a caller that sorts, removes or edits entries affects only
            // its own result, and the next call starts again from the literals above.
            return pais;
        }
    }
}
