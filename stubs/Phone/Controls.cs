// Stand-in for Silverlight's controls (System.Windows.Controls): the controls the pages name, with
// the members the pages call, and what the host needs to touch them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs { }

    public enum SelectionMode
    {
        Single = 0
    }

    public class TextBox : FrameworkElement
    {
        private string text = "";

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? "";
                if (value != text)
                {
                    text = value;
                    if (TextChanged != null)
                    {
                        TextChanged(this, new TextChangedEventArgs());
                    }
                }
            }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Button : FrameworkElement
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// The user's tap on the button.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public class Grid : FrameworkElement { }

    public class StackPanel : FrameworkElement { }

    public class ScrollViewer : FrameworkElement { }

    public class Image : FrameworkElement { }

    public class ItemsControl : FrameworkElement
    {
        private IEnumerable itemsSource;

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                OnItemsSourceChanged();
            }
        }

        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// The rows shown, in order.
        /// </summary>
        public List<object> Items
        {
            get { return itemsSource == null ? new List<object>() : itemsSource.Cast<object>().ToList(); }
        }

        protected virtual void OnItemsSourceChanged() { }
    }

    public class ListBox : Primitives.Selector { }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// A list of which one row can be selected and tapped.
    /// </summary>
    public class Selector : ItemsControl
    {
        public Selector()
        {
            SelectedIndex = -1;
        }

        public event EventHandler<GestureEventArgs> Tap;

        public int SelectedIndex { get; set; }

        public object SelectedItem
        {
            get
            {
                List<object> items = Items;
                return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null;
            }
        }

        /// <summary>
        /// The user's tap on row index: it selects the row, then raises Tap.
        /// </summary>
        public void TapRow(int index)
        {
            SelectedIndex = index;
            if (Tap != null)
            {
                Tap(this, new GestureEventArgs());
            }
        }

        protected override void OnItemsSourceChanged()
        {
            SelectedIndex = -1;
        }
    }
}
