// Stand-in for Aspose.Slides.GroupShape (not served here): the shapes of a group.
using System.Collections.Generic;

namespace Aspose.Slides
{
    public class GroupShape : IShape
    {
        internal GroupShape(List<IShape> shapes)
        {
            Shapes = shapes;
        }

        public List<IShape> Shapes { get; }
    }
}
