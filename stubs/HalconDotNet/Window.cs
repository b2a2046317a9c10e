// Stand-in for MVTec HALCON's HalconDotNet window control (HSmartWindowControl, HWindow), written from the callers:
// a WinForms control that keeps what was displayed (image, regions, contours) in image coordinates and paints the
// visible image part with GDI+; the Draw* operators block until the user drags the shape out with the left button
// (a right click cancels them and returns zeros).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cv = OpenCvSharp;

namespace HalconDotNet
{
    /// <summary>
    /// A WinForms control keeps a list of displayed items and hands painting and mouse input to its
    /// HWindow. The control's Render pass redraws that list, mapping the current image part onto
    /// the client area. Images and regions are converted once into a GDI+ bitmap or outline path
    /// and cached by their source object, so showing the same object again reuses the result.
    /// DispObj and ClearWindow marshal onto the control's thread. A Draw* call pumps messages on
    /// the calling thread until the forwarded mouse events mark the drag done.
    /// </summary>
    public class HSmartWindowControl : UserControl
    {
        public HWindow HalconWindow { get; }

        public HSmartWindowControl()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
            HalconWindow = new HWindow(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            HalconWindow.Render(e.Graphics);
            base.OnPaint(e);
        }

        // While a Draw* operator runs, the mouse belongs to it and the control raises no mouse events.
        protected override void OnMouseDown(MouseEventArgs e) { if (!HalconWindow.DragMouse(e, 0)) base.OnMouseDown(e); }
        protected override void OnMouseMove(MouseEventArgs e) { if (!HalconWindow.DragMouse(e, 1)) base.OnMouseMove(e); }
        protected override void OnMouseUp(MouseEventArgs e) { if (!HalconWindow.DragMouse(e, 2)) base.OnMouseUp(e); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); Invalidate(); }
    }

    public class HWindow : IDisposable
    {
        static readonly Color[] Palette = Array.ConvertAll(new[] { "red", "green", "blue", "cyan", "magenta", "yellow",
            "coral", "slate blue", "spring green", "orange red", "orange", "pink" }, ParseColor);
        static readonly ConditionalWeakTable<object, object> Geometry = new ConditionalWeakTable<object, object>();

        /// <summary>One displayed item: a bitmap, a region outline path or a contour polyline (image coordinates).</summary>
        sealed class Shown { public Bitmap Image; public GraphicsPath Path; public PointF[] Line; public Color Color; public float Width; public bool Fill; }
        sealed class Drag { public int Kind; public bool Down, Done; public double R0, C0, R1, C1; }

        readonly Control ctrl;
        readonly List<Shown> shown = new List<Shown>();
        Color color = Color.Lime;
        int colored;
        float lineWidth = 1;
        bool fill = true;
        double pr1, pc1, pr2 = 511, pc2 = 511;
        Drag drag;

        internal HWindow(Control control) { ctrl = control; }
        /// <summary>
        /// Unlike HALCON, where disposing the window closes it, this stub only empties the
        /// displayed list.
        /// </summary>
        public void Dispose() { shown.Clear(); }

        public void SetColor(string color) { this.color = ParseColor(color); colored = 0; }
        public void SetColored(int numberOfColors) { colored = numberOfColors; }
        public void SetLineWidth(double width) { lineWidth = (float)width; }
        public void SetDraw(string mode) { fill = mode == "fill"; }
        public void SetPart(double row1, double column1, double row2, double column2) { pr1 = row1; pc1 = column1; pr2 = row2; pc2 = column2; Refresh(); }
        public void GetPart(out double row1, out double column1, out double row2, out double column2) { row1 = pr1; column1 = pc1; row2 = pr2; column2 = pc2; }
        public void ClearWindow() => OnUi(() => { shown.Clear(); Refresh(); });

        /// <summary>Shows each object of the tuple: an image covers everything shown before it. Callable from any thread.</summary>
        public void DispObj(HObject objectVal)
        {
            var items = objectVal?.Items?.ToList();
            if (items != null) OnUi(() => Show(items));
        }

        /// <summary>The shown list and its GDI+ objects belong to the control's thread.</summary>
        void OnUi(Action action)
        {
            if (ctrl.InvokeRequired && ctrl.IsHandleCreated) ctrl.BeginInvoke(action); else action();
        }

        void Show(List<object> items)
        {
            int i = 0;
            foreach (var item in items)
            {
                var c = colored > 0 ? Palette[i++ % Math.Min(colored, Palette.Length)] : color;
                if (item is ImageItem img) { shown.Clear(); shown.Add(new Shown { Image = (Bitmap)Geometry.GetValue(img, o => ToBitmap((ImageItem)o)) }); }
                else if (item is RegionItem reg) shown.Add(new Shown { Path = (GraphicsPath)Geometry.GetValue(reg, o => ToPath((RegionItem)o)), Color = c, Width = lineWidth, Fill = fill });
                else if (item is XldItem x) shown.Add(new Shown { Line = Enumerable.Range(0, x.Rows.Length).Select(k => new PointF((float)x.Cols[k], (float)x.Rows[k])).ToArray(), Color = c, Width = lineWidth });
            }
            Refresh();
        }

        public void ConvertCoordinatesWindowToImage(double rowWindow, double columnWindow, out double rowImage, out double columnImage)
        {
            Scale(out double sx, out double sy);
            rowImage = rowWindow / sy + pr1 - 0.5;
            columnImage = columnWindow / sx + pc1 - 0.5;
        }

        public void ConvertCoordinatesImageToWindow(double rowImage, double columnImage, out double rowWindow, out double columnWindow)
        {
            Scale(out double sx, out double sy);
            rowWindow = (rowImage - pr1 + 0.5) * sy;
            columnWindow = (columnImage - pc1 + 0.5) * sx;
        }

        // Interactive drawing: the press point and the release point define the shape.
        public void DrawRectangle1(out double row1, out double column1, out double row2, out double column2)
        {
            var d = Run(0);
            row1 = Math.Min(d.R0, d.R1); column1 = Math.Min(d.C0, d.C1); row2 = Math.Max(d.R0, d.R1); column2 = Math.Max(d.C0, d.C1);
        }

        /// <summary>Centre at the press point; the drag gives the direction (phi) and length1; length2 is half of length1.</summary>
        public void DrawRectangle2(out double row, out double column, out double phi, out double length1, out double length2)
        {
            var d = Run(1);
            // In HALCON the user adjusts length1 and length2 separately; this stub always derives
            // length2 from length1.
            row = d.R0; column = d.C0; phi = Phi(d); length1 = Dist(d); length2 = length1 / 2;
        }

        public void DrawCircle(out double row, out double column, out double radius)
        {
            var d = Run(2);
            row = d.R0; column = d.C0; radius = Dist(d);
        }

        /// <summary>Centre at the press point; the drag gives phi and radius1; radius2 is half of radius1.</summary>
        public void DrawEllipse(out double row, out double column, out double phi, out double radius1, out double radius2)
        {
            var d = Run(3);
            // In HALCON radius2 is adjusted on its own; this stub always derives it from radius1.
            row = d.R0; column = d.C0; phi = Phi(d); radius1 = Dist(d); radius2 = radius1 / 2;
        }

        public void DrawLine(out double row1, out double column1, out double row2, out double column2)
        {
            var d = Run(4);
            row1 = d.R0; column1 = d.C0; row2 = d.R1; column2 = d.C1;
        }

        static double Dist(Drag d) => Math.Sqrt((d.R1 - d.R0) * (d.R1 - d.R0) + (d.C1 - d.C0) * (d.C1 - d.C0));
        static double Phi(Drag d) => Math.Atan2(-(d.R1 - d.R0), d.C1 - d.C0);

        Drag Run(int kind)
        {
            if (drag != null) throw new InvalidOperationException("stand-in HWindow: a drawing is already running");
            drag = new Drag { Kind = kind };
            try
            {
                while (!drag.Done)
                {
                    if (ctrl.IsDisposed) throw new InvalidOperationException("stand-in HWindow: window closed while drawing");
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                return drag;
            }
            finally { drag = null; Refresh(); }
        }

        /// <summary>Feeds a mouse event (0 down, 1 move, 2 up) to a running Draw*; false when none runs.</summary>
        internal bool DragMouse(MouseEventArgs e, int what)
        {
            var d = drag;
            if (d == null || d.Done) return false;
            ConvertCoordinatesWindowToImage(e.Y, e.X, out double r, out double c);
            // In HALCON the right button finishes the drawing and returns the shape that was
            // drawn; this stub discards the shape and returns zeros.
            if (what == 0 && e.Button == MouseButtons.Right) { d.R0 = d.C0 = d.R1 = d.C1 = 0; d.Done = true; }
            else if (what == 0 && e.Button == MouseButtons.Left) { d.Down = true; d.R0 = d.R1 = r; d.C0 = d.C1 = c; }
            else if (d.Down) { d.R1 = r; d.C1 = c; d.Done = what == 2; }
            Refresh();
            return true;
        }

        void Refresh() { if (!ctrl.IsDisposed) ctrl.Invalidate(); }

        void Scale(out double sx, out double sy)
        {
            sx = Math.Max(ctrl.ClientSize.Width, 1) / (pc2 - pc1 + 1);
            sy = Math.Max(ctrl.ClientSize.Height, 1) / (pr2 - pr1 + 1);
        }

        internal void Render(Graphics g)
        {
            g.Clear(ctrl.BackColor);
            Scale(out double sx, out double sy);
            // image coordinates (row, col) -> window: x = (col - pc1 + 0.5) * sx, y = (row - pr1 + 0.5) * sy
            using (var toWin = new Matrix((float)sx, 0, 0, (float)sy, (float)((0.5 - pc1) * sx), (float)((0.5 - pr1) * sy)))
            {
                g.SmoothingMode = SmoothingMode.None;
                foreach (var s in shown)
                {
                    if (s.Image != null) DrawImage(g, s.Image, sx, sy);
                    else if (s.Path != null)
                        using (var p = (GraphicsPath)s.Path.Clone())
                        using (var pen = new Pen(s.Color, s.Width))
                        {
                            p.Transform(toWin);
                            if (s.Fill) using (var b = new SolidBrush(s.Color)) g.FillPath(b, p);
                            g.DrawPath(pen, p);
                        }
                    else if (s.Line.Length > 1)
                        using (var pen = new Pen(s.Color, s.Width))
                        {
                            var pts = (PointF[])s.Line.Clone();
                            toWin.TransformPoints(pts);
                            g.DrawLines(pen, pts);
                        }
                }
                var d = drag;
                if (d != null && d.Down) using (var pen = new Pen(color, 1)) DrawPreview(g, pen, d, toWin);
            }
        }

        void DrawImage(Graphics g, Bitmap bmp, double sx, double sy)
        {
            // bitmap x = col + 0.5; the part spans bitmap x pc1 .. pc2 + 1
            double x0 = Math.Max(pc1, 0), x1 = Math.Min(pc2 + 1, bmp.Width), y0 = Math.Max(pr1, 0), y1 = Math.Min(pr2 + 1, bmp.Height);
            if (x1 <= x0 || y1 <= y0) return;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            var dest = new RectangleF((float)((x0 - pc1) * sx), (float)((y0 - pr1) * sy), (float)((x1 - x0) * sx), (float)((y1 - y0) * sy));
            g.DrawImage(bmp, dest, new RectangleF((float)x0, (float)y0, (float)(x1 - x0), (float)(y1 - y0)), GraphicsUnit.Pixel);
            g.PixelOffsetMode = PixelOffsetMode.Default;
        }

        static void DrawPreview(Graphics g, Pen pen, Drag d, Matrix toWin)
        {
            double l = Dist(d), phi = Phi(d);
            IEnumerable<(double r, double c)> pts;
            switch (d.Kind)
            {
                case 0: pts = new[] { (d.R0, d.C0), (d.R0, d.C1), (d.R1, d.C1), (d.R1, d.C0), (d.R0, d.C0) }; break;
                case 4: pts = new[] { (d.R0, d.C0), (d.R1, d.C1) }; break;
                case 1: pts = new[] { (1, 1), (1, -1), (-1, -1), (-1, 1), (1, 1) }.Select(p => Rot(d, phi, p.Item1 * l, p.Item2 * l / 2)); break;
                default: double r2 = d.Kind == 2 ? l : l / 2; pts = Enumerable.Range(0, 65).Select(k => Rot(d, phi, l * Math.Cos(k * Math.PI / 32), r2 * Math.Sin(k * Math.PI / 32))); break;
            }
            var w = pts.Select(p => new PointF((float)p.c, (float)p.r)).ToArray();
            toWin.TransformPoints(w);
            g.DrawLines(pen, w);
        }

        /// <summary>Point at (a along phi, b across) from the press point, in image coordinates.</summary>
        static (double r, double c) Rot(Drag d, double phi, double a, double b) =>
            (d.R0 - a * Math.Sin(phi) - b * Math.Cos(phi), d.C0 + a * Math.Cos(phi) - b * Math.Sin(phi));

        /// <summary>Region outline (outer borders and holes through the border pixels' centres), image coordinates.</summary>
        static GraphicsPath ToPath(RegionItem reg)
        {
            var path = new GraphicsPath(FillMode.Alternate);
            if (reg.Runs.Count == 0) return path;
            using (var mask = reg.ToMask(out int r0, out int c0))
            {
                Cv.Cv2.FindContours(mask, out Cv.Point[][] contours, out _, Cv.RetrievalModes.CComp, Cv.ContourApproximationModes.ApproxSimple);
                foreach (var ct in contours)
                {
                    var pts = ct.Select(p => new PointF(p.X + c0, p.Y + r0)).ToArray();
                    if (pts.Length == 1) path.AddRectangle(new RectangleF(pts[0].X - 0.5f, pts[0].Y - 0.5f, 1, 1));
                    else { path.StartFigure(); path.AddLines(pts); if (pts.Length > 2) path.CloseFigure(); }
                }
            }
            return path;
        }

        /// <summary>24-bit bitmap of the image (grey or R,G,B planes; other pixel types scaled to 0..255).</summary>
        static Bitmap ToBitmap(ImageItem img)
        {
            var planes = img.Channels.Count >= 3 ? new[] { img.Channels[2], img.Channels[1], img.Channels[0] } : new[] { img.Channels[0], img.Channels[0], img.Channels[0] };
            var bytes = planes.Select(m =>
            {
                if (m.Type() == Cv.MatType.CV_8UC1) return m;
                var b = new Cv.Mat();
                Cv.Cv2.Normalize(m, b, 0, 255, Cv.NormTypes.MinMax, (int)Cv.MatType.CV_8U);
                return b;
            }).ToArray();
            using (var bgr = new Cv.Mat())
            {
                Cv.Cv2.Merge(bytes, bgr);
                var bmp = new Bitmap(bgr.Cols, bgr.Rows, PixelFormat.Format24bppRgb);
                var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                var row = new byte[bgr.Cols * 3];
                for (int y = 0; y < bgr.Rows; y++)
                {
                    Marshal.Copy(bgr.Ptr(y), row, 0, row.Length);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
                bmp.UnlockBits(data);
                foreach (var b in bytes) if (!planes.Contains(b)) b.Dispose();
                return bmp;
            }
        }

        /// <summary>HALCON colour names ("red", "slate blue", ...) and "#rrggbb[aa]".</summary>
        static Color ParseColor(string name)
        {
            if (name != null && name.StartsWith("#") && (name.Length == 7 || name.Length == 9))
            {
                int v(int i) => Convert.ToInt32(name.Substring(i, 2), 16);
                return Color.FromArgb(name.Length == 9 ? v(7) : 255, v(1), v(3), v(5));
            }
            var c = Color.FromName((name ?? "").Replace(" ", ""));
            if (!c.IsKnownColor) throw new ArgumentException("stand-in HWindow: unknown color " + name);
            return name == "green" ? Color.Lime : c;
        }
    }
}
