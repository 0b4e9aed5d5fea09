/*
 * Gathers the glyph strings as public constants, so callers can name an icon instead of writing
 * its escape code. Each value is a single character. It shows as the intended icon only in a
 * control whose font family is the FontAwesome typeface, as FontAwesomeIcon and RoundedButton set;
 * in another font it is drawn with whatever that font has for the character.
 */
namespace FenviVia.Views.Shared
{
    /// <summary>
    /// FontAwesome 4 glyphs, shown through FontAwesomeIcon and the FontIcon style.
    /// </summary>
    public static class Icon
    {
        /// <summary>
        /// Being const, each value is copied at compile time into every assembly that uses it, so
        /// changing a glyph here requires those assemblies to be rebuilt.
        /// </summary>
        public const string FAArchivos = "\uf15b";
        public const string FABell = "\uf0f3";
        public const string FACalendar = "\uf073";
        public const string FACalendarO = "\uf133";
        public const string FACamera = "\uf030";
        public const string FACheck = "\uf00c";
        public const string FACheckSquare = "\uf14a";
        public const string FACheckbox = "\uf046";
        public const string FAChevronRight = "\uf054";
        public const string FACircle = "\uf111";
        public const string FACircleO = "\uf10c";
        public const string FAClockO = "\uf017";
        public const string FADropdown = "\uf150";
        public const string FAEllipsisV = "\uf142";
        public const string FAHeart = "\uf004";
        public const string FAHeartO = "\uf08a";
        public const string FAInfoCircle = "\uf05a";
        public const string FALaw = "\uf24e";
        public const string FALock = "\uf023";
        public const string FAMapMarker = "\uf041";
        public const string FAMedic = "\uf0f0";
        public const string FAMedkit = "\uf0fa";
        public const string FAMoney = "\uf0d6";
        public const string FANota = "\uf249";
        public const string FAPencil = "\uf040";
        public const string FAPlusCircle = "\uf055";
        public const string FAQuestion = "\uf128";
        public const string FARange = "\uf1de";
        public const string FASearch = "\uf002";
        public const string FASquareO = "\uf096";
        public const string FAStar = "\uf005";
        public const string FAStarHalfO = "\uf123";
        public const string FAStarO = "\uf006";
        public const string FATimes = "\uf00d";
        public const string FAUser = "\uf007";
        public const string FAUserPlus = "\uf234";
        public const string FAUsers = "\uf0c0";
        /// <summary>
        /// FaUserTimes is spelled with a lower-case a, unlike its neighbours, and references must
        /// use it exactly as written.
        /// </summary>
        public const string FaUserTimes = "\uf235";
        public const string FAWrench = "\uf0ad";
    }
}
