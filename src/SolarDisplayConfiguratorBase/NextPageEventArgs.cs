namespace SolarDisplayConfiguratorBase
{
    using System;

    /// <summary>
    /// Arguments for the <see cref="WizardPageBase.RequestNextPage"/> event.
    /// </summary>
    public class NextPageEventArgs
    {
        /// <summary>
        /// Both fields are only set in the constructor, so the arguments are read-only once
        /// created.
        /// </summary>
        private Type _pageType;
        private bool _finishPage;

        /// <summary>
        /// Gets the page type of the page that is wanted.
        /// </summary>
        /// <value>
        /// The page type or <see langword="null"/> if current page has no more successor.
        /// </value>
        public Type PageType
        {
            get
            {
                return _pageType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to finish the chain after showing the requested page.
        /// </summary>
        /// <value>
        /// <see langword="true"/> to stop the chain;
        /// <see langword="false"/> to wait for the user.
        /// </value>
        public bool FinishPage
        {
            get
            {
                return _finishPage;
            }
        }

        /// <summary>
        /// Initializes a new instance of the NextPageEventArgs class.
        /// </summary>
        /// <param name="pageType">
        /// Type of the page that is wanted.
        /// </param>
        /// <param name="finishPage">
        /// Whether to finish the chain after showing the requested page.
        /// </param>
        public NextPageEventArgs(Type pageType, bool finishPage)
            : base()
        {
            // A null page type is kept as is; the handler treats it as the end of the chain and
            // clears the sender's successor.
            _pageType = pageType;
            _finishPage = finishPage;
        }
    }
}
