/*
 * Plain transfer types for the parts of an application contract form. Each Get type describes a
 * part as received, such as its title, options and whether it is required. Its Post counterpart
 * holds only the answer sent back, and neither side has behavior or validation.
 */
using System.Collections.Generic;

namespace FenviVia.Entities.ChartItems
{
    //CLASSES USED TO POST APPLICATION CONTRACT
    public class ArchivosGet
    {
        public string Descripcion { get; set; }
        public bool Obligatorio { get; set; }
    }
    public class ArchivosPost
    {
        public string Url { get; set; }
    }

    public class CheckboxGet
    {
        /// <summary>
        /// Lista and the Notas and Multiple flags are stored as given, and nothing here limits how
        /// many items may be chosen or checks that a note is present.
        /// </summary>
        public List<CheckboxItem> Lista { get; set; }
        public bool Notas { get; set; }
        public bool Multiple { get; set; }
        public string Titulo { get; set; }
        public bool Obligatorio { get; set; }
    }
    public class CheckboxPost
    {
        public List<CheckboxItemPost> Lista { get; set; }
    }
    public class CheckboxItemPost
    {
        public int Id { get; set; }
        /// <summary>
        /// Each posted item carries its Id and Descripcion plus a free-text Nota, all stored as
        /// given.
        /// </summary>
        public string Nota { get; set; }
        public string Descripcion { get; set; }
    }

    public class DropdownGet
    {
        public string Titulo { get; set; }
        public string PlaceHolder { get; set; }
        public List<DropdownItemGet> Lista { get; set; }
        public bool Obligatorio { get; set; }
    }
    public class DropdownItemGet
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
    }
    public class DropdownPost
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
    }

    public class NotaGet
    { 
        public string Titulo { get; set; }
        public string DefaultText { get; set; }
        public bool Obligatorio { get; set; }
    }
    public class NotaPost
    {
        public string Text { get; set; }
    }

    public class RangeGet
    {
        public string Titulo { get; set; }
        /// <summary>
        /// Unlike the other Get types, RangeGet has no Obligatorio flag, and Default is a bare int
        /// that nothing here ties to an Id in Lista.
        /// </summary>
        public int Default { get; set; }
        public List<RangeItems> Lista { get; set; }
    }
    public class RangeItems
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
    }
    public class RangePost
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
    }
}
