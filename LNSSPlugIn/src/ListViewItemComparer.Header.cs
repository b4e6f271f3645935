using System.Windows.Forms;

namespace LNSSPlugIn
{
    internal partial class ListViewItemComparer
    {
        // Shows an image of the list view's image list in the column header
        // (1 = ascending, 2 = descending, 3 = none).
        public static void SetHeaderImage(ColumnHeader column, int imageIndex)
        {
            column.ImageIndex = imageIndex;
        }
    }
}
