// Stand-in for AvalonDock's DockingManager (Xceed.Wpf.AvalonDock), which no registry here serves.
// A plain control: the documents (DocumentsSource) side by side on the left, the tool panes
// (AnchorablesSource) one above the other on the right, each in a LayoutItem that shows its view
// model with the template LayoutItemTemplateSelector gives and takes the style
// LayoutItemContainerStyleSelector gives. Panes can be hidden, not floated, moved or tabbed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.AvalonDock
{
    public class DockingManager : ContentControl
    {
        public static readonly DependencyProperty DocumentsSourceProperty = RegisterLayoutProperty("DocumentsSource", typeof(IEnumerable));

        public static readonly DependencyProperty AnchorablesSourceProperty = RegisterLayoutProperty("AnchorablesSource", typeof(IEnumerable));

        public static readonly DependencyProperty LayoutItemTemplateSelectorProperty = RegisterLayoutProperty("LayoutItemTemplateSelector", typeof(DataTemplateSelector));

        public static readonly DependencyProperty LayoutItemContainerStyleSelectorProperty = RegisterLayoutProperty("LayoutItemContainerStyleSelector", typeof(StyleSelector));

        private readonly UniformGrid documentsPanel = new UniformGrid { Rows = 1 };

        private readonly UniformGrid anchorablesPanel = new UniformGrid { Columns = 1, Margin = new Thickness(5, 0, 0, 0) };

        public DockingManager()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var splitter = new GridSplitter { Width = 5, HorizontalAlignment = HorizontalAlignment.Left };
            Grid.SetColumn(this.anchorablesPanel, 1);
            Grid.SetColumn(splitter, 1);
            grid.Children.Add(this.documentsPanel);
            grid.Children.Add(this.anchorablesPanel);
            grid.Children.Add(splitter);
            this.Content = grid;
        }

        public IEnumerable DocumentsSource
        {
            get { return (IEnumerable)this.GetValue(DocumentsSourceProperty); }
            set { this.SetValue(DocumentsSourceProperty, value); }
        }

        public IEnumerable AnchorablesSource
        {
            get { return (IEnumerable)this.GetValue(AnchorablesSourceProperty); }
            set { this.SetValue(AnchorablesSourceProperty, value); }
        }

        public DataTemplateSelector LayoutItemTemplateSelector
        {
            get { return (DataTemplateSelector)this.GetValue(LayoutItemTemplateSelectorProperty); }
            set { this.SetValue(LayoutItemTemplateSelectorProperty, value); }
        }

        public StyleSelector LayoutItemContainerStyleSelector
        {
            get { return (StyleSelector)this.GetValue(LayoutItemContainerStyleSelectorProperty); }
            set { this.SetValue(LayoutItemContainerStyleSelectorProperty, value); }
        }

        /// <summary>
        /// The documents, then the tool panes.
        /// </summary>
        public IEnumerable<LayoutItem> LayoutItems
        {
            get { return this.documentsPanel.Children.OfType<LayoutItem>().Concat(this.anchorablesPanel.Children.OfType<LayoutItem>()); }
        }

        /// <summary>
        /// Creates every pane anew from the sources, with new views; reading a layout does this too.
        /// </summary>
        public void CreateLayoutItems()
        {
            this.Fill(this.documentsPanel, this.DocumentsSource);
            this.Fill(this.anchorablesPanel, this.AnchorablesSource);
        }

        private static DependencyProperty RegisterLayoutProperty(string name, Type type)
        {
            return DependencyProperty.Register(name, type, typeof(DockingManager),
                new PropertyMetadata(null, (d, e) => ((DockingManager)d).CreateLayoutItems()));
        }

        private void Fill(Panel panel, IEnumerable models)
        {
            panel.Children.Clear();
            if (models == null)
            {
                return;
            }

            foreach (var model in models)
            {
                var item = new LayoutItem(model, this.LayoutItemTemplateSelector);
                if (this.LayoutItemContainerStyleSelector != null)
                {
                    item.Style = this.LayoutItemContainerStyleSelector.SelectStyle(model, item);
                }

                panel.Children.Add(item);
            }
        }
    }
}
