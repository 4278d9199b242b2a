// Stand-in for Aspose.Words.Drawing.Shape (not served here): one drawing of the document, a
// picture or a text box.
namespace Aspose.Words.Drawing
{
    public class Shape : Node
    {
        private readonly string text;

        internal Shape(byte[] image, string text)
        {
            ImageData = new ImageData(image);
            this.text = text;
        }

        public bool HasImage
        {
            get { return ImageData.Bytes != null; }
        }

        public ImageData ImageData { get; }

        public string GetText()
        {
            return text;
        }
    }
}
