/*
 * Sorts list view rows by one column's text read as a number. Each argument is cast to
 * ListViewItem, so it can serve as a list view's item sorter. Ascending order is used unless the
 * style is 0.
 */
using System;
using System.Collections;
namespace pledit.CaseForm
{
    public class ListViewItemComparer : IComparer
    {
        /// <summary>
        /// 比较的列数
        /// </summary>
        private int m_nCol;
        /// <summary>
        /// 升序 or 降序
        /// </summary>
        private int m_nOrderStyle;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ListViewItemComparer(int nCol, int nStyle)
        {
            // The column is a SubItems index, so 0 is the row's first column.
            m_nCol = nCol;
            // 0 gives descending order; any other value gives ascending.
            m_nOrderStyle = nStyle;
        }

        /// <summary>
        /// 比较函数
        /// <param name="x">比较前的项</param>
        /// <param name="y">比较后的项</param>
        /// </summary>
        public int Compare(object x, object y)
        {
            int n_Class = 0;

            // Cell text that is not a number, such as "abc", throws here and stops the sort.
            double valueX = Convert.ToDouble(((System.Windows.Forms.ListViewItem)x).SubItems[m_nCol].Text.ToString());
            double valueY = Convert.ToDouble(((System.Windows.Forms.ListViewItem)y).SubItems[m_nCol].Text.ToString());

            string str_X;
            string str_Y;
            // Equal values also take this branch, so Compare never returns 0: 3 vs 3 yields a
            // negative result ascending and a positive one descending.
            if (valueX <= valueY)
            {
                str_X = "A";
                str_Y = "B";
            }
            else
            {
                str_X = "B";
                str_Y = "A";
            }

            n_Class = String.Compare(str_X, str_Y); //升序

            if (m_nOrderStyle == 0)
            {
                n_Class = -n_Class;  //降序
            }
            return n_Class;
        }
    }
}
