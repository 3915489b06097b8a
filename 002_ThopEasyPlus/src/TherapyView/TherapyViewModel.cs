namespace ThopEasyPlus.TherapyView
{
    using ThopEasyPlus.Pane;

    /// <summary>
    /// The therapy tool pane, hosting the flow and pressure figures.
    /// </summary>
    public class TherapyViewModel : ToolViewModel
    {
        /// <summary>
        /// Creates a new instance of therapy view model.
        /// </summary>
        public TherapyViewModel()
        {
            this.ContentId = Constants.TherapyViewContentId;
            this.Title = "Therapy View";
            this.FlowViewModel = new FlowViewModel();
            this.PressureViewModel = new PressureViewModel();
        }

        /// <summary>
        /// Gets the flow view model, the DataContext of the FlowView.
        /// </summary>
        public FlowViewModel FlowViewModel { get; private set; }

        /// <summary>
        /// Gets the pressure view model, the DataContext of the PressureView.
        /// </summary>
        public PressureViewModel PressureViewModel { get; private set; }
    }
}
