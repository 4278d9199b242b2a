// Stand-in for Aspose.Words.Node (not served here): the base of the nodes the stand-in returns.
namespace Aspose.Words
{
    public abstract class Node
    {
    }
}
