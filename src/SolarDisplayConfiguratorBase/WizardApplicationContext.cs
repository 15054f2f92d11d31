namespace SolarDisplayConfiguratorBase
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Application context that manages a linear sequence
    /// of wizard pages.
    /// </summary>
    /// <remarks>
    /// The system uses chaining of page types to establish
    /// a successor relationship between two pages. A succeeding
    /// page is determined in the <see cref="WizardPageBase.RequestNextPage"/> event.
    /// At that time chaining is already done and the page class properties
    /// can be evaluated.
    /// </remarks>
    internal class WizardApplicationContext : ApplicationContext
    {
        /// <summary>
        /// The page currently shown, or being faded in.
        /// </summary>
        private WizardPageBase _currentPage;
        /// <summary>
        /// The first page that asked to close all pages; it is left out when the others are closed.
        /// </summary>
        private WizardPageBase _closingPage;
        /// <summary>
        /// The page being replaced; it is hidden only after the new page has fully faded in.
        /// </summary>
        private WizardPageBase _lastActivePage;

        /// <summary>
        /// First page visible delegate event.
        /// </summary>
        public event FirstPageVisibleEventHandler FirstPageVisible;

        private List<WizardPageBase> _pageList = new List<WizardPageBase>();
        private Timer _opacityTimer = new Timer();

        /// <summary>
        /// Initializes a new instance of the WizardApplicationContext class.
        /// </summary>
        public WizardApplicationContext()
            : base()
        {
            // fade-in/fade-out
            _opacityTimer.Interval = 1;
            // With an interval of 1 the timer ticks as soon as the message loop allows.
            _opacityTimer.Tick += new EventHandler(_opacityTimer_Tick);
        }

        private void _opacityTimer_Tick(object sender, EventArgs e)
        {
            if (_currentPage == null)
            {
                return;
            }

            // Opacity is raised by 1, so one tick takes it from 0 to fully opaque; the fade-in
            // ends on the first tick.
            _currentPage.Opacity += 1;
            if (_currentPage.Opacity >= 1)
            {
                // done with fading
                _opacityTimer.Stop();

                // The old page is hidden only when it differs from the new one, so a page is never
                // hidden right after being shown.
                if (_lastActivePage != null && _lastActivePage != _currentPage)
                {
                    _lastActivePage.Hide();
                }

                // The page becomes valid only after the fade, so navigation is blocked while it is
                // still appearing.
                _currentPage.SetPageValid(true);
            }
        }

        /// <summary>
        /// Displays the first page of a wizard flow.
        /// </summary>
        /// <remarks>
        /// The context will find the referenced pages and will
        /// attach itself as the handler to the page event
        /// <see cref="WizardPageBase.RequestNextPage"/>. After that the context
        /// is ready to handle the next steps of a wizard flow.
        /// </remarks>
        /// <param name="pageChain">
        /// All possible pages in sequential order.
        /// </param>
        /// <param name="firstPageIndex">
        /// The index of the first page to show. The rest of the pages in the list
        /// are handled as possible continuation choices.
        /// </param>
        /// <param name="finishPage">
        /// Page type that stops the wizard (default: end wizard after it).
        /// </param>
        public void ShowFirstPage(Type[] pageChain, int firstPageIndex, Type finishPage)
        {
            if (pageChain == null)
            {
                throw new ArgumentNullException(nameof(pageChain));
            }

            if (firstPageIndex < 0 || firstPageIndex >= pageChain.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(firstPageIndex));
            }

            // Pages must be added with Add before this call, because page types are looked up
            // among the added instances.
            if (_pageList.Count == 0)
            {
                // currently there are no pages registered
                // it is required that the page "Add" method has
                // been called before calling "ShowFirstPage"
                throw new IndexOutOfRangeException("pageList.Count");
            }

            // find and start the first page in the wizard.
            _currentPage = FindPage(pageChain[0]);
            if (_currentPage == null)
            {
                throw new NullReferenceException("_currentPage, real first page");
            }

            // The chain is always set on the page for element 0, starting at index 1 with no
            // predecessor, even when a later page is shown first.
            _currentPage.SetPageChain(pageChain, 1, null, finishPage);
            // The page actually shown is the one at firstPageIndex, which was checked to lie
            // within the chain.
            _currentPage = FindPage(pageChain[firstPageIndex]);
            if (_currentPage == null)
            {
                throw new NullReferenceException("_currentPage, first page to show");
            }

            // Only this page is watched for becoming visible, which raises FirstPageVisible.
            _currentPage.VisibleChanged += new EventHandler(_currentPage_VisibleChanged);

            ShowCurrentPage(null, false);
        }

        private void ShowCurrentPage(WizardPageBase lastActivePage, bool doBeforeShow)
        {
            _lastActivePage = lastActivePage;

            // With no last page, as for the first page, no page is made invalid and the default
            // start position is kept.
            if (lastActivePage != null)
            {
                // mark last page active to invalid
                // so the user can not go back in fade time
                _lastActivePage.SetPageValid(false);

                _currentPage.StartPosition = FormStartPosition.Manual;
                // The new page takes the old page's desktop location so the wizard appears to stay
                // in place.
                _currentPage.Location = lastActivePage.DesktopLocation;
            }

            // Opacity is set to 0 before Show so the page does not flash at full opacity before
            // the fade.
            _currentPage.Opacity = 0;

            // DoBeforeShow is requested only when moving forward; going back passes false.
            if (doBeforeShow)
            {
                _currentPage.DoBeforeShow();
            }

            _currentPage.UpdateStepLabel();
            _currentPage.Show(); // call Show() to start the fade-in effect
            _currentPage.SetPageValid(false); // page is not yet valid
            _opacityTimer.Start();
        }

        /// <summary>
        /// Adds wizard pages to the context.
        /// </summary>
        /// <param name="page">
        /// Any wizard page based on <see cref="WizardPageBase"/>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Page reference must be non-null.
        /// </exception>
        public void Add(WizardPageBase page)
        {
            if (page == null)
            {
                throw new ArgumentNullException();
            }

            // The context subscribes to every page's events, so one context drives the whole set
            // of pages.
            page.Closed += new EventHandler(HandleFormClosed);
            page.ShowNextPage += new WizardPageBase.ShowNextPageEventHandler(HandleNextPage);
            page.ShowPrevPage += new WizardPageBase.ShowPrevPageEventHandler(HandlePrevPage);
            page.CloseAllPages += new WizardPageBase.CloseAllPagesEventHandler(HandleCloseAllPages);
            page.RequestNextPage += new WizardPageBase.RequestNextPageEventHandler(HandleRequestNextPage);

            _pageList.Add(page);
        }

        private void HandlePrevPage(object sender, EventArgs e)
        {
            WizardPageBase senderPage = (WizardPageBase)sender;
            // Data is updated before DoPrev, so the page's check sees the current input.
            senderPage.UpdateWizardData();

            // A false result from DoPrev keeps the current page.
            if (!senderPage.DoPrev())
            {
                return;
            }

            // Navigation goes from the current page, not the sender; the first page has no
            // PrevPage, so going back there does nothing.
            if (_currentPage.PrevPage != null)
            {
                _currentPage = _currentPage.PrevPage;
                ShowCurrentPage(senderPage, false);
            }
        }

        private void HandleNextPage(object sender, EventArgs e)
        {
            WizardPageBase senderPage = (WizardPageBase)sender;
            senderPage.UpdateWizardData();

            // A false result from DoNext keeps the current page.
            if (!senderPage.DoNext())
            {
                return;
            }

            // A null NextPage, set when the chain ended or the type was not found, leaves the
            // current page shown.
            if (_currentPage.NextPage != null)
            {
                _currentPage = _currentPage.NextPage;
                ShowCurrentPage(senderPage, true);
            }
        }

        private void HandleCloseAllPages(object sender, EventArgs e)
        {
            WizardPageBase senderPage = (WizardPageBase)sender;
            // Only the first page to ask is remembered, so closes started by later calls do not
            // replace it.
            if (_closingPage == null)
            {
                // mark all other pages as closing
                _closingPage = senderPage;
            }

            foreach (WizardPageBase page in _pageList)
            {
                if (page != _closingPage)
                {
                    // The flag is cleared before Close so that the closed pages do not raise
                    // CloseAllPages again.
                    page.FireCloseAllPages = false;
                    page.Close();
                }
            }
        }

        private void HandleRequestNextPage(object sender, NextPageEventArgs e)
        {
            WizardPageBase senderPage = (WizardPageBase)sender;

            // Null arguments leave the sender's successor unchanged.
            if (e == null)
            {
                return;
            }

            if (e.PageType is null)
            {
                // may occur when chain has been truncated
                senderPage.NextPage = null;
                return;
            }

            // If the requested type has no added instance, the successor is cleared, so Next stops
            // at this page.
            WizardPageBase pageToShow = FindPage(e.PageType);
            if (pageToShow != null)
            {
                senderPage.NextPage = pageToShow;
                // The finish flag is set on the target page, not on the sender.
                pageToShow.FinishPage = e.FinishPage;
            }
            else
            {
                senderPage.NextPage = null;
            }
        }

        private void HandleFormClosed(object sender, EventArgs e)
        {
            // The form that raised Closed still counts as open, so a count of 1 means it is the
            // last one.
            if (System.Windows.Forms.Application.OpenForms.Count == 1)
            {
                // The timer is disposed before the thread exits, so no tick fires on a closed
                // page.
                _opacityTimer.Dispose();

                // 1 form left - after closing this will be 0
                // so we can terminate the application context
                ExitThread();
            }
        }

        /// <summary>
        /// Finds a page class instance based on its class type.
        /// </summary>
        /// <param name="pageType">
        /// Requested page type.
        /// </param>
        /// <returns>
        /// <see cref="WizardPageBase"/> or <see langword="null"/>.
        /// </returns>
        public WizardPageBase FindPage(Type pageType)
        {
            if (pageType is null)
            {
                throw new ArgumentNullException(nameof(pageType));
            }

            // Types are compared exactly, so a subclass instance does not match its base type;
            // with duplicates the first added wins.
            foreach (WizardPageBase page in _pageList)
            {
                if (page.GetType() == pageType)
                {
                    return page;
                }
            }

            return null;
        }

        /// <summary>
        /// Concatenates two page chains.
        /// </summary>
        /// <param name="chainPart1">
        /// First part of the result.
        /// </param>
        /// <param name="chainPart2">
        /// Second part of the result.
        /// </param>
        /// <returns>
        /// <see cref="Type"/> array.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Both chainPart arguments must be non-null.
        /// </exception>
        public static Type[] AppendPageChain(Type[] chainPart1, Type[] chainPart2)
        {
            if (chainPart1 is null || chainPart2 is null)
            {
                throw new ArgumentNullException();
            }

            // The result is a new array with part 1 first and part 2 after it; for lengths 3 and 2
            // it has 5 elements.
            Type[] newOne = new Type[chainPart1.Length + chainPart2.Length];
            int j = 0;

            Array.Copy(chainPart1, 0, newOne, j, chainPart1.Length);
            j += chainPart1.Length;
            Array.Copy(chainPart2, 0, newOne, j, chainPart2.Length);

            return newOne;
        }

        /// <summary>
        /// Removes a single page from a chain.
        /// </summary>
        /// <param name="chain">
        /// Chain to patch.
        /// </param>
        /// <param name="page">
        /// Page type to remove from chain.
        /// </param>
        /// <returns>
        /// A new <see cref="Type"/> array without the first occurrence of page,
        /// or the original chain if page is not contained.
        /// </returns>
        public static Type[] RemovePageFromChain(Type[] chain, Type page)
        {
            if (chain is null || page is null)
            {
                throw new ArgumentNullException();
            }

            // find index of page
            int pageIndex = -1;
            for (int i = 0; i < chain.Length; i++)
            {
                // Only the first occurrence is removed; later duplicates stay.
                if (chain[i] == page)
                {
                    pageIndex = i;
                    break;
                }
            }

            if (pageIndex >= 0)
            {
                // For a chain of 4 with the page at index 1, elements 0 and 2 to 3 go to positions
                // 0 and 1 to 2.
                Type[] newOne = new Type[chain.Length - 1];

                // copy part before page
                Array.Copy(chain, 0, newOne, 0, pageIndex);

                // When the page is last, there is nothing after it to copy.
                if (pageIndex < chain.Length - 1)
                {
                    // copy part after page
                    Array.Copy(chain, pageIndex + 1, newOne, pageIndex, chain.Length - 1 - pageIndex);
                }

                return newOne;
            }

            // The same array instance comes back when the page is absent, so callers cannot rely
            // on getting a copy.
            return chain;
        }

        /// <summary>
        /// Inserts a page chain into page chain position.
        /// </summary>
        /// <param name="chainPart1">
        /// Chain that contains insert position page.
        /// </param>
        /// <param name="chainPart2">
        /// Chain to insert at position <paramref name="pos"/>.
        /// </param>
        /// <param name="pos">
        /// Page type to look for as insert position.
        /// This parameter must not be <see langword="null"/>.
        /// </param>
        /// <returns>
        /// <see cref="Type"/> array: a merge of the two page chains given as arguments.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The insert position is not found.
        /// </exception>
        public static Type[] InsertPageChain(Type[] chainPart1, Type[] chainPart2, Type pos)
        {
            if (chainPart1 is null || chainPart2 is null || pos is null)
            {
                throw new ArgumentNullException();
            }

            // find split index
            int pageIndex = -1;
            for (int i = 0; i < chainPart1.Length; i++)
            {
                if (chainPart1[i] == pos)
                {
                    pageIndex = i;
                    break;
                }
            }

            // The position must be in chainPart1; it is searched for, and the first match is used.
            if (pageIndex < 0)
            {
                throw new InvalidOperationException("pos not found");
            }

            // allocate result array
            Type[] newOne = new Type[chainPart1.Length + chainPart2.Length];
            int j = 0;

            // copy part before pos
            Array.Copy(chainPart1, 0, newOne, 0, pageIndex + 1);
            j += pageIndex + 1;

            // copy part 2 after pos
            Array.Copy(chainPart2, 0, newOne, j, chainPart2.Length);
            j += chainPart2.Length;

            // copy part after pos
            if (pageIndex < chainPart1.Length - 1)
            {
                Array.Copy(chainPart1, pageIndex + 1, newOne, j, chainPart1.Length - (pageIndex + 1));
            }

            return newOne;
        }

        /// <summary>
        /// Raises event <see cref="FirstPageVisible"/>.
        /// </summary>
        /// <param name="page">
        /// Page parameter for event argument.
        /// </param>
        private void OnFirstPageVisible(WizardPageBase page)
        {
            // The event is raised only when there are subscribers.
            if (FirstPageVisible != null)
            {
                FirstPageVisible(
                    this,
                    new FirstPageVisibleEventArgs(page));
            }
        }

        private void _currentPage_VisibleChanged(object sender, EventArgs e)
        {
            WizardPageBase senderPage = (WizardPageBase)sender;
            // VisibleChanged also fires when the page is hidden; only the change to visible raises
            // the event.
            if (senderPage.Visible)
            {
                OnFirstPageVisible(senderPage);
            }
        }

        /// <summary>
        /// Event Handler type for first page visible.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event, must be <see cref="WizardApplicationContext"/>.
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        public delegate void FirstPageVisibleEventHandler(object sender, FirstPageVisibleEventArgs e);
    }

    /// <summary>
    /// Event arguments for the context event first page visible.
    /// </summary>
    public class FirstPageVisibleEventArgs : EventArgs
    {
        /// <summary>
        /// The setter is private, so the page is fixed once the arguments are created.
        /// </summary>
        public WizardPageBase Page { get; private set; }

        /// <summary>
        /// Initializes a new instance of the FirstPageVisibleEventArgs class.
        /// </summary>
        /// <param name="page">
        /// Page property.
        /// </param>
        public FirstPageVisibleEventArgs(WizardPageBase page)
            : base()
        {
            Page = page;
        }
    }
}
