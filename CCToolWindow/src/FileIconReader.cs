/*
 * Reads the small or large icon shown beside a row: the icon associated with a file, or a folder
 * icon, open or closed, for a folder.
 */
using System.Drawing;

namespace CCToolWindow
{
    /// <summary>
    /// Gives the icon of a file or folder at the size asked.
    /// </summary>
    public class FileIconReader
    {
        public enum EnumIconSize
        {
            Large = 0,
            Small = 1
        }

        public enum EnumFolderType
        {
            Open = 0,
            Closed = 1
        }

        private static int getSide(EnumIconSize size)
        {
            return size == EnumIconSize.Small ? 16 : 32;
        }

        private static Icon toIcon(Bitmap bitmap)
        {
            return (Icon)Icon.FromHandle(bitmap.GetHicon()).Clone();
        }

        public static Icon GetFileIcon(string path, EnumIconSize size, bool linkOverlay)
        {
            // The associated icon comes in one size; it is drawn again at the size asked. A file
            // that is no longer there has none: it gets the plain application icon.
            int side = getSide(size);
            using (Bitmap bitmap = new Bitmap(side, side))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawIcon(System.IO.File.Exists(path) ? Icon.ExtractAssociatedIcon(path) : SystemIcons.Application,
                        new Rectangle(0, 0, side, side));
                }
                return toIcon(bitmap);
            }
        }

        public static Icon GetFolderIcon(string path, EnumIconSize size, EnumFolderType folderType)
        {
            // No shell gives folder icons here, so the folder is drawn: a tab over a body, the
            // body lighter when the folder is open.
            int side = getSide(size);
            using (Bitmap bitmap = new Bitmap(side, side))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.FillRectangle(Brushes.DarkGoldenrod, 0, side / 8, side / 2, side / 4);
                    g.FillRectangle(folderType == EnumFolderType.Open ? Brushes.Khaki : Brushes.Goldenrod,
                        0, side / 4, side - 1, side * 5 / 8);
                }
                return toIcon(bitmap);
            }
        }
    }
}
