namespace ThopEasyPlus.Pane
{
    using Meltenex.Infrastructure.WpfHelpers;

    /// <summary>
    /// Base of the docked panes: the title shown on the pane and the id its layout is stored under.
    /// </summary>
    public class PaneViewModel : ViewModelBaseDisposable
    {
        private string title;

        private string contentId;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.RaisePropertyChanged(() => this.Title);
                }
            }
        }

        /// <summary>
        /// Gets or sets the content id.
        /// </summary>
        public string ContentId
        {
            get
            {
                return this.contentId;
            }
            set
            {
                if (this.contentId != value)
                {
                    this.contentId = value;
                    this.RaisePropertyChanged(() => this.ContentId);
                }
            }
        }
    }
}
