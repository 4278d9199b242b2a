// Stand-in for Aspose.Words.NodeCollection (not served here).
using System.Collections.Generic;

namespace Aspose.Words
{
    public class NodeCollection : List<Node>
    {
    }
}
