using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// Image window of the screens: shows an image with its inspection results and the regions and contours
    /// the screens display, pans and zooms, and turns mouse actions into image-coordinate events by mode.
    /// Left button: click = select, drag = pan (or paint / erase / mask / ROI in those modes).
    /// A right click or a double click ends the paint, erase, mask, magic and free-polygon modes;
    /// a right click outside any mode asks for the current image to be processed again (ProcUp).
    /// </summary>
    public class FormSuperRender : UserControl
    {
        /// <summary>One overlay: the object and how it is drawn (color "" = the SetColor colour, or the 12 colours when colored).</summary>
        class Overlay { public HObject Obj; public string Color; public bool Colored, Fill; public double Width; }

        public HSmartWindowControl HWin { get; }
        public bool CanMove { get; set; } = true;
        public bool CanWheel { get; set; } = true;
        public bool CanPaint { get; set; }
        public bool IsDrawing { get; set; }
        public bool IsMagic { get; set; }
        public bool IsRect { get; set; }
        public bool IsReducing { get; set; }
        public bool IsSubbing { get; set; }
        public bool IsSelectSmall { get; set; }
        public bool DrawAnyRegion { get; set; }
        public double PaintRadius { get; set; } = 10;
        public double ReduceRadius { get; set; } = 10;
        public ROI DrawROI { get; set; }
        public int CurDie { get; set; }
        public string MaterialID { get; set; } = "";
        public int TrainSelectIndex { get; set; } = -1;
        public int imgChannel { get; set; } = 1;
        public ShowRegionType DefaultShowRegionType { get; set; } = ShowRegionType.DefectRegion;

        ImageResult imageResult = new ImageResult();
        /// <summary>Results drawn over the image by DefaultShowRegionType; never null.</summary>
        public ImageResult ImageResult { get => imageResult; set => imageResult = value ?? new ImageResult(); }

        public event MagicMouseDown MagicDown;
        public event ReduceMouseDown ReduceDown;
        public event SelectMouseUp SelectUp;
        public event SubMouseDown SubDown;
        public event ProcMouseUp ProcUp;
        public event DrawManualUp DrawUp;
        public event PaintEventHandler PaintEvent;
        public event PaintMouseUp PaintUp;
        public event ChangeSizeShow changeSizeShow;
        public event DrawAnyMouseUp DrawAnyUp;
        public event SelectSiteUp SelectSiteUp;

        HImage image;
        bool showResult = true;
        ShowImageType showType = ShowImageType.Fill;
        string color = "green";
        readonly List<Overlay> overlays = new List<Overlay>();
        Point downAt, mouseAt;
        bool leftDown, panned, roiDragging;

        public FormSuperRender()
        {
            HWin = new HSmartWindowControl { Dock = DockStyle.Fill };
            Controls.Add(HWin);
            HWin.MouseDown += (s, e) => OnWinMouse(e, 0);
            HWin.MouseMove += (s, e) => OnWinMouse(e, 1);
            HWin.MouseUp += (s, e) => OnWinMouse(e, 2);
            HWin.MouseWheel += (s, e) => OnWinWheel(e);
            HWin.DoubleClick += (s, e) => EndMode(mouseAt);
            HWin.Paint += (s, e) => PaintCursor(e.Graphics);
            HWin.Resize += (s, e) => { Fit(); changeSizeShow?.Invoke(); };
        }

        /// <summary>
        /// Shows the image (null: the current one again) with the results when showResult; overlays shown
        /// earlier stay only when keepOverlays. The view is fitted anew when fit or when the image size changes.
        /// </summary>
        public bool SetHImage(HImage img = null, bool showResult = true, bool keepOverlays = false, bool fit = false)
        {
            if (img != null && img.IsInitialized())
            {
                bool sameSize = image != null && image.IsInitialized() && SizeOf(image) == SizeOf(img);
                image = img;
                if (fit || !sameSize) Fit();
            }
            this.showResult = showResult;
            if (!keepOverlays) overlays.Clear();
            Redraw();
            return image != null && image.IsInitialized();
        }

        /// <summary>Fill: the whole image fitted into the window; OriginSizeRate: one image pixel per window pixel, centred.</summary>
        public void SetShowImageType(ShowImageType type, bool refresh)
        {
            showType = type;
            if (refresh) { Fit(); changeSizeShow?.Invoke(); }
        }

        /// <summary>Draws the results of ImageResult again (with the current image).</summary>
        public void RefreshRegions() { showResult = true; Redraw(); }

        /// <summary>Colour of the following overlays drawn without the 12 colours (also the window's colour).</summary>
        public void SetColor(string color) { this.color = color; HWin.HalconWindow.SetColor(color); }

        /// <summary>Shows regions: clear = drop the overlays shown before, fill = filled instead of outlined, colored = 12 colours.</summary>
        public void DispObj(HObject obj, bool clear = true, bool fill = false, bool colored = true) =>
            Show(new Overlay { Obj = obj, Color = "", Colored = colored, Fill = fill, Width = 1 }, clear);

        /// <summary>Shows contours: in color when given, else in the 12 colours when colored, else the SetColor colour; bold = 3 pixels wide.</summary>
        public void DispXld(HXLDCont xld, bool clear = true, string color = "", bool bold = false, bool colored = true) =>
            Show(new Overlay { Obj = xld, Color = color ?? "", Colored = colored, Width = bold ? 3 : 1 }, clear);

        /// <summary>The next left drag draws this shape; DrawUp then gets its region.</summary>
        public void SetROI(ROI roi) { DrawROI = roi; }

        /// <summary>Blocks until the user drags a rectangle: (row1, col1) top left, (row2, col2) bottom right.</summary>
        public void DrawRectangle1(out double row1, out double col1, out double row2, out double col2) =>
            HWin.HalconWindow.DrawRectangle1(out row1, out col1, out row2, out col2);

        void Show(Overlay o, bool clear)
        {
            if (clear) overlays.Clear();
            if (o.Obj == null || !o.Obj.IsInitialized()) { if (clear) Redraw(); return; }
            bool again = overlays.RemoveAll(x => x.Obj == o.Obj) > 0;
            overlays.Add(o);
            if (clear || again) Redraw(); else Disp(o);
        }

        void Disp(Overlay o)
        {
            var w = HWin.HalconWindow;
            if (o.Color != "") w.SetColor(o.Color); else if (o.Colored) w.SetColored(12); else w.SetColor(color);
            w.SetDraw(o.Fill ? "fill" : "margin");
            w.SetLineWidth(o.Width);
            w.DispObj(o.Obj);
        }

        void Redraw()
        {
            HWin.HalconWindow.ClearWindow();
            if (image != null && image.IsInitialized()) HWin.HalconWindow.DispObj(image);
            if (showResult) foreach (var o in ResultOverlays()) Disp(o);
            foreach (var o in overlays) Disp(o);
        }

        /// <summary>The sites' results: match contours (green, red when defective; the TrainSelectIndex site bold), then by DefaultShowRegionType.</summary>
        IEnumerable<Overlay> ResultOverlays()
        {
            foreach (var site in imageResult.SitesResults.Where(s => s != null))
            {
                Overlay Of(HObject obj, string c, bool fill = false) => new Overlay { Obj = obj, Color = c, Fill = fill, Width = 1 };
                foreach (var p in site.ProcRegions.Where(p => p?.ShowRegion != null))
                    yield return Of(p.ShowRegion, string.IsNullOrEmpty(p.Color) ? "blue" : p.Color, p.Draw == "fill");
                if (site.MatchContour != null)
                {
                    var m = Of(site.MatchContour, site.DefectNGResults.Count > 0 ? "red" : "green");
                    if (site.SiteInnerID == TrainSelectIndex) m.Width = 3;
                    yield return m;
                }
                var regions = new List<HRegion>();
                switch (DefaultShowRegionType)
                {
                    case ShowRegionType.DefectRegion: regions.AddRange(site.DefectNGResults.Select(d => d?.defectNGRegion)); break;
                    case ShowRegionType.PreDefectRegion: regions.AddRange(site.RegionPreDefects ?? new List<HRegion>()); break;
                    case ShowRegionType.TransRegion:
                    case ShowRegionType.TransRegionEro: regions.AddRange(site.InspectRegions); break;
                    case ShowRegionType.NeedleMark:
                        foreach (var n in site.SiteInnerResults.Where(n => n != null))
                        { regions.Add(n.PadRegion); regions.AddRange(n.NeedleLocs.Select(l => l?.NeedleRegion)); }
                        break;
                }
                foreach (var r in regions.Where(r => r != null && r.IsInitialized()))
                    yield return new Overlay { Obj = r, Color = DefaultShowRegionType == ShowRegionType.DefectRegion ? "red" : "", Colored = true, Width = 1 };
            }
        }

        static (int, int) SizeOf(HImage img) { img.GetImageSize(out int w, out int h); return (w, h); }

        void Fit()
        {
            if (image == null || !image.IsInitialized()) return;
            var (iw, ih) = SizeOf(image);
            double w = iw, h = ih;
            double ww = HWin.ClientSize.Width, wh = HWin.ClientSize.Height;
            if (ww < 1 || wh < 1) { HWin.HalconWindow.SetPart(0, 0, h - 1, w - 1); return; }
            double s = showType == ShowImageType.Fill ? Math.Min(ww / w, wh / h) : 1, pw = ww / s, ph = wh / s;
            double r1 = (h - ph) / 2, c1 = (w - pw) / 2;
            HWin.HalconWindow.SetPart(r1, c1, r1 + ph - 1, c1 + pw - 1);
        }

        void ToImage(Point p, out int row, out int col)
        {
            HWin.HalconWindow.ConvertCoordinatesWindowToImage(p.Y, p.X, out double r, out double c);
            row = (int)Math.Round(r);
            col = (int)Math.Round(c);
        }

        HRegion Brush(int row, int col)
        {
            var b = new HRegion();
            b.GenCircle(row, col, PaintRadius);
            return b;
        }

        /// <summary>Mouse on the window: what 0 down, 1 move, 2 up.</summary>
        void OnWinMouse(MouseEventArgs e, int what)
        {
            var prev = mouseAt;
            mouseAt = e.Location;
            ToImage(e.Location, out int row, out int col);
            if (what == 0 && e.Button == MouseButtons.Right) { if (!EndMode(e.Location) && !IsDrawing) ProcUp?.Invoke(AppCfg.Instance.Cfg.GetProduct(MaterialID)); return; }
            if (e.Button != MouseButtons.Left && what != 1) return;
            if (what == 0)
            {
                leftDown = true; panned = false; downAt = e.Location;
                if (DrawROI != null) { DrawROI.Start(row, col); roiDragging = true; }
                else if (IsMagic) MagicDown?.Invoke(row, col, false, (ModifierKeys & Keys.Control) != 0);
                else if (CanPaint) PaintEvent?.Invoke(Brush(row, col));
                else if (IsReducing) ReduceDown?.Invoke(row, col);
                else if (IsSubbing) SubDown?.Invoke(row, col);
                else if (DrawAnyRegion) DrawAnyUp?.Invoke(row, col, false);
            }
            else if (what == 1)
            {
                if (leftDown)
                {
                    if (roiDragging) DrawROI?.Move(row, col);
                    else if (CanPaint) PaintEvent?.Invoke(Brush(row, col));
                    else if (IsReducing) ReduceDown?.Invoke(row, col);
                    else if (IsSubbing) SubDown?.Invoke(row, col);
                    else if (CanMove && !IsMagic && !DrawAnyRegion && !IsDrawing && (panned || Math.Abs(e.X - downAt.X) + Math.Abs(e.Y - downAt.Y) > 3))
                        Pan(prev, e.Location);
                }
                if (roiDragging || CanPaint || IsReducing || IsSubbing) HWin.Invalidate();
            }
            else if (leftDown)
            {
                leftDown = false;
                if (roiDragging)
                {
                    roiDragging = false;
                    DrawROI.Move(row, col);
                    var region = DrawROI.GetRegion();
                    HWin.Invalidate();
                    DrawUp?.Invoke(region);
                }
                else if (!panned && !IsDrawing && !CanPaint && !IsReducing && !IsSubbing && !IsMagic && !DrawAnyRegion)
                {
                    SelectUp?.Invoke(row, col);
                    var site = SiteAt(row, col);
                    if (site != null) SelectSiteUp?.Invoke(site.SiteInnerID);
                }
            }
        }

        /// <summary>Ends the paint/erase/mask, magic or free-polygon mode; false when none was on.</summary>
        bool EndMode(Point p)
        {
            ToImage(p, out int row, out int col);
            leftDown = false;
            if (CanPaint || IsReducing || IsSubbing) { CanPaint = IsReducing = IsSubbing = false; HWin.Invalidate(); PaintUp?.Invoke(); }
            else if (IsMagic) { IsMagic = false; MagicDown?.Invoke(row, col, true); }
            else if (DrawAnyRegion) { DrawAnyRegion = false; DrawAnyUp?.Invoke(row, col, true); }
            else return false;
            return true;
        }

        /// <summary>The site whose match contour holds the point, else the site nearest to it.</summary>
        SiteResult SiteAt(int row, int col)
        {
            var sites = imageResult.SitesResults.Where(s => s != null).ToList();
            foreach (var s in sites.Where(s => s.MatchContour != null && s.MatchContour.IsInitialized()))
                for (int i = 1; i <= s.MatchContour.CountObj(); i++)
                {
                    s.MatchContour.SelectObj(i).GetContourXld(out HTuple rows, out HTuple cols);
                    if (Inside(rows.DArr, cols.DArr, row, col)) return s;
                }
            return sites.OrderBy(s => Math.Pow(s.SiteMatchRow - row, 2) + Math.Pow(s.SiteMatchColumn - col, 2)).FirstOrDefault();
        }

        static bool Inside(double[] rows, double[] cols, double row, double col)
        {
            bool inside = false;
            for (int i = 0, j = rows.Length - 1; i < rows.Length; j = i++)
                if ((rows[i] > row) != (rows[j] > row) && col < (cols[j] - cols[i]) * (row - rows[i]) / (rows[j] - rows[i]) + cols[i])
                    inside = !inside;
            return inside;
        }

        void Pan(Point from, Point to)
        {
            panned = true;
            var w = HWin.HalconWindow;
            w.ConvertCoordinatesWindowToImage(from.Y, from.X, out double r0, out double c0);
            w.ConvertCoordinatesWindowToImage(to.Y, to.X, out double r1, out double c1);
            w.GetPart(out double pr1, out double pc1, out double pr2, out double pc2);
            w.SetPart(pr1 - (r1 - r0), pc1 - (c1 - c0), pr2 - (r1 - r0), pc2 - (c1 - c0));
        }

        void OnWinWheel(MouseEventArgs e)
        {
            if (!CanWheel || image == null) return;
            var w = HWin.HalconWindow;
            double f = e.Delta > 0 ? 1 / 1.25 : 1.25;
            w.ConvertCoordinatesWindowToImage(e.Y, e.X, out double r, out double c);
            w.GetPart(out double pr1, out double pc1, out double pr2, out double pc2);
            // the part's outer pixel edges (row1 - 0.5 .. row2 + 0.5) scale about the point under the mouse
            w.SetPart(r - (r - pr1 + 0.5) * f + 0.5, c - (c - pc1 + 0.5) * f + 0.5, r + (pr2 + 0.5 - r) * f - 0.5, c + (pc2 + 0.5 - c) * f - 0.5);
            changeSizeShow?.Invoke();
        }

        /// <summary>Transient drawings over the window: the ROI being dragged out and the brush/eraser outline.</summary>
        void PaintCursor(Graphics g)
        {
            var w = HWin.HalconWindow;
            PointF Win(double r, double c) { w.ConvertCoordinatesImageToWindow(r, c, out double y, out double x); return new PointF((float)x, (float)y); }
            using (var pen = new Pen(Color.Yellow, 1))
            {
                if (roiDragging && DrawROI != null)
                {
                    var (rows, cols) = DrawROI.Outline();
                    if (rows.Length > 1) g.DrawLines(pen, rows.Select((r, i) => Win(r, cols[i])).ToArray());
                }
                else if (CanPaint || IsReducing || IsSubbing)
                {
                    ToImage(mouseAt, out int row, out int col);
                    double rad = CanPaint ? PaintRadius : ReduceRadius;
                    var a = Win(row - rad, col - rad);
                    var b = Win(row + rad, col + rad);
                    var rect = new RectangleF(a.X, a.Y, b.X - a.X, b.Y - a.Y);
                    if (IsRect && !CanPaint) g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height); else g.DrawEllipse(pen, rect);
                }
            }
        }
    }
}
