/*
 * Orders ListView rows by the text of one column, compared without regard to case. Callers set
 * SortColumn and Order before sorting: Ascending keeps the comparer's sign, Descending negates it,
 * and None makes every pair equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace StartupUnblocker
{
	public class ListViewColumnSorter : IComparer
	{
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;
		public ListViewColumnSorter()
		{
			ColumnToSort = 0;
			OrderOfSort = SortOrder.None;
			ObjectCompare = new CaseInsensitiveComparer();
		}
		
		public int Compare(Object x, Object y)
		{
			int compareResult;
			ListViewItem listviewX, listviewY;
			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;
			string A, B;
			A = (listviewX.SubItems[ColumnToSort].Text);
			B = (listviewY.SubItems[ColumnToSort].Text);
			// E.g. "abc" against "ABD" is negative, so under Descending the "ABD" row comes first.
			compareResult = ObjectCompare.Compare(A, B);
			if (OrderOfSort == SortOrder.Ascending)
				return compareResult;
			else if (OrderOfSort == SortOrder.Descending)
				return (-compareResult);
			else
				return 0;
		}
		public int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}
			get
			{
				return ColumnToSort;
			}
		}
		public SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}
	}
}
