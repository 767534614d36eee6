/*
 * Presents one animated movie as a user control and forwards its AnimationState string to a
 * SimMomAnimationController. Construction merges the movie's shape and storyboard resources into
 * application resources, builds the XAML, then gives the named content control to the controller,
 * which starts work when that control loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaviRo
{
    public partial class SimMomAnim_OP : UserControl
    {
        SimMomAnimationController animationController;
        public SimMomAnim_OP()
        {

            // Merged ahead of InitializeComponent so the XAML's resource references resolve when
            // it is parsed.
            Application.Current.Resources.MergedDictionaries.Add(
          Application.LoadComponent(
            new Uri("/QuaviRo;Component/Resources/Shapes_OP.xaml", UriKind.Relative))
            as ResourceDictionary);
            Application.Current.Resources.MergedDictionaries.Add(
              Application.LoadComponent(new Uri("/QuaviRo;Component/Resources/Movies_OP.xaml", UriKind.Relative))
              as ResourceDictionary);

            InitializeComponent();
            // Placed after InitializeComponent, which creates the element passed here; the
            // controller keeps its default inner container name.
            animationController = new SimMomAnimationController(SimMomAnimiationControl_OP);
        }


        public String AnimationState
        {
            get { return (String)GetValue(AnimationStateProperty); }
            set { SetValue(AnimationStateProperty, value); }
        }

        public static readonly DependencyProperty AnimationStateProperty =
            DependencyProperty.Register("AnimationState", typeof(String), typeof(SimMomAnim_OP),
              new UIPropertyMetadata("Pause", OnAnimationStateChanged));
        /// <summary>
        /// Not raised for the default "Pause" unless the value changes; before loading the
        /// controller only records the value.
        /// </summary>
        public static void OnAnimationStateChanged(DependencyObject source,
       DependencyPropertyChangedEventArgs args)
        {
            SimMomAnim_OP s = source as SimMomAnim_OP;
            s.animationController.AnimationState = s.AnimationState;
        }

    }
}
