/*
 * Shows a form image, runs recognition through the TemplateProcessor using a threshold from a
 * slider, and overlays the recognized bubbles as a CorrectionRectangle on a canvas, with four
 * corner thumbs around their bounding box. Clicking a drawn bubble flips its filled state in the
 * current RecognitionResult. Dragging a thumb rescales every Square in place, and releasing it
 * rebuilds bubbles from the squares and has the processor recalculate them. Changing the threshold
 * rebuilds a result from the stored bubbles and recalculates. The fields _result, _bubbles,
 * _squares and _boundingBox carry state between these paths, so Initialize, LoadAndDisplayImage
 * and RecognizeImage run first, and ExportResults then writes the current result as CSV.
 */
namespace Aspose.OMR.CorrectionUI
{
    using Aspose.OMR.Api;
    using Aspose.OMR.Model;
    using Aspose.OMR.Model.Elementary;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using Point = Aspose.OMR.Model.Elementary.Point;

    /// <summary>
    ///     Interaction logic for CorrectionControl.xaml
    /// </summary>      
    public partial class CorrectionControl : UserControl
    {
        /// <summary>
        /// Overlay that draws the squares. It is replaced on every redraw, and a non-null value
        /// means the canvas currently holds an overlay.
        /// </summary>
        private CorrectionRectangle _myThumbControl;
        /// <summary>
        /// Corner handles. getControlPositions reads their Canvas positions before and after each
        /// drag step.
        /// </summary>
        private Thumb _topLeftThumb;
        private Thumb _bottomLeftThumb;
        private Thumb _bottomRigthThumb;
        private Thumb _topRigthThumb;
        private TemplateProcessor _templateProcessor;
        /// <summary>
        /// Pixel size of the loaded image. It sizes MainImage and is the divisor for the
        /// fit-to-width and fit-to-height zoom.
        /// </summary>
        private int _originalWidth;
        private int _originalHeight;
        /// <summary>
        /// Squares currently drawn. Thumb drags change their corners in place, and click handling
        /// finds the one whose geometry was hit.
        /// </summary>
        private List<Square> _squares;
        /// <summary>
        /// Bubbles from the latest recognition or recalculation. It is null until RecognizeImage
        /// runs, and setSliderValue only recalculates when it is non-null.
        /// </summary>
        private Bubble[] _bubbles;
        /// <summary>
        /// Bounding box of all bubbles. Recalculate reuses it so the thumbs stay where recognition
        /// or the last drag placed them.
        /// </summary>
        private Rect _boundingBox;
        private string _imagePath;
        /// <summary>
        /// Latest result, edited by clicks and replaced by each recalculation. ExportResults writes
        /// nothing while it is null.
        /// </summary>
        private RecognitionResult _result;

        /// <summary>
        /// The processor given here serves both recognition and recalculation; Initialize must
        /// still be called before use.
        /// </summary>
        internal CorrectionControl(TemplateProcessor templateProcessor)
        {
            this.InitializeComponent();
            _templateProcessor = templateProcessor;
        }

        /// <summary>
        /// Starting threshold, inside the 1 to 100 range that setSliderValue accepts.
        /// </summary>
        private static readonly int INIT_SLIDER_VALUE = 45;

        // standard get/set

        private TemplateProcessor getTemplateProcessor() { return _templateProcessor; }
        private void setTemplateProcessor(TemplateProcessor templateProcessor) { _templateProcessor = templateProcessor; }
        /// <summary>
        /// The slider value is rounded to an int, so 44.6 becomes 45.
        /// </summary>
        private int getSliderValue() { return (int)Math.Round(SliderValueChanger.Value); }
        private void setSliderValue(int val) {
            // Out-of-range values are ignored, so pressing minus at 1 or plus at 100 changes
            // nothing.
            if (val > 100 || val < 1)
                return;
            SliderValueDisplay.Text = val.ToString();
            // Setting Value raises ValueChanger, which calls back here only when the rounded value
            // differs from the label, so the event does not loop.
            SliderValueChanger.Value = val;
            // Recalculation needs bubbles from an earlier recognition; before that, only the label
            // and slider are updated.
            if(getBubbles() != null)
                Recalculate();
        }

        private double getScaleFactor() { return ImageScaleTransform.ScaleX; }
        /// <summary>
        /// Both axes get the same factor so the aspect ratio is kept. The zoom slider and label
        /// follow it, e.g. 1.25 shows "125 %". Setting ScaleSlider raises ScaleValueChanged, which
        /// ignores the change because it is within its 0.001 tolerance.
        /// </summary>
        private void setScaleFactor(double factor)
        {
            ImageScaleTransform.ScaleX = factor;
            ImageScaleTransform.ScaleY = factor;
            ScaleSlider.Value = factor;
            ZoomLevelText.Text = (Math.Round(getScaleFactor() * 100)).ToString() + " %";
        }

        private int getOriginalWidth() { return _originalWidth; }
        private void setOriginalWidth(int width) { _originalWidth = width; }
        private int getOriginalHeight() { return _originalHeight; }
        private void setOriginalHeight(int height) { _originalHeight = height; }
        private List<Square> getSquares() { return _squares; }
        private void setSquares(List<Square> squares) { _squares = squares; }

        private Bubble[] getBubbles() { return _bubbles; }
        private void setBubbles(Bubble[] bubbles) { _bubbles = bubbles; }
        private Rect getBoundingBox() { return _boundingBox; }
        private void setBoundingBox(Rect boundingBox) { _boundingBox = boundingBox; }
        private string getImagePath() { return _imagePath; }
        private void setImagePath(string path) { _imagePath = path; }

        // Public methods 

        /// <summary>
        /// Must be called before other methods. Reset application's state 
        /// </summary>
        public void Initialize()
        {
            // Resets zoom to 100% and the threshold to its starting value. If bubbles already
            // exist, the threshold change also recalculates them.
            setScaleFactor(1);
            setSliderValue(INIT_SLIDER_VALUE);
            if (System.Diagnostics.Debugger.IsAttached)
            {
                DebugIndicator.Text = "Debug mode";
            }
            else
            {
                DebugIndicator.Text = "Not in debug mode";
            }
        }

        /// <summary>
        /// Load image from the given path as a current image to process.
        /// </summary>
        /// <param name="imagePath">Path to image</param>
        public void LoadAndDisplayImage(string imagePath)
        {
            // Checking first makes a missing path throw FileNotFoundException. The path is stored
            // only after the image has loaded.
            if (!File.Exists(imagePath))
                throw new FileNotFoundException("File not found", imagePath);

            LoadAndDisplayImageHelper(imagePath);
            setImagePath(imagePath);
        }

        /// <summary>
        /// Use loaded image to recognize bubbles/choices in given template file.
        /// </summary>
        public void RecognizeImage() {
            // Does nothing until an image has been loaded.
            if (string.IsNullOrEmpty(getImagePath()))
                return;
            RecognizeImageHelper();
        }

        /// <summary>
        /// Exports csv recognition results to a given path
        /// </summary>
        /// <param name="exportPath">Path where csv file with results will be saved.</param>
        public void ExportResults(string exportPath)
        {
            // Nothing is written until recognition has produced a result.
            if (_result == null)
                return;
            string output = _result.GetCsv();
            // WriteAllText replaces any existing file at exportPath.
            File.WriteAllText(exportPath, output);
            // Reached only if writing the CSV did not throw.
            LicenseKnower.GetInstance().getLimits(1);
        }

        // helper methods

        private void LoadAndDisplayImageHelper(String imagePath) {

            // load from file 
            BitmapImage image = new BitmapImage(new Uri("file:///" + imagePath)); // For images stored localy
            setOriginalWidth(image.PixelWidth);
            setOriginalHeight(image.PixelHeight);

            // display
            MainImage.Source = image;
            MainImage.Width = getOriginalWidth();
            MainImage.Height = getOriginalHeight();
            // After sizing, the zoom is fitted to the container's width.
            ResetZoomButtonClick(null, null);

            // clear
            if (_myThumbControl != null)
            {
                // Clearing drops the overlay and thumbs of the previous image. Bubbles and result
                // are reset so a threshold change cannot recalculate old bubbles and an export
                // cannot write old results.
                CanvasContainer.Children.Remove(_myThumbControl);
                CanvasContainer.Children.Clear();
                setBubbles(null); 
                _result = null;
            }
        }

        private void RecognizeImageHelper()
        {
            // The result is stored before bubbles are taken from it, so ExportResults sees it even
            // before drawing finishes.
            _result = getTemplateProcessor().Recognize(getImagePath(), getSliderValue());
            Bubble[] bubbles = CorrectionControlExtensions.GetBubbles(_result);
            // find bounding box of all bubbles
            setBubbles(bubbles);
            // The bounding box covers every bubble's box and decides where the four thumbs are
            // placed.
            BoundingBox[] boxes = bubbles.Select(a => a.BoundingBox).ToArray();
            Rect boundingBox = CorrectionControlExtensions.CreateBoundingBoxFromBubbles(boxes);
            // create rectangles for bubbles
            List<Square> squares = CorrectionControlExtensions.CreateSquaresFromBubbles(bubbles);
            // set state
            setBoundingBox(boundingBox);
            //draw rectangles
            DrawCorrectionRectangle(squares, boundingBox);
        }

        /// <summary>
        /// Draws an X for each point: green-yellow for points from
        /// GetTransformedExpectedAnchorPoints, red for the expected points. Coordinates are doubled
        /// and each arm spans 50 units either side, so a point (10, 20) is centred at (20, 40) with
        /// lines from (-30, -10) to (70, 90) and from (-30, 90) to (70, -10).
        /// </summary>
        private void drawLinesForPoints(Point[] detected, Point[] expected, double[] tfactors)
        {
            Point[] points = TransformProcessor.GetTransformedExpectedAnchorPoints(detected, tfactors);
            int lineThickness = 3;
            for (int i = 0; i < points.Length; i++)
            {

                double x1 = points[i].X * 2;
                double y1 = points[i].Y * 2;

                Line myLine = new Line();
                myLine.Stroke = Brushes.GreenYellow;
                myLine.X1 = x1 - 50;
                myLine.Y1 = y1 - 50;
                myLine.X2 = x1 + 50;
                myLine.Y2 = y1 + 50;
                myLine.StrokeThickness = lineThickness;

                CanvasContainer.Children.Add(myLine);
                Line secondLine = new Line();
                secondLine.Stroke = Brushes.GreenYellow;
                secondLine.X1 = x1 - 50;
                secondLine.Y1 = y1 + 50;
                secondLine.X2 = x1 + 50;
                secondLine.Y2 = y1 - 50;
                secondLine.StrokeThickness = lineThickness;

                CanvasContainer.Children.Add(secondLine);

            }
            for (int i = 0; i < expected.Length; i++)
            {
                double x1 = expected[i].X * 2;
                double y1 = expected[i].Y * 2;

                Line myLine = new Line();
                myLine.Stroke = Brushes.Red;
                myLine.X1 = x1 - 50;
                myLine.X2 = x1 + 50;
                myLine.Y1 = y1 - 50;
                myLine.Y2 = y1 + 50;
                myLine.StrokeThickness = lineThickness;

                CanvasContainer.Children.Add(myLine);
                myLine = new Line();
                myLine.Stroke = Brushes.Red;
                myLine.X1 = x1 - 50;
                myLine.Y1 = y1 + 50;
                myLine.X2 = x1 + 50;
                myLine.Y2 = y1 - 50;
                myLine.StrokeThickness = lineThickness;

                CanvasContainer.Children.Add(myLine);
            }
        }

        /// <summary>
        /// Turns the edited squares back into bubbles, builds a new result, lets the processor
        /// recalculate it at the current threshold, then redraws from the positions it returns.
        /// </summary>
        private void DrawLinesForSquares(List<Square> squares)
        {
            //Recreate new recognition result
            Bubble[] bubbles = new Bubble[squares.Count];
            for (int i = 0; i < squares.Count; i++)
            {
                Square rectArea = squares[i];
                // Get corners of the rectangle 
                Point[] points = rectArea.getCorners();
                // Corners are passed to BoundingBox in the same index order that getCorners
                // returns them.
                BoundingBox currentBoundingBox = new BoundingBox(new Point(points[0].X, points[0].Y),
                   new Point(points[1].X, points[1].Y),
                   new Point(points[2].X, points[2].Y),
                   new Point(points[3].X, points[3].Y));

                // Create bubble from them
                bubbles[i] = new Bubble($"{currentBoundingBox.TopLeft.X}, {currentBoundingBox.TopLeft.Y}, {rectArea.getState()}",
                                        currentBoundingBox,
                                       rectArea.getQuestionName(),
                                       rectArea.getState());
                // Grid bubbles also carry their choice box index, which ChangeBubbleState needs to
                // tell bubbles with equal values in different rows apart.
                if (rectArea.IsGridBubble())
                {
                    bubbles[i].ChoiceBoxIndex = rectArea.getChoiceBoxIndex();
                    bubbles[i].GridBubble = rectArea.IsGridBubble();
                }
            }
            RecognitionResult result = CorrectionControlExtensions.CreateResult(bubbles);
            // Recalculate bubble positions using template processor 
            getTemplateProcessor().Recalculate(result, getSliderValue());
            // Get updated bubble positions
            bubbles = CorrectionControlExtensions.GetBubbles(result);
            // The recalculated result replaces the old one, so an export after a drag reflects the
            // moved positions.
            _result = result;

            // find bounding box for bubbles
            BoundingBox[] boundingBoxes = bubbles.Select(a => a.BoundingBox).ToArray();
            Rect boundingBox = CorrectionControlExtensions.CreateBoundingBoxFromBubbles(boundingBoxes);
            // create squares from choice bubbles
            List<Square> newSquares = CorrectionControlExtensions.CreateSquaresFromBubbles(bubbles);

            // set state
            setBoundingBox(boundingBox);
            // The bounding box and bubbles are taken from the recalculated result, so the new
            // thumbs surround the recalculated bubbles.
            setBubbles(bubbles);

            // draw squares
            DrawCorrectionRectangle(newSquares, boundingBox);
        }

        /// <summary>
        /// Rebuilds a result from the stored bubbles rather than from the image, recalculates it
        /// with the current threshold, and redraws with the stored bounding box, so the thumbs do
        /// not move.
        /// </summary>
        private void Recalculate()
        {
            _result = CorrectionControlExtensions.CreateResult(getBubbles());
            // Recalculate bubble states with the current threshold
            getTemplateProcessor().Recalculate(_result, getSliderValue());
            setBubbles(CorrectionControlExtensions.GetBubbles(_result));
            List<Square> squares = CorrectionControlExtensions.CreateSquaresFromBubbles(getBubbles());
            DrawCorrectionRectangle(squares, getBoundingBox());
        }

        private void DrawCorrectionRectangle(List<Square> squares, Rect boundingBox)
        {
            // The canvas is matched to the image's laid-out size before the overlay is built with
            // those same dimensions.
            CanvasContainer.Width = MainImage.ActualWidth;
            CanvasContainer.Height = MainImage.ActualHeight;
            setSquares(squares);
            if (_myThumbControl != null)
            {
                // The whole canvas is cleared, including the old thumbs, so each redraw leaves one
                // overlay and one set of four thumbs.
                CanvasContainer.Children.Remove(_myThumbControl);
                CanvasContainer.Children.Clear();
            }

            _myThumbControl = new CorrectionRectangle(getSquares().ToArray(), MainImage.ActualWidth, MainImage.ActualHeight);
            CanvasContainer.Children.Add(_myThumbControl);
            CreateThumbControls(boundingBox);
        }


        // event methods

        private void MainImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // gets position from element clicked on 
            System.Windows.Point mousePos = e.GetPosition((UIElement)sender);
            // Hit-tests myGrid at the click position taken relative to the sender. Only a hit on
            // the overlay is handled.
            HitTestResult result = VisualTreeHelper.HitTest(myGrid, mousePos);
            if (result != null)
            {
                if (result.VisualHit is CorrectionRectangle myThumbControl)
                {
                    CorrectionRectangle control = myThumbControl;
                    // The overlay's drawing group is searched for the geometry under the click.
                    var rect = VisualTreeHelper.GetDrawing(control);
                    MarkCorretTickMark(rect, mousePos);
                }
            }
        }

        /// <summary>
        /// Walks nested drawing groups recursively. Every geometry whose fill contains the point is
        /// toggled: the matching square's state flips, the result is updated, and the pen switches
        /// between lime green and black.
        /// </summary>
        private void MarkCorretTickMark(DrawingGroup drawings, System.Windows.Point point)
        {
            DrawingCollection children = drawings.Children;
            foreach (Drawing d in children)
            {
                if (d.GetType() == typeof(DrawingGroup))
                {
                    MarkCorretTickMark((DrawingGroup)d, point);
                }
                else if (d.GetType() == typeof(GeometryDrawing))
                {
                    if (((GeometryDrawing)d).Geometry.FillContains(point))
                    {
                        GeometryDrawing gDrawing = ((GeometryDrawing)d);
                        // Squares are matched by geometry equality, which ties each drawn shape
                        // back to its Square.
                        Square rectArea = getSquares().First(a => a._geometry.Equals(gDrawing.Geometry));
                        rectArea._state = !rectArea._state;
                        ChangeBubbleState(rectArea);
                        // If color is lime green
                        Color currentColor = (Color)((GeometryDrawing)d).Pen.Brush.GetValue(SolidColorBrush.ColorProperty);
                        if (currentColor == Colors.LimeGreen)
                            ((GeometryDrawing)d).Pen = new Pen(Brushes.Black, 7);
                        else
                            ((GeometryDrawing)d).Pen = new Pen(Brushes.LimeGreen, 7);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first result element with the square's question name. For a checkbox, the
        /// bubble whose Value equals the square's state gets the new filled flag. For grid bubbles,
        /// rows are searched in order for a bubble matching both value and choice box index, and
        /// only the first match is changed.
        /// </summary>
        private void ChangeBubbleState(Square rectArea)
        {
            // Check for checkbox
            var bubble1 = _result.OmrElements.First(x => x.QuestionName == rectArea.getQuestionName()) as OmrCheckbox;
            if (bubble1 != null)
            {
                Bubble bubble = bubble1.GetBubbles().First(x => x.Value == rectArea.getState());
                bubble.IsFilled = rectArea._state;
                return;
            }

            // Check for grid bubbles 
            var bubble2 = _result.OmrElements.First(x => x.QuestionName == rectArea.getQuestionName()) as GridBubbles;
            // Elements that are neither checkboxes nor grid bubbles are left unchanged.
            if (bubble2 == null) return;
            for (int i = 0; i < bubble2.GetBubbles().Count; i++)
            {
                Bubble bubble = (bubble2.GetBubbles()[i].GetBubbles().FirstOrDefault(a => a.Value == rectArea.getState() && a.ChoiceBoxIndex == rectArea.getChoiceBoxIndex()));
                if (bubble != null)
                {
                    bubble.IsFilled = rectArea._state;
                    return;
                }
            }
        }

        private void DebugButtonClick(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the canvas's layout space, so the image does not shift when the overlay
            // is toggled.
            if (CanvasContainer.Visibility == Visibility.Visible)
                CanvasContainer.Visibility = Visibility.Hidden;
            else
                CanvasContainer.Visibility = Visibility.Visible;
        }


        private void ButtonClickMinus(object sender, RoutedEventArgs e)
        {
            // Steps by one; setSliderValue's range check stops it at 1 and 100.
            setSliderValue(getSliderValue() - 1);
        }

        private void ButtonClickPlus(object sender, RoutedEventArgs e)
        {
            setSliderValue(getSliderValue() + 1);
        }

        /// <summary>
        /// When the value of threshold slider is changed run recalculate method 
        /// </summary>
        private void ValueChanger(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Changes that round to the value already shown in the label are ignored, which stops
            // setSliderValue from re-entering when it sets the slider itself.
            if (SliderValueDisplay.Text != ((int)Math.Round(e.NewValue)).ToString())
                setSliderValue((int)Math.Round(e.NewValue));
        }

        /// <summary>
        /// Create control borders.
        /// </summary>
         
        private void CreateThumbControls(Rect boundingBox)
        {
            // Each thumb is placed just outside its corner. The top-left thumb moves up and left
            // by THUMB_SIZE, the bottom-left only left, the top-right only up, and the
            // bottom-right sits on the corner itself.
            double thumbSize = CorrectionUIConstants.THUMB_SIZE;
            // Create default thumbs
            _topLeftThumb = CreateThumbhandle(boundingBox.TopLeft.Y - thumbSize, boundingBox.TopLeft.X - thumbSize);
            _bottomLeftThumb = CreateThumbhandle(boundingBox.BottomLeft.Y, boundingBox.BottomLeft.X - thumbSize);
            _bottomRigthThumb = CreateThumbhandle(boundingBox.BottomRight.Y, boundingBox.BottomRight.X);
            _topRigthThumb = CreateThumbhandle(boundingBox.TopRight.Y - thumbSize, boundingBox.TopRight.X);
            // Add to Canvas
            CanvasContainer.Children.Add(_topLeftThumb);
            CanvasContainer.Children.Add(_bottomLeftThumb);
            CanvasContainer.Children.Add(_bottomRigthThumb);
            CanvasContainer.Children.Add(_topRigthThumb);
        }


        private Thumb CreateThumbhandle(double top, double left)
        {
            // Create color brush
            SolidColorBrush circleColor = new SolidColorBrush(CorrectionUIConstants.BORDER_COLOR);
            // Freezing makes the brush read-only, so it can be shared by the thumbs it is given
            // to.
            circleColor.Freeze();

            // Create thumb
            Thumb thumb = new Thumb();
            thumb.Width = thumb.Height = CorrectionUIConstants.THUMB_SIZE;
            thumb.Background = circleColor;

            // Old positions must be read before the thumb moves so that GetScaleFactors compares
            // before and after. The squares are changed in place, and the overlay is only rebuilt
            // on DragCompleted.
            thumb.DragDelta += (object sender, DragDeltaEventArgs e) =>
            {
                Thumb movedThumb = sender as Thumb;
                // Store old control positions
                Point[] oldPositions = getControlPositions();

                // Move control borders
                Canvas.SetLeft(movedThumb, Canvas.GetLeft(movedThumb) + e.HorizontalChange);
                Canvas.SetTop(movedThumb, Canvas.GetTop(movedThumb) + e.VerticalChange);
                // Handle new control thumb positions
                Point[] newPositions = getControlPositions();

                // Calculate scale factors to recreate bubbles
                double[] scaleFactors = TransformProcessor.GetScaleFactors(oldPositions, newPositions);
                // Recalculate squares
                for (int i = 0; i < getSquares().Count; i++)
                {
                    // setCorners receives a factor for each drag step, so a single drag applies
                    // many small changes in sequence.
                    getSquares()[i].setCorners(scaleFactors);
                }
            };
            // Releasing the thumb recalculates the result and redraws the overlay and thumbs.
            thumb.DragCompleted += _thumbdragComplete;

            Canvas.SetTop(thumb, top);
            Canvas.SetLeft(thumb, left);
            return thumb;
        }


        /// <summary>
        /// Event that runs when you release the left dauw
        /// </summary>
        private void _thumbdragComplete(object sender, DragCompletedEventArgs e)
        {
            // Recalculate all squares
            DrawLinesForSquares(getSquares());
        }

        /// <summary>
        /// Gets current control squares control positions
        /// </summary>
        /// <returns></returns>
        private Point[] getControlPositions()
        {
            // Get coordinates from control
            Point thumbTopLeft = new Point(Canvas.GetLeft(_topLeftThumb), Canvas.GetTop(_topLeftThumb));
            Point thumbTopRigth = new Point(Canvas.GetLeft(_topRigthThumb), Canvas.GetTop(_topRigthThumb));
            Point thumbBottomLeft = new Point(Canvas.GetLeft(_bottomLeftThumb), Canvas.GetTop(_bottomLeftThumb));
            // The order is top-left, bottom-left, bottom-right, top-right. Both calls in the drag
            // handler use it, so old and new points line up by index.
            Point ThumbBottomRigth = new Point(Canvas.GetLeft(_bottomRigthThumb), Canvas.GetTop(_bottomRigthThumb));
            // Return array
            return new Point[] { thumbTopLeft, thumbBottomLeft, ThumbBottomRigth, thumbTopRigth };
        }


        /// <summary>
        /// event for mouse weel in
        /// </summary>
        private void MainImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel zooms only while a Ctrl key is held; scrolling up zooms in, anything else
            // zooms out.
            if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                return;

            if (e.Delta > 0)
            {
                ZoomPlusButtonClick(null, null);
                return;
            }
            ZoomMinButtonClick(null, null);
        }

        /// <summary>
        /// Zoom plus event
        /// </summary>
        private void ZoomPlusButtonClick(object sender, RoutedEventArgs e)
        {
            // Steps up by 0.1, capped at 4, so 3.95 becomes 4.
            setScaleFactor(Math.Min(getScaleFactor() + 0.1,
                                    4));
        }

        /// <summary>
        /// Zoom Min event
        /// </summary>
        private void ZoomMinButtonClick(object sender, RoutedEventArgs e)
        {
            // Steps down by 0.1 with a floor of 0.1, so 0.15 becomes 0.1.
            setScaleFactor(Math.Max(getScaleFactor() - 0.1,
                                    0.1));
        }

        /// <summary>
        /// Reset event of zoom 
        /// </summary>
        private void ResetZoomButtonClick(object sender, RoutedEventArgs e) {
            Size size = LayoutImageContainter.RenderSize;
            // Fits the width with a 40-unit margin: a container 1240 wide and an image 2400 pixels
            // wide give (1240 - 40) / 2400 = 0.5.
            setScaleFactor((size.Width - 40) / getOriginalWidth());
        }

        /// <summary>
        /// Reset event of zoom 
        /// </summary>
        private void ResetZoomHeightButtonClick(object sender, RoutedEventArgs e)
        {
            Size size = LayoutImageContainter.RenderSize;
            // Same fit as the width reset but on the height, e.g. a container 840 high and an
            // image 1600 pixels high give 0.5.
            setScaleFactor((size.Height - 40) / getOriginalHeight());
        }

        /// <summary>
        /// Reset zoom event
        /// </summary>
        private void ResetZoomClick(object sender, RoutedEventArgs e)
        {
            // Returns to 100%, one image pixel per unit.
            setScaleFactor(1);
        }

        /// <summary>
        /// Zoom changer event
        /// </summary>
        private void ScaleValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The tolerance ignores the echo when setScaleFactor sets the slider, so only user
            // drags apply a new scale.
            if (Math.Abs(getScaleFactor() - e.NewValue) > 0.001)
                setScaleFactor(e.NewValue);
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
