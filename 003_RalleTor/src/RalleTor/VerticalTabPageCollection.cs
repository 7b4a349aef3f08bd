using System;
using System.Collections;
using System.Collections.Generic;

namespace RalleTor
{
    /// <summary>
    /// Represents the collection of tab pages in a VerticalTabControl.
    /// </summary>
    public class VerticalTabPageCollection : CollectionBase
    {
        private VerticalTabControl
                                tabControl;
        /// <summary>
        /// Private so the collection always has a tab control; every hook below dereferences it.
        /// </summary>
        private VerticalTabPageCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the VerticalTabPageCollection class with
        /// the specified VerticalTabControl.
        /// </summary>
        /// <param name="tabControl"></param>
        public VerticalTabPageCollection(VerticalTabControl tabControl)
        {
            this.tabControl = tabControl;
        }
		/// <summary>
		/// Gets or sets the TabPage at the specified index in the collection.

		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>

        public VerticalTabPage this[int index]
        {
            get
            {
                return (VerticalTabPage)List[index];
            }
            set
            {
                // Setting through List raises OnSet, not OnRemove or OnInsert, so the control
                // hooks are called by hand and the selection moves to the replacement page.
                VerticalTabPage oldPage = (VerticalTabPage)List[index];
                List[index] = value;
                OnRemove(index, oldPage);
                OnInsert(index, value);
                if (tabControl.SelectedTab == oldPage)
                    tabControl.SelectedTab = value;
                tabControl.OnTabPagesChanged();
            }
        }
        /// <summary>
        /// Adds the specified TabPage to the end of the collection.

        /// </summary>
        /// <param name="tabPage"></param>
        /// <returns></returns>
        public int Add(VerticalTabPage tabPage)
        {
            return List.Add(tabPage);
        }
        /// <summary>
        /// Appends a TabPage with the specified text to the end of the collection.

        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public VerticalTabPage Add(string text)
        {
            VerticalTabPage
                                tabPage = new VerticalTabPage(text);
            List.Add(tabPage);
            return tabPage;
        }
        /// <summary>
        /// Inserts the TabPage into the collection at the specified index.

        /// </summary>
        /// <param name="index"></param>
        /// <param name="tabPage"></param>
        public void Insert(int index, VerticalTabPage tabPage)
        {
            List.Insert(index, tabPage);
        }
        /// <summary>
        /// Moves a TabPage that is already in the collection to the specified index.

        /// </summary>
        /// <param name="tabPage"></param>
        /// <param name="index"></param>
        public void SetTabIndex(VerticalTabPage tabPage, int index)
        {
            if (List.Contains(tabPage))
            {
                // do not remove this page form the collection (which destroys it)
                InnerList.Remove(tabPage);

                // InnerList skips the OnRemove and OnInsert hooks, so the page's controls stay
                // hosted while it moves. After the removal Count is one less, and a larger index
                // is clamped so the page is appended.
                if (index > this.Count)
                    index = this.Count;

                InnerList.Insert(index, tabPage);

                tabControl.OnTabPagesChanged();
            }
        }
        /// <summary>
        /// Inserts a TabPage with the specified text into the collection at the
        /// specified index.

        /// </summary>
        /// <param name="index"></param>
        /// <param name="text"></param>
        public void Insert(int index, string text)
        {
            VerticalTabPage
                                tabPage = new VerticalTabPage(text);
            List.Insert(index, tabPage);
        }
		/// <summary>
		/// Removes the specified TabPage from the collection.

		/// </summary>
		/// <param name="tabPage"></param>
        public void Remove(VerticalTabPage tabPage)
        {
            List.Remove(tabPage);
        }

        protected override void OnInsert(int index, object value)
        {
            VerticalTabPage vtp = (VerticalTabPage)value;

            // The back-reference and shared settings are set on every insert, including a
            // replacement through the indexer.
            vtp.tabControl = tabControl;

            if (tabControl.ImageList != null)
                vtp.TabButton.ImageList = tabControl.ImageList;

            vtp.TabButton.Vertical = tabControl.Vertical;

            // Keeps a page's button and page from being added twice when they are already hosted.
            if (!tabControl.Contains(vtp))
            {
                tabControl.Controls.Add(vtp.TabButton);
                tabControl.Controls.Add(vtp);
            }
        }

        protected override void OnRemove(int index, object value)
        {
            VerticalTabPage vtp = (VerticalTabPage)value;

            if (tabControl.Contains(vtp))
            {
                tabControl.Controls.Remove(vtp.TabButton);
                tabControl.Controls.Remove(vtp);
            }
        }

        protected override void OnClear()
        {
            // OnClear runs before the list is emptied, so each page's controls can still be found
            // and removed here.
            for (int i = 0; i < List.Count; i++)
                OnRemove(i, List[i]);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            VerticalTabPage vtp = (VerticalTabPage)value;

            // With nothing selected, the page just inserted becomes the selected one.
            if (tabControl.SelectedTab == null)
                tabControl.SelectedTab = vtp;

            tabControl.OnTabPagesChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            VerticalTabPage vtp = (VerticalTabPage)value;

            if (tabControl.SelectedTab == vtp)
            {
                // tab always follows page index
                int newTabIndex = index;

                // Select the page that slid into the removed slot, or the new last page; an empty
                // collection gives -1.
                if (newTabIndex >= tabControl.TabPages.Count)
                    newTabIndex = tabControl.TabPages.Count - 1;

                tabControl.SelectedIndex = newTabIndex;
            }
            tabControl.OnTabPagesChanged();
        }

        protected override void OnClearComplete()
        {
            // Clear leaves no pages, so the selection is dropped.
            tabControl.SelectedTab = null;
            tabControl.OnTabPagesChanged();
        }
    }
}
