// Stand-in for Aspose.Cells.Drawing.TextBoxCollection (not served here).
using System.Collections.Generic;

namespace Aspose.Cells.Drawing
{
    public class TextBoxCollection : List<TextBox>
    {
    }
}
