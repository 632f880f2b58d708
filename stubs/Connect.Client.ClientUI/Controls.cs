// Stand-in for the desktop client host's UI controls (assembly Connect.Client.ClientUI), which can't be
// had here: the view options panel and the busy image, built in code.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Connect.Client.ClientContract;

namespace Connect.Client.ClientUI.Controls
{
    /// <summary>The view options panel: the icon size choices and the thumbnail/detail switch.</summary>
    public class ViewOptionsControl : UserControl
    {
        public ViewOptionsControl(ViewOptionsViewModel viewModel)
        {
            DataContext = viewModel;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var sizes = new ComboBox { ItemsSource = viewModel.ViewIconSizeChoices, MinWidth = 60 };
            sizes.SetBinding(Selector.SelectedItemProperty, "ViewIconSize");
            panel.Children.Add(sizes);
            var views = new ComboBox { ItemsSource = new[] { ViewIdentifierEnum.Thumbnail, ViewIdentifierEnum.Details }, MinWidth = 90, Margin = new Thickness(4, 0, 0, 0) };
            views.SetBinding(Selector.SelectedItemProperty, "CurrentView");
            panel.Children.Add(views);
            Content = panel;
        }
    }

    /// <summary>A turning busy indicator.</summary>
    public class AnimatedImage : Image
    {
        public AnimatedImage()
        {
            Width = Height = 16;
            Source = new DrawingImage(new GeometryDrawing(null, new Pen(Brushes.SteelBlue, 2), new EllipseGeometry(new Point(8, 8), 6, 6)));
            var rotation = new RotateTransform(0, 8, 8);
            RenderTransform = rotation;
            rotation.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(0, 360, new Duration(System.TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever });
        }
    }
}
