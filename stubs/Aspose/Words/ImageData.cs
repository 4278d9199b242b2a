// Stand-in for Aspose.Words.Drawing.ImageData (not served here): the bytes of a picture.
using System.Drawing;
using System.IO;

namespace Aspose.Words.Drawing
{
    public class ImageData
    {
        internal ImageData(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; }

        public Image ToImage()
        {
            return Image.FromStream(new MemoryStream(Bytes));
        }
    }
}
