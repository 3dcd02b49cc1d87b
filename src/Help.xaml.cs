/*
 * Runs a draggable help window with three panels, rules, authors and controls, of which the show
 * handlers make exactly one visible. Each show handler also slides the active rectangle under the
 * matching text label and stretches it to that label's width in 200 ms. The hover handlers give
 * the hovered element a 4-pixel glow from one shared effect, black for elements of the exit
 * label's type and white for the rest, and remove it on leave. The exit label also gets its own
 * black glow at construction, and exit_MouseUp closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace NotChessGame
{
    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : System.Windows.Window
    {
        /// <summary>
        /// One instance shared by every hovered element; after the constructor it holds the white
        /// glow, and the hover handler recolours it in place.
        /// </summary>
        private OuterGlowBitmapEffect glowEffect;
        public Help()
        {
            InitializeComponent();
            // This first glow goes to exitLabel and stays there; the field is then pointed at a
            // second, white glow for the hover handlers.
            glowEffect = new OuterGlowBitmapEffect();
            glowEffect.GlowColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            glowEffect.GlowSize = 4.0;
            this.exitLabel.BitmapEffect = glowEffect;
            glowEffect = new OuterGlowBitmapEffect();
            glowEffect.GlowColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
            glowEffect.GlowSize = 4.0;
        }

        private void button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Compares runtime types, not instances, so every element of the same type as
            // exitLabel gets the black glow.
            if (sender.GetType().Equals(exitLabel.GetType()))
            {
                glowEffect.GlowColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            }
            else
            {
                glowEffect.GlowColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
            }
            (sender as FrameworkElement).BitmapEffect = glowEffect;
        }

        private void button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as FrameworkElement).BitmapEffect = null;
        }

        private void exit_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void move_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so this check keeps other buttons
            // from reaching it.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void show_rules(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Authors.Visibility = System.Windows.Visibility.Hidden;
            this.Rules.Visibility = System.Windows.Visibility.Visible;
            this.Controls.Visibility = System.Windows.Visibility.Hidden;
            ThicknessAnimation ta = new ThicknessAnimation();
            // Slides the active rectangle so its left edge lines up with the rules label; top and
            // right become 0 and bottom 47.
            ta.To = new Thickness(this.rules_text.Margin.Left, 0, 0, 47);
            ta.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
            // The target width is the label's current rendered width, so the rectangle spans the
            // label it sits under.
            DoubleAnimation da = new DoubleAnimation(this.rules_text.ActualWidth, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            // This animation gets no target name, so Begin applies it to active, the element
            // passed to Begin; ta names active explicitly.
            da.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath(Canvas.WidthProperty));
            Storyboard s = new Storyboard();
            s.Children.Add(ta);
            s.Children.Add(da);
            Storyboard.SetTargetName(ta, this.active.Name);
            Storyboard.SetTargetProperty(ta, new PropertyPath(Rectangle.MarginProperty));
            // Both animations run together for 200 ms, starting from the rectangle's current
            // margin and width.
            s.Begin(this.active);
        }

        private void show_authors(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same steps as show_rules, but for the authors panel and label.
            this.Authors.Visibility = System.Windows.Visibility.Visible;
            this.Rules.Visibility = System.Windows.Visibility.Hidden;
            this.Controls.Visibility = System.Windows.Visibility.Hidden;
            ThicknessAnimation ta = new ThicknessAnimation();
            ta.To = new Thickness(this.authors_text.Margin.Left, 0, 0, 47);
            ta.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
            DoubleAnimation da = new DoubleAnimation(this.authors_text.ActualWidth, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            da.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath(Canvas.WidthProperty));
            Storyboard s = new Storyboard();
            s.Children.Add(ta);
            s.Children.Add(da);
            Storyboard.SetTargetName(ta, this.active.Name);
            Storyboard.SetTargetProperty(ta, new PropertyPath(Rectangle.MarginProperty));
            s.Begin(this.active);
        }

        private void show_controls(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same steps as show_rules, but for the controls panel and label.
            this.Authors.Visibility = System.Windows.Visibility.Hidden;
            this.Rules.Visibility = System.Windows.Visibility.Hidden;
            this.Controls.Visibility = System.Windows.Visibility.Visible;
            ThicknessAnimation ta = new ThicknessAnimation();
            ta.To = new Thickness(this.controls_text.Margin.Left, 0, 0, 47);
            ta.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
            DoubleAnimation da = new DoubleAnimation(this.controls_text.ActualWidth, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            da.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath(Canvas.WidthProperty));
            Storyboard s = new Storyboard();
            s.Children.Add(ta);
            s.Children.Add(da);
            Storyboard.SetTargetName(ta, this.active.Name);
            Storyboard.SetTargetProperty(ta, new PropertyPath(Rectangle.MarginProperty));
            s.Begin(this.active);
        }

    }
}
