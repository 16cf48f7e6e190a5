/*
 * Holds one dream-book line with its volume label, and derives numeric volume and page keys used
 * for sorting and page search.
 */
using System;
using System.Linq;

namespace dreambook
{
    public class DreamData
    {
        public string Source { get; set; } = "";
        public string Text { get; set; } = "";

        /// <summary>
        /// Joins the digits of Source, so "ТОМ 2" gives 2; a Source with no digits gives
        /// int.MaxValue.
        /// </summary>
        public int VolumeNumber =>
            int.TryParse(new string(Source.Where(char.IsDigit).ToArray()), out int n) ? n : int.MaxValue;

        public int PageNumber
        {
            get
            {
                var parts = Text.Split('-');
                return parts.Length > 1 && int.TryParse(parts.Last().Trim(), out int p) ? p : 0;
            }
        }

        public override string ToString() => $"[{Source}] {Text}";
    }
}
