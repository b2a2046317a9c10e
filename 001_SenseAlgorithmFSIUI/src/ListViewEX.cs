using System.Drawing;
using System.Windows.Forms;

namespace Sense.Algorithm.FSI.UI
{
    /// <summary>
    /// ListView that draws its own rows (OwnerDraw = true): each sub-item in its own fore and back colour and font,
    /// selected rows highlighted; column headers are drawn as usual.
    /// </summary>
    public class ListViewEX : ListView
    {
        public ListViewEX()
        {
            DoubleBuffered = true;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // In the details view the sub-items draw the row.
            e.DrawDefault = View != View.Details;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            bool selected = e.Item.Selected;
            Color back = selected ? SystemColors.Highlight : e.SubItem.BackColor;
            Color fore = selected ? SystemColors.HighlightText : e.SubItem.ForeColor;
            using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, e.Bounds);
            var align = Columns[e.ColumnIndex].TextAlign;
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
                (align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : align == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font ?? Font, e.Bounds, fore, flags);
            if (GridLines)
                using (var p = new Pen(Color.LightGray)) e.Graphics.DrawRectangle(p, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            base.OnDrawSubItem(e);
        }
    }
}
