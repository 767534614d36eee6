/*
 * Drives two storyboards for one animated movie: an outer one found on a canvas named "RootCanvas"
 * and an inner one found inside the content control held by the named clipping container. When the
 * hosted control raises Loaded, the visual tree is searched, both storyboards are begun and
 * paused, and AnimationLoaded is set. After that, each AnimationState string maps to start,
 * resume, stop, pause or a seek to a fixed frame, applied to both storyboards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace QuaviRo
{
    class SimMomAnimationController
    {
        Canvas rootCanvas;
        ContentControl innerContent;
        Canvas innerCanvas;
        String animationState;
        String innerAnimationContainerName = "ClippingLayer8";


        /// <summary>
        /// An empty override keeps the default container name; any other value replaces it.
        /// </summary>
        public SimMomAnimationController(ContentControl animationControl, String overrideInnerAnimationContainerName = "")
        {
            if(overrideInnerAnimationContainerName!="")
                innerAnimationContainerName = overrideInnerAnimationContainerName;
            AnimationControl = animationControl;
            // The storyboards live in the visual tree, so the search waits until the control has
            // loaded.
            AnimationControl.Loaded += AnimationControl_Loaded;

        }


        public bool AnimationLoaded
        {
            get;
            set;
        }
        void AnimationControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the tree; this keeps the search and
            // restart to the first time.
            if (AnimationLoaded) return;
            TryStart();

        }


        private void TryStart()
        {
            if (rootStoryboard == null)
            {
                FetchRootStoryboard(AnimationControl);
                // The root search sets innerContent, which this search starts from, so the order
                // matters.
                FetchInnerStoryboard(innerContent);
            }
            AnimationLoaded = true;
            // Begin followed by Pause leaves both storyboards paused at their start; a state
            // assigned before loading is not replayed here.
            StartAnimations();
            PauseAnimations();
        }
        /// <summary>
        /// Depth-first walk of the visual tree. Each canvas met before the storyboard is found
        /// overwrites rootCanvas, and once "RootCanvas" yields it, later canvases are skipped, so
        /// rootCanvas ends as that canvas.
        /// </summary>
        void FetchRootStoryboard(DependencyObject rootObject)
        {
            int ncChildrenCount = VisualTreeHelper.GetChildrenCount(rootObject);
            for (int i = 0; i < ncChildrenCount; i++)
            {
                var dp = VisualTreeHelper.GetChild(rootObject, i);
                //found the right object
                // Non-Canvas nodes, such as the ContentPresenter above the movie, are only recursed into.
                if (rootStoryboard == null && dp is Canvas)
                {
                    var canvas = dp as Canvas;
                    rootCanvas = canvas;
                    // Every child of the canvas is cast to Canvas, so a child of another type
                    // throws here.
                    foreach (Canvas cc in rootCanvas.Children)
                    {
                        if (cc.Name == innerAnimationContainerName)
                        {
                            innerContent = (ContentControl)cc.Children[0];
                            break;
                        }
                    }

                    if (canvas != null && canvas.Name != null && canvas.Name == "RootCanvas") //found the right element
                    {
                        rootStoryboard = canvas.Resources["RootStoryboard"] as Storyboard;
                    }
                }

                FetchRootStoryboard(dp);
            }
        }

        /// <summary>
        /// Looks only at direct children of innerContent, without recursion: a canvas named
        /// "InnerCanvas" supplies its "InnerStoryboard" resource, otherwise the first action of the
        /// first trigger supplies the storyboard.
        /// </summary>
        void FetchInnerStoryboard(DependencyObject rootObject)
        {
            int ncChildrenCount = VisualTreeHelper.GetChildrenCount(rootObject);
            for (int i = 0; i < ncChildrenCount; i++)
            {
                var dp = VisualTreeHelper.GetChild(rootObject, i);
                //found the right object
                if (innerStoryboard == null)
                {
                    var canvas = dp as Canvas;
                    innerCanvas = canvas;



                    if (canvas != null && canvas.Name != null && canvas.Name == "InnerCanvas") //found the right element
                    {
                        innerStoryboard = canvas.Resources["InnerStoryboard"] as Storyboard;
                    }
                    else //it is a simple canvas, use the trigger to get the story board
                    {

                        TriggerCollection myTriggers = innerCanvas.Triggers;
                        EventTrigger myTrigger = myTriggers[0] as EventTrigger;
                        BeginStoryboard myBeginStoryboard = myTrigger.Actions[0] as BeginStoryboard;
                        innerStoryboard = myBeginStoryboard.Storyboard;
                    }
                }



            }
        }




        Storyboard innerStoryboard;
        Storyboard rootStoryboard;
        ContentControl AnimationControl;
        // Set by Stop: a stopped storyboard ignores Resume, so the next "Start" has to begin it again.
        bool animationStopped;
        public bool AnimationRunning
        {
            get;
            set;
        }
        public void StartAnimations()
        {
            // Passing true makes each storyboard controllable, which Pause, Resume, Stop and Seek
            // on the same container need.
            rootStoryboard.Begin(rootCanvas,true);
            innerStoryboard.Begin(innerCanvas,true);
            animationStopped = false;
            AnimationRunning = true;
        }

        public void StopAnimations()
        {
            rootStoryboard.Stop(rootCanvas);
            innerStoryboard.Stop(innerCanvas);
            animationStopped = true;
            AnimationRunning = false;

        }


        /// <summary>
        /// Every state method acts on both storyboards so the outer and inner movies stay in step.
        /// </summary>
        public void PauseAnimations()
        {
            rootStoryboard.Pause(rootCanvas);
            innerStoryboard.Pause(innerCanvas);
            AnimationRunning = false;
        }
        public void ResumeAnimations()
        {
            rootStoryboard.Resume(rootCanvas);
            innerStoryboard.Resume(innerCanvas);
            AnimationRunning = true;
            
        }

        /// <summary>
        /// Seeks both storyboards to 15.8 s (15 s plus 800 ms) from their start, then pauses, so
        /// the display holds that frame with AnimationRunning false.
        /// </summary>
        public void ShowComplete()
        {
            rootStoryboard.Resume(rootCanvas);
            innerStoryboard.Resume(innerCanvas);
            var seekValue = new TimeSpan(0, 0, 0, 15, 800);
            rootStoryboard.Seek(rootCanvas, seekValue, TimeSeekOrigin.BeginTime);
            innerStoryboard.Seek(innerCanvas, seekValue, TimeSeekOrigin.BeginTime);
            // Seek makes a stopped storyboard active again.
            animationStopped = false;
            PauseAnimations();
        }


        public String AnimationState
        {

            get
            {
                return animationState;

            }
            set
            {
                animationState = value;

                // The value is stored even before loading but takes effect only when assigned
                // after loading.
                if (!AnimationLoaded) return;

                switch (animationState)
                {
                    // After "Stop" both storyboards begin again from zero; otherwise they resume
                    // where they are, so "Delivered" then "Start" continues from 15.8 s.
                    case "Start":
                        if (animationStopped)
                            StartAnimations();
                        else
                            ResumeAnimations();
                        break;
                    case "Stop":
                        StopAnimations();
                        break;
                    case "Pause":
                        PauseAnimations();
                        break;
                    // "Delivered" and "Complete" show the same frame; any other string, null
                    // included, is stored with no effect.
                    case "Delivered":
                        ShowComplete();
                        break;
                    case "Complete":
                        ShowComplete();
                        break;
                    default:

                        break;
                }



            }
        }
    }
}
