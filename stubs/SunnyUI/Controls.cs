// Stand-in for the Sunny.UI control library, written from the project's callers on plain WinForms controls: the controls.
// Look-only properties (colours, style, radius, symbols, alignment, zoom records) are stored and not drawn.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Sunny.UI
{
    public delegate void OnValueChanged(object sender, int value);

    public class UIButton : Button
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color FillColor2 { get; set; }
        public Color FillHoverColor { get; set; }
        public Color FillPressColor { get; set; }
        public Color FillSelectedColor { get; set; }
        public Color ForeSelectedColor { get; set; }
        public Color RectColor { get; set; }
        public Color RectHoverColor { get; set; }
        public Color RectPressColor { get; set; }
        public Color RectSelectedColor { get; set; }
        public bool ShowFocusLine { get; set; }
        public UIStyle Style { get; set; }
        public bool StyleCustomMode { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UISymbolButton : UIButton
    {
        readonly ToolTip tip = new ToolTip();
        int symbol;
        string tipsText;

        /// <summary>An icon-font code; the plus and minus icons the screens use show as text when the button has none.</summary>
        public int Symbol { get => symbol; set { symbol = value; if (string.IsNullOrEmpty(Text)) Text = value == 0xF067 ? "+" : value == 0xF068 ? "−" : ""; } }
        public int SymbolSize { get; set; }
        public string TipsText { get => tipsText; set { tipsText = value; tip.SetToolTip(this, value); } }
    }

    public class UILabel : Label
    {
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIPanel : Panel
    {
        public ContentAlignment TextAlignment { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIGroupBox : GroupBox
    {
        public ContentAlignment TextAlignment { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    /// <summary>A separator line through the middle of the control.</summary>
    public class UILine : Control
    {
        public enum LineDirection { Horizontal, Vertical }

        LineDirection direction;
        public LineDirection Direction { get => direction; set { direction = value; Invalidate(); } }
        public Rectangle ZoomScaleRect { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using var pen = new Pen(ForeColor);
            if (direction == LineDirection.Vertical) e.Graphics.DrawLine(pen, Width / 2, 0, Width / 2, Height);
            else e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
        }
    }

    /// <summary>The original draws its own box in the left padding; here the padding is only stored.</summary>
    public class UICheckBox : CheckBox
    {
        public new Padding Padding { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIRadioButton : RadioButton
    {
        public new Padding Padding { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    /// <summary>Text box that can hold a number: IntValue/DoubleValue parse the text whatever Type is;
    /// numeric types filter keys and are clamped to Minimum..Maximum when the value is set or the box is left.</summary>
    public class UITextBox : TextBox
    {
        public enum UIEditType { String, Integer, Double }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public UIEditType Type { get; set; }
        public double Minimum { get; set; } = int.MinValue;
        public double Maximum { get; set; } = int.MaxValue;
        public int ButtonSymbol { get; set; }
        public bool ShowText { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public string Watermark { get; set; }
        public Rectangle ZoomScaleRect { get; set; }

        public double DoubleValue
        {
            get => double.TryParse(Text, NumberStyles.Float, Inv, out var v) ? v : 0;
            set => Text = Format(value);
        }

        public int IntValue
        {
            get => int.TryParse(Text, NumberStyles.Integer, Inv, out var v) ? v : (int)DoubleValue;
            set => Text = Format(value);
        }

        string Format(double v)
        {
            if (Type == UIEditType.String) return v.ToString(Inv);
            v = Math.Max(Minimum, Math.Min(Maximum, v));
            return Type == UIEditType.Integer ? Math.Round(v).ToString("0", Inv) : v.ToString("F2", Inv);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (Type != UIEditType.String && !char.IsControl(c) && !char.IsDigit(c)
                && !(c == '-' && Minimum < 0) && !(c == '.' && Type == UIEditType.Double))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (Type != UIEditType.String) Text = Format(DoubleValue);
            base.OnLeave(e);
        }
    }

    /// <summary>Whole-number up-down box: Value, Minimum and Maximum are int and ValueChanged passes the new value.
    /// Text is the original's caption (ShowText), kept apart from the number shown.</summary>
    public class UIIntegerUpDown : NumericUpDown
    {
        public UIIntegerUpDown() => base.ValueChanged += (s, e) => ValueChanged?.Invoke(this, Value);

        public new event OnValueChanged ValueChanged;
        public new int Value { get => (int)base.Value; set => base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        public new int Minimum { get => (int)base.Minimum; set => base.Minimum = value; }
        public new int Maximum { get => (int)base.Maximum; set => base.Maximum = value; }
        public new string Text { get; set; }
        public bool ShowText { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    public class UIComboBox : ComboBox
    {
        public new UIDropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? UIDropDownStyle.DropDownList : UIDropDownStyle.DropDown;
            set => base.DropDownStyle = value == UIDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
        public Color FillColor { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public string Watermark { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    /// <summary>Tab control; with TabVisible false the pages cover the tab strip and are switched in code.
    /// DrawMode is stored only, so the plain control keeps painting its own captions.</summary>
    public class UITabControl : TabControl
    {
        bool tabVisible = true;

        public bool TabVisible { get => tabVisible; set { tabVisible = value; PerformLayout(); Invalidate(); } }
        public new TabDrawMode DrawMode { get; set; }
        public IFrame Frame { get; set; }
        public string MainPage { get; set; }
        public UIMenuStyle MenuStyle { get; set; }
        public Color TabUnSelectedForeColor { get; set; }
        public Rectangle ZoomScaleRect { get; set; }

        public override Rectangle DisplayRectangle => tabVisible ? base.DisplayRectangle : new Rectangle(Point.Empty, ClientSize);
    }

    public class UITreeView : TreeView
    {
        public Color FillColor { get; set; }
        public int Radius { get; set; }
        public bool ShowText { get; set; }
        public UIStyle Style { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public Rectangle ZoomScaleRect { get; set; }
    }

    /// <summary>Tool tip; OwnerDraw is stored only so the plain tip draws its text.</summary>
    public class UIToolTip : ToolTip
    {
        public UIToolTip() { }
        public UIToolTip(IContainer container) : base(container) { }

        public new bool OwnerDraw { get; set; }

        public void SetToolTip(Control control, string description, string title, int symbol, int symbolSize, Color symbolColor)
            => SetToolTip(control, description);
    }
}
