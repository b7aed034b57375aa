/*
 * A square puzzle tile: a white border around a fixed-size panel that holds one image piece, with
 * the panel's background set by a dependency property. Setting Col or Row stores a 1-based grid
 * position and animates Canvas.Left or Canvas.Top to that cell's pixel offset on the parent
 * canvas. Tag carries the number the constructor receives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;


namespace _16Puzzle
{
    public class Tile : ContentControl
    {
        /// <summary>
        /// Border thickness in pixels on each side of the tile.
        /// </summary>
        static int BT= 2;  // Border thickness
        public static int Dimension = 108;  // Image size. Is original 108

        //DependencyProperty for Background color
        public static readonly DependencyProperty BackgroundColorProperty = 
        DependencyProperty.Register("BackgroundColor",
            typeof(Color),
            typeof(Tile),
            new PropertyMetadata(Colors.Black,
                new PropertyChangedCallback(OnBackgroundColorChanged)));

        /// <summary>
        /// One grid step: 108 + 2 * 2 = 112 pixels, image plus border on both sides. It is computed
        /// once when the type starts up, so a later change to Dimension does not alter it.
        /// </summary>
        public static int RowHeight = Dimension + 2 * BT;
        /// <summary>
        /// Tiles are square, so a column step equals the row step.
        /// </summary>
        public static int ColWidth = RowHeight;

        private StackPanel _StackPanel;
        private Image _Image;
        private Border _Border;
        private int _Row;
        private int _Col;

        /// <summary>
        /// BackgroundColor is set last because its change callback paints _StackPanel, which must
        /// already exist; passing Colors.Black, the property's default, raises no change and leaves
        /// the panel unpainted.
        /// </summary>
        public Tile(ImageSource pSource,int pCol, int pRow, Color pBackgroundColor, int pTag)
        {
            // Set the Tag 
            this.Tag = pTag;
            // Create the image 
            _Image = new Image() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0.0), Stretch = Stretch.None, Source = pSource};
                
            // Create the stackpanel and add the image to it
            _StackPanel = new StackPanel() { Height = Dimension, Width = Dimension };
            // The panel is Dimension square and the image is unstretched, so the piece shows at
            // its own pixel size.
            _StackPanel.Children.Add(_Image);
            // Create the border
            _Border = new Border {BorderBrush = new SolidColorBrush(Colors.White),BorderThickness = new Thickness(BT) };
            // Insert it in the tile
            _Border.Child = _StackPanel;
            // Back set content
            Content = _Border;
            // Set the col and row numbers
            Row = pRow;
            Col = pCol;
            // set the background color
            BackgroundColor = pBackgroundColor;
        }

        // ************************
        //   the col numbers
        // ************************
        public int Col
        {
            get { return _Col; }
            set {
                // save the value
                _Col = value;

                // Move to the right place
                Storyboard clMoveCol = new Storyboard();
                DoubleAnimation doubCol = new DoubleAnimation();
                doubCol.BeginTime = TimeSpan.FromMilliseconds(0);
                doubCol.Duration = TimeSpan.FromMilliseconds(750);
                // Column 1 maps to Left 0; column 3 maps to (3 - 1) * 112 = 224.
                doubCol.To = (_Col - 1) * ColWidth; 
                // the destination
                Storyboard.SetTarget(doubCol, this);
                Storyboard.SetTargetProperty(doubCol, new PropertyPath(Canvas.LeftProperty));
                clMoveCol.Children.Add(doubCol);
                // _Col changes at once, but Canvas.Left reaches its target only when the 750 ms
                // animation ends; each set starts a new storyboard, even for an unchanged value.
                clMoveCol.Begin();
                }

        }


        // *******************
        // the row number
        // *******************
        public int Row
        {
            get { return _Row; }
            set
            {
                // Save the value
                _Row = value;

                // Move it to the right pace
                Storyboard clMoveRow = new Storyboard();
                DoubleAnimation doubRow = new DoubleAnimation();
                doubRow.BeginTime = TimeSpan.FromMilliseconds(0);
                doubRow.Duration = TimeSpan.FromMilliseconds(750);
                // Row 1 maps to Top 0; row 4 maps to (4 - 1) * 112 = 336.
                doubRow.To = (_Row - 1) * RowHeight; 
                // the destination
                Storyboard.SetTarget(doubRow, this);
                Storyboard.SetTargetProperty(doubRow, new PropertyPath(Canvas.TopProperty));
                clMoveRow.Children.Add(doubRow);
                clMoveRow.Begin();
                }
        }


        // ************************
        // the background color 
        // ************************
        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        private static void OnBackgroundColorChanged(DependencyObject obj,  DependencyPropertyChangedEventArgs args)
        {
                Tile tile = obj as Tile;
                if (args.Property == BackgroundColorProperty)
                {
                        // Each change makes a new brush from the new colour for the image's panel.
                        tile._StackPanel.Background = new SolidColorBrush((Color)args.NewValue);
                    }
        }
    }
}
