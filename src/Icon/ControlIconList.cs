using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon
{
    /// <summary>
    /// Icons of the controls; the art is missing, so each image is a blank placeholder
    /// </summary>
    public static class ControlIconList
    {
        public const int Contact = 0;
        public const int Company = 1;
        public const int Category = 2;
        public const int Project = 3;
        public const int Group = 4;

        /// <summary>
        /// Images, by the indexes above
        /// </summary>
        public static ImageList ImageList { get; } = Create();

        private static ImageList Create()
        {
            ImageList images = new ImageList { ImageSize = new Size(16, 16) };
            for (int i = Contact; i <= Group; i++)
                images.Images.Add(new Bitmap(16, 16));
            return images;
        }
    }
}
