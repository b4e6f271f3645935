/*
 * Sorts ListView items by one column, comparing cell texts as dates when both parse and as strings
 * otherwise, and flips the sign for descending order. The static helpers sort a ListView with a
 * new comparer and mark column headers with image indexes from the header image list set through
 * Win32 messages.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LNSSPlugIn
{
    internal partial class ListViewItemComparer : System.Collections.IComparer
    {
        private int m_nColumn;
        private SortOrder order;

        [DllImport("USER32.DLL")]
        public static extern IntPtr SendMessage(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam);

        public ListViewItemComparer()
        {
            m_nColumn = 0;
            order = SortOrder.Ascending;
        }

        public ListViewItemComparer(int p_nColumn, SortOrder order)
        {
            m_nColumn = p_nColumn;
            this.order = order;
        }

        /// <summary>
        /// Parsing either cell text as a date can throw, and the catch then compares that pair as
        /// culture-aware strings, so with mixed columns a date-looking pair sorts by date and other
        /// pairs by text, as "abc" before "abd".
        /// </summary>
        public int Compare(object x, object y)
        {
            int nResult;
            try
            {
                System.DateTime dtX = System.DateTime.Parse(((ListViewItem)x).SubItems[m_nColumn].Text);
                System.DateTime dtY = System.DateTime.Parse(((ListViewItem)y).SubItems[m_nColumn].Text);
                nResult = System.DateTime.Compare(dtX, dtY);
            }
            catch
            {
                nResult = System.String.Compare(((ListViewItem)x).SubItems[m_nColumn].Text,
					((ListViewItem)y).SubItems[m_nColumn].Text);
            }

            if(order == SortOrder.Descending)
            {
                nResult *= -1;
            }    
            return nResult;
        }
        // Sets the specified listview header's imagelist
        // ListView.Handle = listview handle
        // 4127 = LVM_GETHEADER (Returns the handle of the header control if successful, or NULL otherwise).
        // 4616 = Sets the image list associated with the header. 
        public static void SetHeaderImageList(ListView lv, ImageList il)
        {
            int LVM_GETHEADER = 0x1000 + 31;
            IntPtr HEADER_HANDLE = SendMessage(lv.Handle, LVM_GETHEADER, new IntPtr(0), new IntPtr(0));
            int HDM_SETIMAGELIST = 0x1200 + 8;
            SendMessage(HEADER_HANDLE, HDM_SETIMAGELIST, new IntPtr(0), il.Handle);
        }
        /// <summary>
        /// Every header first gets image index 3, then the sorted column gets 1 for ascending or 2
        /// for descending; columnIdx must be a valid column index.
        /// </summary>
        public static void SortList(ListView lv, int columnIdx, SortOrder order)
        {
            for (int i = 0; i < lv.Columns.Count; i++)
                SetHeaderImage(lv.Columns[i], 3);	

            lv.ListViewItemSorter = new ListViewItemComparer(columnIdx, order);
            lv.Sort();	
            
            if(order == SortOrder.Ascending)
                SetHeaderImage(lv.Columns[columnIdx], 1);
            else
                SetHeaderImage(lv.Columns[columnIdx], 2);
         }
    }
}
