/*
 * Builds a sorted list of distinct native region names from every specific culture the runtime
 * reports. It creates a RegionInfo for each culture and skips names that are already in the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace FenviVia.Entities
{
    public class Pais
    {
        public List<string> GetPaises()
        {
            List<string> lst = new List<string>();
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            foreach (CultureInfo ci in cultures)
            {
                RegionInfo ri = new RegionInfo(ci.Name);
                 if (!lst.Contains(ri.NativeName))
                 {
                     lst.Add(ri.NativeName);
                 }
            }
            // Sorts with the current culture's default string comparison.
            lst.Sort();
            return lst;
        }
    }
}
