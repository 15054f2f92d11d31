using System.Collections.Generic;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Wraps command strings as ComSourceItems, with an optional send delay for each.
    /// </summary>
    static class ComSourceItemBuilder
    {
        /// <summary>
        /// Builds a ComSourceItem entity
        /// </summary>
        /// <param name="content">Content of ComSourceItem</param>
        /// <param name="delay">Delay of before ComSourceitem will be send</param>
        /// <returns>Created ComSourceItem entity</returns>
        public static DALNOVAN.IO.ComSourceItem Item(string content, int delay)
        {
            // A null content is rejected here, so every list overload throws for a null element
            // too.
            if (content == null)
            {
                throw new System.ArgumentNullException("content");
            }

            return new DALNOVAN.IO.ComSourceItem() { Content = content, Delay = delay };
        }

        /// <summary>
        /// Builds a ComSourceItem entity
        /// </summary>
        /// <param name="content">Content of ComSourceItem</param>
        /// <returns>Created ComSourceItem entity</returns>
        public static DALNOVAN.IO.ComSourceItem Item(string content)
        {
            return Item(content, 0);
        }

        /// <summary>
        /// Builds ComSourceItems
        /// </summary>
        /// <param name="contentList">List of contents</param>
        /// <returns>Created ComSourceItem entitys</returns>
        public static List<DALNOVAN.IO.ComSourceItem> ItemList(List<string> contentList)
        {
            if (contentList == null)
            {
                throw new System.ArgumentNullException("contentList");
            }

            List<DALNOVAN.IO.ComSourceItem> itemList = new List<DALNOVAN.IO.ComSourceItem>();
            foreach (string content in contentList)
            {
                itemList.Add(Item(content));
            }

            return itemList;
        }

        /// <summary>
        /// Builds ComSourceItems
        /// </summary>
        /// <param name="contentList">List of contents</param>
        /// <param name="delay">Delay of before ComSourceitem will be send</param>
        /// <returns>Created ComSourceItem entitys</returns>
        public static List<DALNOVAN.IO.ComSourceItem> ItemList(List<string> contentList, int delay)
        {
            if (contentList == null)
            {
                throw new System.ArgumentNullException("contentList");
            }

            List<DALNOVAN.IO.ComSourceItem> itemList = new List<DALNOVAN.IO.ComSourceItem>();
            foreach (string content in contentList)
            {
                itemList.Add(Item(content, delay));
            }

            return itemList;
        }

        /// <summary>
        /// Builds ComSourceItems
        /// </summary>
        /// <param name="contentList">List of contents</param>
        /// <param name="delayList">List of delays. Elements count must be the same as on contentList</param>
        /// <returns>Created ComSourceItem entitys</returns>
        public static List<DALNOVAN.IO.ComSourceItem> ItemList(List<string> contentList, List<int> delayList)
        {
            if (contentList == null)
            {
                throw new System.ArgumentNullException("contentList");
            }
            if (delayList == null)
            {
                throw new System.ArgumentNullException("delayList");
            }
            // Contents and delays are paired by index, so their counts must match.
            if (contentList.Count != delayList.Count)
            {
                throw new System.ArgumentException("contentList.Count != delayList.Count");
            }

            List<DALNOVAN.IO.ComSourceItem> itemList = new List<DALNOVAN.IO.ComSourceItem>();
            for (int i = 0; i < contentList.Count; i++)
            {
                itemList.Add(Item(contentList[i], delayList[i]));
            }

            return itemList;
        }
    }
}
