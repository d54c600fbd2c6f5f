/*
 * Stands in for the Windows Phone runtime: the System.Windows.Controls elements that
 * ProgramManager's XAML uses, holding their content and the properties that its code and
 * bindings read; layout and drawing are left out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            this.Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }
    }

    public class Grid : Panel
    {
        public Grid()
        {
            this.RowDefinitions = new List<RowDefinition>();
        }

        public List<RowDefinition> RowDefinitions { get; private set; }
    }

    public class RowDefinition : DependencyObject
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ListBox : FrameworkElement
    {
        private int selectedIndex = -1;

        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>A tap on an item sets it; each change raises SelectionChanged.</summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value == this.selectedIndex)
                    return;
                this.selectedIndex = value;
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
