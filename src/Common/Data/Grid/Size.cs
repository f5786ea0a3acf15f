/*
 * Mutable integer width and height pair. Multiplying by an int scales both sides, so (3,2) * 4
 * gives (12,8).
 */
namespace PelroNia.Common.Data.Grid
{
    public struct Size
    {
        public Size(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public override string ToString()
        {
            return $"({this.Width},{this.Height})";
        }

        public static Size operator*(Size size, int f) =>
            new Size(size.Width * f, size.Height * f);
    }
}
