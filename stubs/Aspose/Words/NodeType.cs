// Stand-in for Aspose.Words.NodeType (not served here): only the kind the counters ask for.
namespace Aspose.Words
{
    public enum NodeType
    {
        Shape
    }
}
