namespace ThopEasyPlus.Pane
{
    /// <summary>
    /// Class ToolViewModel.
    /// </summary>
    public class ToolViewModel : PaneViewModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Visible by default; change notification is raised only on an actual change.
        /// </summary>
        private bool isVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    this.RaisePropertyChanged(() => this.IsVisible);
                }
            }
        }
    }
}
