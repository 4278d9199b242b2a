// Stand-in for Aspose.Cells.PageSetup (not served here): the odd header and footer, each split
// into its left, centre and right sections at &L, &C and &R.
using System.Text.RegularExpressions;

namespace Aspose.Cells
{
    public class PageSetup
    {
        private readonly string[] header;
        private readonly string[] footer;

        internal PageSetup(string header, string footer)
        {
            this.header = Sections(header);
            this.footer = Sections(footer);
        }

        // section: 0 left, 1 centre, 2 right.
        public string GetHeader(int section)
        {
            return header[section];
        }

        public string GetFooter(int section)
        {
            return footer[section];
        }

        // Text before any section code belongs to the centre.
        private static string[] Sections(string text)
        {
            string[] parts = { "", "", "" };
            int section = 1;
            foreach (string piece in Regex.Split(text ?? "", "(&[LCR])"))
            {
                int code = Regex.IsMatch(piece, "^&[LCR]$") ? "LCR".IndexOf(piece[1]) : -1;
                if (code >= 0) section = code;
                else parts[section] += piece;
            }
            return parts;
        }
    }
}
