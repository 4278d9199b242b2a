// Stand-in for Aspose.Cells.Charts.Chart (not served here): a chart of a sheet's drawing.
namespace Aspose.Cells.Charts
{
    public class Chart
    {
        internal Chart(Title title)
        {
            Title = title;
        }

        // Null when the chart has no title.
        public Title Title { get; }
    }
}
