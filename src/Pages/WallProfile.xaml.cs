/*
 * Lets the user draw a vessel wall profile on ShapeCanvas by clicking points, storing each as a
 * LatheSection of canvas fractions in the shared BowlEditor.ProfilePoints list, and lets joints be
 * dragged once the profile is complete. While ProfileComplete is false, mouse-up adds a point with
 * a marker and a chained line, and mouse-move stretches the newest line to the cursor. A click in
 * the bottom 3% of the canvas, or Go_Click, completes the profile. Completion and each finished
 * drag make the parent MainForm redraw the cutaway and bowl views, creating bowl tabs when
 * missing. firstLine joins (0, 0) to the first point and lastLine joins (0, ShapeCanvas.Height) to
 * the latest, so the outline stays closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Ab3d.Meshes;
using ixrano.Common;
using ixrano.UserControls;
using Telerik.Windows.Controls;
using Point = System.Windows.Point;
using BowlEditor = ixrano.Common.g;


namespace ixrano.Pages
{
    /// <summary>
    /// Interaction logic for WallProfile.xaml
    /// </summary>
    public partial class WallProfile : UserControl
    {
        /// <summary>
        /// Gives BowlEditor a new, empty ProfilePoints list before Reset builds the guide lines, so
        /// creating a WallProfile discards any points held there.
        /// </summary>
        public WallProfile()
        {
            InitializeComponent();
            BowlEditor.ProfilePoints = new List<LatheSection>();
            Reset();
        }

        #region "Drawing Button Events"

        /// <summary>
        /// Runs from the top-left corner (0, 0) to the first point; before any point exists it is
        /// also lastAddedLine and follows the mouse.
        /// </summary>
        private Line firstLine;
        /// <summary>
        /// Runs from (0, ShapeCanvas.Height) to the newest point; while drawing, its end follows
        /// the cursor and snaps back on mouse leave.
        /// </summary>
        private Line lastLine;
        /// <summary>
        /// Newest segment, starting at the latest point; mouse-move stretches its end to the cursor
        /// and the next added point pins it.
        /// </summary>
        private Line lastAddedLine;
        /// <summary>
        /// Set on mouse-down when the grabbed joint's first line starts at (0, 400); the drag then
        /// moves both lines' X2 ends to the raw cursor. Cleared when the drag ends.
        /// </summary>
        private bool movingLastLineEnd = false;
        /// <summary>
        /// On a completed profile a click only redraws the vessel and cutaway. Otherwise the
        /// clamped cursor fraction becomes a new point, passed vertical fraction first, and
        /// AddNewSections draws it.
        /// </summary>
        private void ShapeCanvas_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            MainForm objParentWindow = (MainForm)Window.GetWindow ( this );
            if (BowlEditor.ProfileComplete == true)
            {
                objParentWindow.ucBowlView.DrawVessel();
                objParentWindow.ucCutawayView.DrawCutaway();
                return;
            }
           
                
            var relativeMousePosition = GetRelativeMousePosition(e);
            
            LatheSection wallPoint = new LatheSection ( relativeMousePosition.Y, relativeMousePosition.X, false);
                BowlEditor.ProfilePoints.Add(wallPoint);
                AddNewSections();
            
            // A point in the bottom 3% of the canvas ends the profile; on a 400-pixel-high canvas
            // that is any click below y = 388. The steps that follow match Go_Click.
            if (relativeMousePosition.Y > 0.97)
            {
                BowlEditor.ProfileComplete = true;
                objParentWindow.ucCutawayView.DrawCutaway();
                // An existing bowl view saves its profile image; a missing one is created in tab
                // 0, and the print view likewise in tab 4, so ucBowlView is non-null when
                // DrawVessel runs below.
                if (objParentWindow.ucBowlView != null)
                {
                    objParentWindow.ucBowlView.SaveProfileImage();

                }
                else
                {
                    objParentWindow.ucBowlView = new BowlView();
                    objParentWindow.AddControlToTab(objParentWindow.ucBowlView, (RadTabItem)objParentWindow.RadTabControlMain.Items[ 0 ]);
                }
                if (objParentWindow.ucBowlPrintView != null)
                {
                    objParentWindow.ucBowlPrintView.SaveProfileImage();
                }
                else
                {
                    objParentWindow.ucBowlPrintView=new BowlView();
                    objParentWindow.AddControlToTab(objParentWindow.ucBowlPrintView, (RadTabItem)objParentWindow.RadTabControlMain.Items[ 4 ]);
                }
                objParentWindow.ucBowlView.DrawVessel();
                objParentWindow.ucCutawayView.DrawCutaway();
            }

        }
        #region "Converting bowl section points to 3D bowl model"
        
        /// <summary>
        /// Completes the profile with however many points exist, running the same updates as a
        /// click in the bottom band: cutaway redraw, save or create the bowl and print views, then
        /// draw the vessel.
        /// </summary>
        private void Go_Click(object sender, RoutedEventArgs e)
            {
                BowlEditor.ProfileComplete = true;
                MainForm objParentWindow = (MainForm)Window.GetWindow(this);
                objParentWindow.ucCutawayView.DrawCutaway();
                if (objParentWindow.ucBowlView != null)
                {
                    objParentWindow.ucBowlView.SaveProfileImage();

                }
                else
                {
                    objParentWindow.ucBowlView = new BowlView();
                    objParentWindow.AddControlToTab(objParentWindow.ucBowlView, (RadTabItem)objParentWindow.RadTabControlMain.Items[0]);
                }
                if (objParentWindow.ucBowlPrintView != null)
                {
                    objParentWindow.ucBowlPrintView.SaveProfileImage();
                }
                else
                {
                    objParentWindow.ucBowlPrintView = new BowlView();
                    objParentWindow.AddControlToTab(objParentWindow.ucBowlPrintView, (RadTabItem)objParentWindow.RadTabControlMain.Items[4]);
                }
                objParentWindow.ucBowlView.DrawVessel();
                objParentWindow.ucCutawayView.DrawCutaway();
        }
        #endregion
        #region "Shape"
        
        
        /// <summary>
        /// Shows the cursor marker and the rubber-band segment only while still drawing.
        /// </summary>
        private void ShapesBorder_OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (BowlEditor.ProfileComplete == true)
            {
                
                return;
            }
            MousePositionEllipse.Visibility = Visibility.Visible;
            if (lastAddedLine != null)
            {
                lastAddedLine.Visibility = Visibility.Visible;
            }
            UpdateMousePosition(e);
        }

        /// <summary>
        /// On leaving, hides the marker and rubber band and pulls lastLine's end back from the
        /// cursor to the latest point in pixels, or to (0, ShapeCanvas.Height) when there are no
        /// points, leaving it zero length.
        /// </summary>
        private void ShapesBorder_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (BowlEditor.ProfileComplete == false)
            {
                MousePositionEllipse.Visibility = Visibility.Hidden;
                if (lastAddedLine != null)
                {
                    lastAddedLine.Visibility = Visibility.Hidden;
                }
                
                if (lastLine.Visibility == Visibility.Visible)
                {
                    Point point ;
                    if (BowlEditor.ProfilePoints.Count > 0)
                    {
                        var lastSection = BowlEditor.ProfilePoints[BowlEditor.ProfilePoints.Count - 1];

                        point = new Point(lastSection.Radius * ShapeCanvas.ActualWidth,
                            lastSection.Offset * ShapeCanvas.ActualHeight);
                    }
                    else
                    {
                        point = new Point ( 0, ShapeCanvas.Height);
                    }
                    lastLine.X2 = point.X;
                    lastLine.Y2 = point.Y;

                }
            }
            
        }

        /// <summary>
        /// Moves the marker to the cursor and stretches lastAddedLine, and lastLine when visible,
        /// to it in pixels. The position is clamped, so the lines stay on the canvas even if the
        /// pointer leaves it.
        /// </summary>
        private void ShapesBorder_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (BowlEditor.ProfileComplete == false)
            {
                var mousePosition = GetRelativeMousePosition(e);
                UpdateMousePosition(mousePosition);

                if (lastAddedLine == null)
                {
                    return;
                }
                Point point = new Point(mousePosition.X * ShapeCanvas.ActualWidth, mousePosition.Y * ShapeCanvas.ActualHeight);
                lastAddedLine.X2 = point.X;
                lastAddedLine.Y2 = point.Y;
                if (lastLine.Visibility == Visibility.Visible)
                {

                    lastLine.X2 = point.X;
                    lastLine.Y2 = point.Y;

                }
            }

        }

        private void ClearButton_OnClick(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Clears the open-profile flag, restores the parent's height spinner to
        /// BowlEditor.VesselHeight, and resets the cutaway and bowl views only when a profile was
        /// completed; the wall profile reset comes last.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            BowlEditor.flagIsOpenProfile = false;
            MainForm objParentWindow = (MainForm)Window.GetWindow(this);
            objParentWindow.ucWallProfile.ucGridWithRuler.RefreshAdorner();
            objParentWindow.HeightUpDown.Value = BowlEditor.VesselHeight;
            if (BowlEditor.ProfileComplete)
            {
                objParentWindow.ucCutawayView.Reset();
                objParentWindow.ucBowlView.Reset();
            }
            objParentWindow.ucWallProfile.Reset();
        }

        /// <summary>
        /// Returns to drawing mode with no points: clears ProfilePoints and every canvas child,
        /// markers included, then adds new firstLine and lastLine as the first two children, an
        /// order MouseIsOverEndpoint's hit order depends on. lastAddedLine is set to firstLine, so
        /// the first mouse-move drags a line out of (0, 0).
        /// </summary>
        public void Reset()
        {
            BowlEditor.ProfileComplete = false;
            BowlEditor.ProfilePoints.Clear();
            ShapeCanvas.Children.Clear();
            firstLine = new Line()
            {
                Stroke = Brushes.Red,
                StrokeThickness = 1,
                X1 = 0,
                Y1 = 0,
                X2 = 0,
                Y2 = 0,

            };
            lastLine = new Line()
            {
                Stroke = Brushes.Red,
                StrokeThickness = 1,
                X1 = 0,
                Y1 = ShapeCanvas.Height,
                X2 = 0,
                Y2 = ShapeCanvas.Height

            };
            lastAddedLine = firstLine;
             
            ShapeCanvas.Children.Add(firstLine);
            ShapeCanvas.Children.Add(lastLine);

        }
        private void UpdateMousePosition(MouseEventArgs e)
        {
            UpdateMousePosition(GetRelativeMousePosition(e));
        }


        /// <summary>
        /// Centres MousePositionEllipse on the fraction scaled to ShapesOverlayCanvas; X 0.5 on a
        /// 300-wide overlay with a 10-wide ellipse gives Left 145.
        /// </summary>
        private void UpdateMousePosition(Point relativeMousePosition)
        {
            Canvas.SetLeft(MousePositionEllipse, relativeMousePosition.X * ShapesOverlayCanvas.ActualWidth - MousePositionEllipse.Width / 2);
            Canvas.SetTop(MousePositionEllipse, relativeMousePosition.Y * ShapesOverlayCanvas.ActualHeight - MousePositionEllipse.Height / 2);
        }



        /// <summary>
        /// Converts the pointer position into fractions of ShapeCanvas's actual size, each clamped
        /// to 0..1; x = 450 over a 300-pixel-wide canvas gives 1.5, stored as 1. Points, markers
        /// and lines all scale these back by ActualWidth and ActualHeight.
        /// </summary>
        private Point GetRelativeMousePosition(MouseEventArgs e)
        {
            var position = e.GetPosition(ShapeCanvas);
            double relativeX = position.X / ShapeCanvas.ActualWidth;
            double relativeY = (position.Y / ShapeCanvas.ActualHeight);
            if (relativeX < 0)
            {
                relativeX = 0;
            }
            else if (relativeX > 1)
            {
                relativeX = 1;
            }
            if (relativeY < 0)
            {
                relativeY = 0;
            }
            else if (relativeY > 1)
            {
                relativeY = 1;
            }

            return new Point(relativeX, relativeY);
        }

        /// <summary>
        /// Draws the point just appended to ProfilePoints: a 4-pixel marker centred on it, the
        /// previous rubber band pinned to it, and a new zero-length segment starting there for
        /// mouse-move to stretch. firstLine's end is re-set to the first point and lastLine's to
        /// this one. Adding marker then line keeps Ellipse children in point order, which
        /// ShapeCanvas_MouseUp_MovingEndPoint uses to rebuild ProfilePoints.
        /// </summary>
        private void AddNewSections()
        {
            if (BowlEditor.ProfileComplete)
            {
                return;
            }
            // Reads the newest point, so callers must add to ProfilePoints first.
            var lastSection = BowlEditor.ProfilePoints[BowlEditor.ProfilePoints.Count-1];
                var point = new Point(lastSection.Radius * ShapeCanvas.ActualWidth, lastSection.Offset * ShapeCanvas.ActualHeight);

                var marker = new Ellipse()
                {
                    Width = 4,
                    Height = 4,
                    Stroke =Brushes.Black ,
                    Cursor = Cursors.Cross ,
                    Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFF4F4F5")),
                    StrokeThickness = 1
                };
                Canvas.SetLeft(marker, point.X - marker.Width / 2);
                Canvas.SetTop(marker, point.Y - marker.Height / 2);
                ShapeCanvas.Children.Add(marker);
                if (BowlEditor.ProfilePoints.Count < 1)
                    return;
                if (lastAddedLine != null)
                {
                    lastAddedLine.X2 = point.X;
                    lastAddedLine.Y2 = point.Y;
                }
                lastAddedLine = new Line()
                {
                    Stroke = Brushes.Red,
                    StrokeThickness = 1,
                    X1 = point.X,
                    Y1 = point.Y,
                    X2 = point.X,
                    Y2 = point.Y,

                };
                firstLine.X2 = BowlEditor.ProfilePoints[0].Radius * ShapeCanvas.ActualWidth;
                firstLine.Y2 = BowlEditor.ProfilePoints[0].Offset * ShapeCanvas.ActualHeight;
                lastLine.X2 = point.X;
                lastLine.Y2 = point.Y;
                

                ShapeCanvas.Children.Add(lastAddedLine);
            
        }

        #endregion

        
        /// <summary>
        /// Redraws the canvas from the points already in ProfilePoints and marks the profile
        /// complete, switching editing to joint dragging. ResetCanvas is used because Reset would
        /// clear the list being drawn.
        /// </summary>
        public void DrawProfileUsingDatabasePoints()
        {
            ResetCanvas();
            foreach (LatheSection wallPoint in BowlEditor.ProfilePoints)
            {
                AddNewSection(wallPoint);
            }

            BowlEditor.ProfileComplete = true;
        }



        #region "Drawing Button Events"



        private void ShapeCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        /// <summary>
        /// Same chaining as AddNewSections for a given section, with an unfilled red marker;
        /// drawing points in list order gives firstLine to the first, one segment per gap and
        /// lastLine to the last.
        /// </summary>
        private void AddNewSection(LatheSection section)
        {
            var point = new Point (section.Radius * ShapeCanvas.ActualWidth,
                section.Offset * ShapeCanvas.ActualHeight);

            var marker = new Ellipse()
            {
                Width = 4,
                Height = 4,
                Stroke = Brushes.Red,
                StrokeThickness = 1
            };
            Canvas.SetLeft(marker, point.X - marker.Width / 2);
            Canvas.SetTop(marker, point.Y - marker.Height / 2);
            ShapeCanvas.Children.Add(marker);
            if (BowlEditor.ProfilePoints.Count < 1)
                return;
            if (lastAddedLine != null)
            {
                lastAddedLine.X2 = point.X;
                lastAddedLine.Y2 = point.Y;
            }
            lastAddedLine = new Line()
            {
                Stroke = Brushes.Red,
                StrokeThickness = 1,
                X1 = point.X,
                Y1 = point.Y,
                X2 = point.X,
                Y2 = point.Y,

            };
            firstLine.X2 = BowlEditor.ProfilePoints[0].Radius * ShapeCanvas.ActualWidth;
            firstLine.Y2 = BowlEditor.ProfilePoints[0].Offset * ShapeCanvas.ActualHeight;
            lastLine.X2 = point.X;
            lastLine.Y2 = point.Y;


            ShapeCanvas.Children.Add(lastAddedLine);
        }

        #endregion

        /// <summary>
        /// Like Reset, but leaves ProfilePoints untouched.
        /// </summary>
        private void ResetCanvas()
        {
            BowlEditor.ProfileComplete = false;

            ShapeCanvas.Children.Clear();
            firstLine = new Line()
            {
                Stroke = Brushes.Red,
                StrokeThickness = 1,
                X1 = 0,
                Y1 = 0,
                X2 = 0,
                Y2 = 0,

            };
            lastLine = new Line()
            {
                Stroke = Brushes.Red,
                StrokeThickness = 1,
                X1 = 0,
                Y1 = ShapeCanvas.Height,
                X2 = 0,
                Y2 = ShapeCanvas.Height

            };
            lastAddedLine = firstLine;

            ShapeCanvas.Children.Add(firstLine);
            ShapeCanvas.Children.Add(lastLine);
        }

        /// <summary>
        /// Drag state: captured is true from ShapeCanvas_MouseDown until left-button release; the
        /// _shape values hold the element's Canvas position and the _canvas values the last pointer
        /// position.
        /// </summary>
        bool captured = false;

        double x_shape = 0.0;
        double x_canvas = 0.0;

        double y_shape = 0.0;
        double y_canvas = 0.0;

        /// <summary>
        /// While captured, shifts source by how far the pointer moved since the last event, then
        /// stores the new pointer position; moving from x 100 to 105 adds 5 to Left.
        /// </summary>
        void ShapeCanvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (captured == true)
            {
                double mouseCanvasX = e.GetPosition(ShapeCanvas).X;
                double mouseCanvasY = e.GetPosition(ShapeCanvas).Y;

                x_shape = x_shape + (mouseCanvasX - x_canvas);
                Canvas.SetLeft(source, x_shape);
                x_canvas = mouseCanvasX;

                y_shape = y_shape + (mouseCanvasY - y_canvas);
                Canvas.SetTop(source, y_shape);
                y_canvas = mouseCanvasY;
            }
        }
        /// <summary>
        /// Element being dragged; ShapeCanvas_MouseDown sets it to ShapeCanvas.
        /// </summary>
        UIElement source = null;

        /// <summary>
        /// Captures the mouse to ShapeCanvas and records positions for dragging. On a completed
        /// profile, if the pointer is over a joint where two lines meet, mouse-move switches from
        /// the hover handler to the joint-moving one and a mouse-up handler is attached to end the
        /// drag.
        /// </summary>
        void ShapeCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            source = ShapeCanvas;
            Mouse.Capture(source);
            captured = true;

            x_shape = Canvas.GetLeft(source); // current left position for the shape            
            x_canvas = e.GetPosition(ShapeCanvas).X; // current mouse click Canvas x position

            y_shape = Canvas.GetTop(source); // current top position for the shape            
            y_canvas = e.GetPosition(ShapeCanvas).Y; // current mouse click Canvas y position

            if (BowlEditor.ProfileComplete)
            {
                Point mousePosition = e.MouseDevice.GetPosition(ShapeCanvas);
                if (MouseIsOverEndpoint(mousePosition, out selectedLine, out selectedLine2, out selectedEllipse, out movingStartEndPoint))
                {
                    ShapeCanvas.MouseMove -= ShapeCanvas_MouseMove_NotDown;
                    ShapeCanvas.MouseMove += ShapeCanvas_MouseMove_MovingEndPoint;
                    ShapeCanvas.MouseUp += ShapeCanvas_MouseUp_MovingEndPoint;



                    Point hitEndPoint;
                    if (movingStartEndPoint)
                    {
                        hitEndPoint = new Point(selectedLine.X2, selectedLine.Y2);
                    }
                    else
                    {
                        hitEndPoint = new Point(selectedLine.X1, selectedLine.Y1);
                    }

                    // Offset from pointer to line end, added back during the drag so the joint
                    // keeps its place relative to the pointer.
                    offsetX = hitEndPoint.X - mousePosition.X;
                    offsetY = hitEndPoint.Y - mousePosition.Y;
                    // Checks for the line starting at (0, 400); lastLine starts at (0,
                    // ShapeCanvas.Height), so this matches it when that height is 400.
                    if (selectedLine.X1 == 0 && selectedLine.Y1 == 400)
                    {
                        movingLastLineEnd = true;
                    }
                }
            }

        }
        /// <summary>
        /// Hit-test results shared by the hover and drag handlers: the two lines at the joint, the
        /// marker, which end of the second line was hit, and the grab offset.
        /// </summary>
        private Line selectedLine;
        private Line selectedLine2;
        private Ellipse selectedEllipse;
        private bool movingStartEndPoint;
        private double offsetX;
        private double offsetY;

        /// <summary>
        /// Returns true only when two line ends lie within 8 pixels of the pointer; hit_line is the
        /// earlier line in child order, hit_Line2 the later, and start_endpoint tells whether the
        /// second hit was a start (X1, Y1). At a middle joint one segment ends and the next starts,
        /// so it is true; at the last point lastLine and the final segment both end there, so it is
        /// false. A single nearby end sets hit_line but still returns false.
        /// </summary>
        private bool MouseIsOverEndpoint(Point mouse_pt, out Line hit_line, out Line hit_Line2, out Ellipse hit_ellipse, out bool start_endpoint)
        {
            hit_Line2 = null;
            hit_ellipse = null;
            hit_line = null;
            if (BowlEditor.ProfileComplete == true)
            {


                // Look for a hit the ellipse.
                foreach (object obj in ShapeCanvas.Children)
                {
                    if (obj is Ellipse)
                    {
                        Ellipse ellipse = obj as Ellipse;
                        hit_ellipse = ellipse;
                        // Canvas Left and Top give the ellipse's top-left corner, so half its size
                        // is added for its centre. If no ellipse is near, hit_ellipse is left as
                        // the last ellipse, or null when there are none.
                        Point center_pt = new Point(Canvas.GetLeft(ellipse) + ellipse.Width / 2, Canvas.GetTop(ellipse) + ellipse.Height / 2);
                        if (FindDistanceToPointSquared(mouse_pt, center_pt) < ObjectRadius * ObjectRadius) break;
                    }
                }


                // Look for lines' endpoints.
                foreach (object obj in ShapeCanvas.Children)
                {
                    if (obj is Line)
                    {
                        Line line = obj as Line;
                        Point end_pt = new Point(line.X1, line.Y1);
                        if (FindDistanceToPointSquared(mouse_pt, end_pt) < OverDistSquared)
                        {
                            start_endpoint = true;
                            if (hit_line == null)
                            {
                                hit_line = line;
                            }
                            else
                            {
                                hit_Line2 = line;
                                return true;
                            }

                        }
                        end_pt = new Point(line.X2, line.Y2);
                        if (FindDistanceToPointSquared(mouse_pt, end_pt) < OverDistSquared)
                        {
                            start_endpoint = false;
                            if (hit_line == null)
                            {
                                hit_line = line;
                            }
                            else
                            {
                                hit_Line2 = line;
                                return true;
                            }

                        }
                    }
                }
            }
            start_endpoint = false;
            return false;
        }
        /// <summary>
        /// Both thresholds are 8 pixels, compared with squared distances so no square root is
        /// needed.
        /// </summary>
        private const int ObjectRadius = 8; // Size put on endpoints
        private const int OverDistSquared = 8 * 8;

        /// <summary>
        /// Squared distance; (0, 0) to (3, 4) gives 25.
        /// </summary>
        private double FindDistanceToPointSquared(Point pt1, Point pt2)
        {
            double dx = pt1.X - pt2.X;
            double dy = pt1.Y - pt2.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Squared distance from pt to segment p1–p2, with the nearest segment point in closest. t
        /// projects pt onto the line as a fraction from p1 (0) to p2 (1), clamped to the ends; p1
        /// (0,0), p2 (10,0), pt (4,3) gives t 0.4, closest (4,0) and result 9.
        /// </summary>
        private double FindDistanceToSegmentSquared(Point pt, Point p1, Point p2, out Point closest)
        {
            // Precalculations
            double dx = p2.X - p1.X; //Line 2 X Loc - Line 1 X Location
            double dy = p2.Y - p1.Y;
            // A zero-length segment would divide by zero when computing t, so it is measured as a
            // point.
            if ((dx == 0) && (dy == 0))
            {
                // It's a point not a line segment.
                closest = p1;
                dx = pt.X - p1.X;
                dy = pt.Y - p1.Y;
                return dx * dx + dy * dy;
            }

            // Calculate the t that minimizes the distance.
            var t = ((((pt.X - p1.X) * dx) + (pt.Y - p1.Y) * dy)) / (dx * dx + dy * dy);

            

            // See if this represents one of the segment's
            // end points or a point in the middle.
            if (t < 0)
            {
                closest = new Point(p1.X, p1.Y);
                dx = pt.X - p1.X;
                dy = pt.Y - p1.Y;
            }
            else if (t > 1)
            {
                closest = new Point(p2.X, p2.Y);
                dx = pt.X - p2.X;
                dy = pt.Y - p2.Y;
            }
            else
            {
                closest = new Point(p1.X + t * dx, p1.Y + t * dy);
                dx = pt.X - closest.X;
                dy = pt.Y - closest.Y;
            }

            return dx * dx + dy * dy;
        }
        /// <summary>
        /// Moves the grabbed joint with the pointer: the first line's end, the second line's start
        /// and the marker centre follow it. For a joint flagged by movingLastLineEnd both lines'
        /// ends go to the raw pointer instead. Only the branch where the second hit was an end adds
        /// the grab offset.
        /// </summary>
        private void ShapeCanvas_MouseMove_MovingEndPoint(object sender, MouseEventArgs e)
        {
            if (BowlEditor.ProfileComplete)
            {
                var mousePosition = e.MouseDevice.GetPosition(ShapeCanvas);
                if (movingStartEndPoint)
                {
                    if (movingLastLineEnd)
                    {
                        selectedLine.X2 = mousePosition.X;
                        selectedLine.Y2 = mousePosition.Y;
                        selectedLine2.X2 = mousePosition.X;
                        selectedLine2.Y2 = mousePosition.Y;
                        selectedEllipse.SetValue(Canvas.LeftProperty, mousePosition.X - selectedEllipse.Width / 2);
                        selectedEllipse.SetValue(Canvas.TopProperty, mousePosition.Y - selectedEllipse.Height / 2);
                    }
                    else
                    {
                        selectedLine.X2 = mousePosition.X;
                        selectedLine.Y2 = mousePosition.Y;
                        selectedLine2.X1 = mousePosition.X;
                        selectedLine2.Y1 = mousePosition.Y;
                        selectedEllipse.SetValue(Canvas.LeftProperty, (mousePosition.X - selectedEllipse.Width / 2));
                        selectedEllipse.SetValue(Canvas.TopProperty, (mousePosition.Y - selectedEllipse.Height / 2));
                    }
                }
                else
                {
                    if (movingLastLineEnd)
                    {
                        selectedLine.X2 = mousePosition.X;
                        selectedLine.Y2 = mousePosition.Y;
                        selectedLine2.X2 = mousePosition.X;
                        selectedLine2.Y2 = mousePosition.Y;
                        selectedEllipse.SetValue(Canvas.LeftProperty, (mousePosition.X - selectedEllipse.Width / 2));
                        selectedEllipse.SetValue(Canvas.TopProperty, (mousePosition.Y - selectedEllipse.Height / 2));
                    }
                    else
                    {
                        selectedLine.X2 = mousePosition.X + offsetX;
                        selectedLine.Y2 = mousePosition.Y + offsetY;
                        selectedLine2.X1 = mousePosition.X + offsetX;
                        selectedLine2.Y1 = mousePosition.Y + offsetY;
                        selectedEllipse.SetValue(Canvas.LeftProperty, (mousePosition.X + offsetX - selectedEllipse.Width / 2));
                        selectedEllipse.SetValue(Canvas.TopProperty, (mousePosition.Y + offsetY - selectedEllipse.Height / 2));
                    }
                }
            }
        }
        /// <summary>
        /// Ends a joint drag: restores the hover handler and detaches the drag handlers, then on a
        /// completed profile rebuilds ProfilePoints from the markers, redraws the cutaway, and
        /// resets and re-saves the bowl view or creates it in tab 0.
        /// </summary>
        private void ShapeCanvas_MouseUp_MovingEndPoint(object sender, MouseEventArgs e)
        {
            ShapeCanvas.MouseMove += ShapeCanvas_MouseMove_NotDown;
            ShapeCanvas.MouseMove -= ShapeCanvas_MouseMove_MovingEndPoint;
            ShapeCanvas.MouseUp -= ShapeCanvas_MouseUp_MovingEndPoint;
            if (BowlEditor.ProfileComplete)
            {
                movingLastLineEnd = false;
                // ProfilePoints is rebuilt from every marker's centre as canvas fractions, in
                // child order, which is the order the points were added.
                BowlEditor.ProfilePoints.Clear();
                foreach (object obj in ShapeCanvas.Children)
                {
                    if (obj is Ellipse)
                    {
                        Ellipse ellipse = obj as Ellipse;
                        LatheSection latheSection = new LatheSection((Canvas.GetTop(ellipse) + ellipse.Height / 2) / ShapeCanvas.ActualHeight, (Canvas.GetLeft(ellipse) + ellipse.Width / 2) / ShapeCanvas.ActualWidth, false);
                        BowlEditor.ProfilePoints.Add(latheSection);
                    }
                }
                MainForm objParentWindow = (MainForm)Window.GetWindow(this);
                objParentWindow.ucCutawayView.DrawCutaway();
                if (objParentWindow.ucBowlView != null)
                {
                    objParentWindow.ucBowlView.Reset();
                    objParentWindow.ucBowlView.SaveProfileImage();

                }
                else
                {
                    objParentWindow.ucBowlView = new BowlView();
                    objParentWindow.AddControlToTab(objParentWindow.ucBowlView, (RadTabItem)objParentWindow.RadTabControlMain.Items[0]);
                }
            }
        }

        /// <summary>
        /// Hover handler for a completed profile: shows a hand cursor over a joint and an arrow
        /// elsewhere, writing Cursor only when it changes; it also refreshes the selected fields on
        /// each move.
        /// </summary>
        private void ShapeCanvas_MouseMove_NotDown(object sender, MouseEventArgs e)
        {
            if (BowlEditor.ProfileComplete == true)
            {
                Cursor cursor = Cursors.Arrow;
                var mousePosition = e.MouseDevice.GetPosition(ShapeCanvas);

                if (MouseIsOverEndpoint(mousePosition, out selectedLine, out selectedLine2, out selectedEllipse, out movingStartEndPoint))
                {
                    cursor = Cursors.Hand;

                }
                if (ShapeCanvas.Cursor != cursor) 
                {
                    ShapeCanvas.Cursor = cursor;
                }
            }
        }

        /// <summary>
        /// Releases the capture taken in ShapeCanvas_MouseDown, stopping ShapeCanvas_MouseMove's
        /// drag.
        /// </summary>
        void ShapeCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            captured = false;
        }
        #endregion

    }
}
