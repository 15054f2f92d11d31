/*
 * Turns strings into ComSourceItem objects that pair content with a delay, either one item at a
 * time or as whole lists. Every list overload walks its input in order and sends each element
 * through the two-argument Item, so the null check on content also applies to every element.
 */
using System;
using System.Collections.Generic;

using DALNOVAN.IO;

namespace DALNOVAN.Config.Builder {
    
    static class ComSourceItemBuilder {

        /// <summary>
        /// Null content throws. The delay is copied as given with no range check, so negative
        /// values pass through.
        /// </summary>
        public static ComSourceItem Item(string content, int delay) {

            if (content == null) {
                throw new ArgumentNullException("content");
            }

            return new ComSourceItem() {
                Content = content,
                Delay = delay
            };
        }


        /// <summary>
        /// Shorthand for a zero delay.
        /// </summary>
        public static ComSourceItem Item(string content) {

            return Item(content, 0);
        }


        /// <summary>
        /// A null element makes Item throw partway through, so no partial list is returned. An
        /// empty input gives an empty list.
        /// </summary>
        public static List<ComSourceItem> ItemList(List<string> contentList) {
            
            if (contentList == null) {
                throw new ArgumentNullException("contentList");
            }

            List <ComSourceItem> comSourceItemList = new List<ComSourceItem>();

            foreach (string content in contentList) {
                comSourceItemList.Add(Item(content));
            }

            return comSourceItemList;
        }


        /// <summary>
        /// Same walk as the overload above, but every item gets the same delay.
        /// </summary>
        public static List<ComSourceItem> ItemList(List<string> contentList, int delay) {
            
            if (contentList == null) {
                throw new ArgumentNullException("contentList");
            }
            
            List<ComSourceItem> comSourceItemList = new List<ComSourceItem>();
            
            foreach (string content in contentList) {
                comSourceItemList.Add(Item(content, delay));
            }
            
            return comSourceItemList;
        }


        /// <summary>
        /// Pairs content and delay by position, e.g. ["A","B"] with [100,0] gives A/100 and B/0.
        /// Differing counts are rejected before any item is built.
        /// </summary>
        public static List<ComSourceItem> ItemList(List<string> contentList, List<int> delayList) {

            if (contentList == null) {
                throw new ArgumentNullException("contentList");
            }
            if (delayList == null) {
                throw new ArgumentNullException("delayList");
            }
            if (contentList.Count != delayList.Count) {
                throw new ArgumentException("contentList.Count != delayList.Count");
            }

            List<ComSourceItem> comSourceItemList = new List<ComSourceItem>();

            for (int i = 0; i < contentList.Count; i++) {
                comSourceItemList.Add(Item(contentList[i], delayList[i]));
            }

            return comSourceItemList;
        }
        
    }

}
