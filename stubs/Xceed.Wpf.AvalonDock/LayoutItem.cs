// Part of the AvalonDock stand-in (see DockingManager.cs): one document or tool pane, a title bar
// with a close button above the view model shown with the manager's template selector. Its
// DataContext is the view model, so the style from LayoutItemContainerStyleSelector binds to it,
// e.g. Title="{Binding Title}", ContentId="{Binding ContentId}", and Visibility to IsVisible.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Xceed.Wpf.AvalonDock
{
    public class LayoutItem : DockPanel
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(LayoutItem));

        public static readonly DependencyProperty ContentIdProperty = DependencyProperty.Register("ContentId", typeof(string), typeof(LayoutItem));

        public LayoutItem(object model, DataTemplateSelector templateSelector)
        {
            this.DataContext = model;

            var title = new TextBlock { Margin = new Thickness(4, 2, 4, 2) };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = this });
            var close = new Button { Content = "x", Padding = new Thickness(4, 0, 4, 0) };
            // SetCurrentValue keeps a Visibility binding of the style, so the view model hears of it.
            close.Click += (s, e) => this.SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
            var titleBar = new DockPanel { Background = SystemColors.ActiveCaptionBrush };
            SetDock(close, Dock.Right);
            titleBar.Children.Add(close);
            titleBar.Children.Add(title);
            SetDock(titleBar, Dock.Top);
            this.Children.Add(titleBar);

            var content = new ContentPresenter { ContentTemplateSelector = templateSelector };
            content.SetBinding(ContentPresenter.ContentProperty, new Binding());
            this.Children.Add(content);

            // A click activates the pane as a docking host does: the keyboard focus moves into its
            // view, so the view's key handlers (the event view's arrow keys) hear the keyboard.
            this.PreviewMouseLeftButtonDown += (s, e) =>
            {
                var view = VisualTreeHelper.GetChildrenCount(content) > 0 ? VisualTreeHelper.GetChild(content, 0) as UIElement : null;
                if (view != null && !view.IsKeyboardFocusWithin)
                {
                    view.Focusable = true;
                    view.Focus();
                }
            };
        }

        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        public string ContentId
        {
            get { return (string)this.GetValue(ContentIdProperty); }
            set { this.SetValue(ContentIdProperty, value); }
        }
    }
}
